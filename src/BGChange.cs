/*
 * Sizes a background object to the main orthographic camera's view and picks its material from the
 * saved "Color" preference; Change steps through BG2–BG5 and back to BG1 using the color counter.
 */
using UnityEngine;

public class BGChange : MonoBehaviour
{

	public Material BG1;
	public Material BG2;
	public Material BG3;
	public Material BG4;
	public Material BG5;
	public Material BG6;
	private int color = 1;

	// Use this for initialization
	void Awake ()
	{
			// Visible width is height × aspect: orthographicSize 5 on 1920×1080 gives height 10
			// and width ≈17.78, so scale x ≈88.9 and z ≈66.7.
			float tempHeight = Camera.main.orthographicSize * 2;
			float tempWidth = tempHeight / Screen.height * Screen.width;
			
			gameObject.transform.localScale = new Vector3 (tempWidth * 5f, 1f, tempWidth * 5f * 0.75f);
		// A missing key reads as 0 (BG1); values outside 0–4 keep the renderer's current material.
		switch (PlayerPrefs.GetInt ("Color")) {
		case 0:
			renderer.material = BG1;
			break;
		case 1:
			renderer.material = BG2;
			break;
		case 2:
			renderer.material = BG3;
			break;
		case 3:
			renderer.material = BG4;
			break;
		case 4:
			renderer.material = BG5;
			break;
		}

	}
	
	private void Change ()
	{
		switch (color) {
		case 1:
			renderer.material = BG2;
			color++;
			break;
		case 2:
			renderer.material = BG3;
			color++;
			break;
		case 3:
			renderer.material = BG4;
			color++;
			break;
		case 4:
			renderer.material = BG5;
			color++;
			break;
		case 5:
			renderer.material = BG1;
			color = 1;
			break;
		}
	}
}
