/*
 * Makes a sprite pulse: each frame it grows 0.01 in scale and loses 0.02 alpha, and Fade resets
 * both every 1.5 seconds.
 */
using UnityEngine;

public class ButtonNoticeMe : MonoBehaviour {
	private float scaleTo;
	public float scaleFrom;
	private float scaleFactor;
	private float alphaFactor = 1;
	private UISprite sprite;

	// Use this for initialization
	void Start () {
		sprite = gameObject.GetComponent<UISprite>();
		scaleTo = transform.localScale.x * 1.3f;
		scaleFrom = transform.localScale.x;
	}
	
	void OnEnable () 
	{
		// Cancelling first keeps each re-enable from adding a second Fade chain.
		CancelInvoke("Fade");
		scaleFactor = scaleFrom;
		Fade();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(gameObject.activeInHierarchy)
		{
			scaleFactor += 0.01f;
			// This runs per frame, so alpha reaches 0 after 50 frames, about 0.8 s at 60 fps.
			alphaFactor -= 0.02f;
			gameObject.transform.localScale = new Vector3(scaleFactor,scaleFactor,1f);
			sprite.alpha = alphaFactor;
		}
	}
	
	private void Fade()
	{
		scaleFactor = scaleFrom;
		alphaFactor = 1;
		Invoke("Fade",1.5f);
	}
}
