using UnityEngine;

public class NotificationManager : MonoBehaviour
{
	
	static UICamera cam; 


	//given a title and a image of the notification, it's color, creates the appropriate areas and creates a notification at that place
	public static void Create(string title, string spriteName, bool toolbar=false)
	{
		// Stays null if no anchor on the wanted side is found, and the panel is then parented to
		// the scene root.
		Transform top = null;

		//place at the top anchor in the Menu, at the bottom anchor elsewhere
		bool top2=false;
		// "Menu" uses the Top anchor; every other scene uses Bottom.
		if(Application.loadedLevelName=="Menu")
			top2 = false;
		else
			top2 = true;

		//if the currentcamera is null, find the camera in the scene and get the Top Bottom Anchor to place the notification
		if(UICamera.currentCamera == null)
		{
			// The found camera is kept in a static field, but it is looked up again on every call
			// when there is no current camera.
			cam = FindObjectOfType(typeof(UICamera)) as UICamera;
			// With no UI camera at all, no notification is created.
			if(cam==null) return;
			// Only direct children of the camera are searched, and the first matching anchor wins.
			foreach (Transform child in cam.transform)  
	        {
				if(!top2){
					if(child.GetComponent<UIAnchor>()!=null&&child.GetComponent<UIAnchor>().side == UIAnchor.Side.Top)
	    	        {
						top = child;
						break;
					}
				}
				else{
					if(child.GetComponent<UIAnchor>()!=null&&child.GetComponent<UIAnchor>().side == UIAnchor.Side.Bottom)
	    	        {
						top = child;
						break;
					}
				}	
			}
		}
		else //if a camera exists, just use the current one; in the menu use the top anchor, elsewhere the bottom one
		{
			foreach (Transform child in UICamera.currentCamera.transform)  
	        {
				if(!top2){
					if(child.GetComponent<UIAnchor>()!=null&&child.GetComponent<UIAnchor>().side == UIAnchor.Side.Top)
	    	        {
						top = child;
						break;
					}
				}
				else{
					if(child.GetComponent<UIAnchor>()!=null&&child.GetComponent<UIAnchor>().side == UIAnchor.Side.Bottom)
	    	        {
						top = child;
						break;
					}
				}
			}
		}
	    //create the actual panel
		GameObject notifPanel = (GameObject)Instantiate(Resources.Load("Prefabs/NotificationPanel"));
		// Parenting comes before Init so Init's local tween positions are relative to the chosen
		// anchor.
		notifPanel.transform.parent = top;
		// Reset to one so the anchor's scale is not applied on top of the prefab's.
		notifPanel.transform.localScale = Vector3.one;
		//call panels init function to set the title, title image, and it's color
		notifPanel.GetComponent<NotificationInitializer>().Init(title,spriteName,toolbar);
		//set the starting position relative to the chosen anchor
		if(top2)
		notifPanel.transform.localPosition = new Vector3(185f,-80f,-1f);
		else
		notifPanel.transform.localPosition = new Vector3(185f,80f,-1f);

	}
}
