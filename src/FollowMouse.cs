/*
 * Keeps the object just beside the mouse pointer. In the Game scene, once StartPress.pressed is
 * set, it parks the object far away at (2000, 2000).
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour {
	bool gameScene;

	void Start () 
	{
		if(Application.loadedLevelName == "Game")
			gameScene = true;
		else
			gameScene = false;
	}
	
	void Update ()
	{
		if((gameScene && !StartPress.pressed) || !gameScene)
		{
			// Offsets of 0.02 and -0.03 world units put the object slightly right of and below the
			// pointer.
			transform.position = new Vector3(UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition).x + 0.02f,
			                                 UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition).y - 0.03f,
			                                 transform.position.z);
		}
		else
		{
			transform.position = new Vector3(2000,2000f,
			                                 transform.position.z);
		}
	}
}
