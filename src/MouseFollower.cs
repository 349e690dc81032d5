/*
 * While any touch is down, follows the UI-camera ray hit under the mouse position; otherwise parks
 * at (1000, 1000).
 */
using UnityEngine;

public class MouseFollower : MonoBehaviour 
{
	public static string mode = string.Empty;

	void Update () 
	{
		if(Input.touchCount > 0)
		{
			Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit))
			{
				transform.position = new Vector3(hit.point.x,hit.point.y,0);
			}
		}
		else
		{
			transform.position = new Vector3(1000,1000,0);
		}
	}
}
