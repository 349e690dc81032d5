/*
 * Gives outline pieces a color by scene at Start. Objects tagged "line" get the plain material,
 * and objects tagged "corner" get the corner material of the set chosen for that scene. Tutorial
 * and Very Easy use blue, Easy green, Moderate purple, Hard orange and Very Hard red. Other scenes
 * or tags keep whatever material they already had.
 */
using UnityEngine;

public class OutlineColor : MonoBehaviour {
	
	/// <summary>
	/// Each color has a line and a corner variant, assigned in the inspector.
	/// </summary>
	public Material blue;
	public Material blueCorner;
	public Material green;
	public Material greenCorner;
	public Material orange;
	public Material orangeCorner;
	public Material pink;
	public Material pinkCorner;
	public Material purple;
	public Material purpleCorner;
	public Material red;
	public Material redCorner;
	
	// Use this for initialization
	void Start () {
		
		// Scene names are compared as exact strings, so a renamed scene falls through every
		// branch.
		if(Application.loadedLevelName == "Tutorial")
		{
			if(gameObject.tag == "line")
			{
				renderer.material = blue;
			}
			else if(gameObject.tag == "corner")
			{
				renderer.material = blueCorner;
			}
		}
		else if(Application.loadedLevelName == "Very Easy")
		{
			if(gameObject.tag == "line")
			{
				renderer.material = blue;
			}
			else if(gameObject.tag == "corner")
			{
				renderer.material = blueCorner;
			}
		}
		else if(Application.loadedLevelName == "Easy")
		{
			if(gameObject.tag == "line")
			{
				renderer.material = green;
			}
			else if(gameObject.tag == "corner")
			{
				renderer.material = greenCorner;
			}
		}
		else if(Application.loadedLevelName == "Moderate")
		{
			if(gameObject.tag == "line")
			{
				renderer.material = purple;
			}
			else if(gameObject.tag == "corner")
			{
				renderer.material = purpleCorner;
			}
		}
		else if(Application.loadedLevelName == "Hard")
		{
			if(gameObject.tag == "line")
			{
				renderer.material = orange;
			}
			else if(gameObject.tag == "corner")
			{
				renderer.material = orangeCorner;
			}
		}
		else if(Application.loadedLevelName == "Very Hard")
		{
			if(gameObject.tag == "line")
			{
				renderer.material = red;
			}
			else if(gameObject.tag == "corner")
			{
				renderer.material = redCorner;
			}
		}
	}
}
