/*
 * Keeps the minimap camera above a tagged object in x and y while keeping its own z. After a
 * one-second delay it follows the "Start" object. It switches to "Char" while StartPress.pressed
 * is set, and back to "Start" after a death or when restartedLevel is set.
 */
using UnityEngine;
using System.Collections;

public class MiniMapCameraFollow : MonoBehaviour {

	private GameObject target; 
	public static bool restartedLevel = false;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(StartDelay());
		
	}
	
	IEnumerator StartDelay ()
	{
		yield return new WaitForSeconds(1f);
		target = GameObject.FindGameObjectWithTag("Start");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(StartPress.pressed)
		{
			if(target == null || target.tag != "Char")
			{
				target = GameObject.FindGameObjectWithTag("Char");
			}
				
		}
		// Checked after the StartPress branch, so when both flags are set the camera ends on
		// "Start".
		if(DeathCollide.died)
		{
			target = GameObject.FindGameObjectWithTag("Start");
		}
		// A one-shot flag that this method clears once it has been checked.
		if(restartedLevel) {
			if(target == null || target.tag != "Start") {
				target = GameObject.FindGameObjectWithTag("Start");
			} 
			restartedLevel = false;
		}
		if (target)
			transform.position = new Vector3(target.transform.position.x,target.transform.position.y, transform.position.z);
		
			
	}
}
