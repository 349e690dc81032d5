/*
 * Sets the main camera's background colour once, at Start, from the integer choice: 0 to 5 each
 * pick a fixed RGB colour, and other values leave it unchanged.
 */
using UnityEngine;

public class CameraChange : MonoBehaviour {
	public int choice;
	public GameObject background;
	public Material BG1;
	public Material BG2;
	public Material BG3;
	public Material BG4;
	public Material BG5;
	public Material BG6;
	// Use this for initialization
	void Start () {
		if (choice == 0) {
			// Dividing by 255.0f maps byte values to Color's 0–1 range, e.g. 109 gives about
			// 0.427; integer division would give 0.
			Camera.main.backgroundColor = new Color(0,109/255.0f,169/255.0f);
		} else if (choice == 1) {
			Camera.main.backgroundColor = new Color(33/255.0f,151/255.0f,86/255.0f);
		} else if (choice == 2) {
			Camera.main.backgroundColor = new Color(95/255.0f,72/255.0f,148/255.0f);		
		} else if(choice == 3){
			Camera.main.backgroundColor = new Color(95/255.0f,72/255.0f,148/255.0f);
		} else if(choice == 4){
			Camera.main.backgroundColor = new Color(224/255.0f,134/255.0f,26/255.0f);
		} else if(choice == 5){
			Camera.main.backgroundColor = new Color(218/255.0f,71/255.0f,56/255.0f);
		}
	}
}
