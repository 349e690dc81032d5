/*
 * Slides a popup from xCordOrig to xCordTo over 1 s after delay, grows its backer's height and
 * fades its label in. Objects whose name contains NotificationPanel start the slide through Invoke
 * after delay instead of iTween's delay. The backer starts growing 0.15 s after delay, and the
 * text fades 0.5 s later, or 1 s in low-memory mode.
 */
using UnityEngine;

public class PopupAnimation : MonoBehaviour
{
	
	public UISprite backer;
	
	public UILabel label;
	
	public GameObject logo;
	
	public float delay;
	
	public int xCordOrig;
	
	public int xCordTo;
	
	private float backerFloat;
	
	public float backerEndWidth;
	
	private bool ready;
	
	private void Start()
	{
		transform.localPosition = new Vector3(xCordOrig, transform.localPosition.y, transform.localPosition.z);
		backer.height = 0;
		label.alpha = 0f;
		Invoke("Ready", (delay + 0.15f));
		if(transform.name.Contains("NotificationPanel")){
			Invoke("Delay", delay);
		} else {
			iTween.MoveTo(gameObject, iTween.Hash("time", 1f, "delay", delay, "islocal", true, "position", new Vector3(xCordTo, transform.localPosition.y, transform.localPosition.z), "easetype", iTween.EaseType.easeOutSine));
		}
		
		
	}
	
	private void Delay(){
		iTween.MoveTo(gameObject, iTween.Hash("time", 1f, "islocal", true, "position", new Vector3(xCordTo, transform.localPosition.y, transform.localPosition.z), "easetype", iTween.EaseType.easeOutSine));
	}
	
	private void Ready()
	{
		ready = true;
		if(MenuController.lowMemory){
			Invoke("FadeText",1f);
		} else
			Invoke("FadeText", 0.5f);
	}
	
	private void FadeText()
	{
		TweenAlpha.Begin(label.gameObject, 0.3f, 1f);
	}
	
	private void Update()
	{
		if (ready && backerFloat < backerEndWidth)
		{
			// Height grows by 80 per frame until it reaches backerEndWidth, so it can overshoot: a
			// target of 200 gives 80, 160, 240.
			backerFloat += 80f;
			backer.height = Mathf.RoundToInt(backerFloat);
		}
	}
}
