using System;
using UnityEngine;

//Attach this to a UILabel to make it display the current frame rate.
public class fpscounter : MonoBehaviour {

	public float updateInterval = 0.5F;
	
	private UILabel text;
    private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void Awake () {
        useGUILayout = false;
        text = this.gameObject.GetComponent<UILabel>();
    }
	
	void Start () {
		timeleft = updateInterval;  
	}

	void Update () {
		timeleft -= Time.deltaTime;
		// Adds this frame's rate scaled by timeScale. At 1/60 s frames over 0.5 s, 30 frames add
		// 1800, so the average is 60.00.
		accum    += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0 ) {
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2}",fps);
			text.text = format;
			
			// Below 10 shows red, below 30 yellow, otherwise green.
			if(fps < 10){
				text.color = Color.red;
			}
			else if(fps < 30){
				text.color = Color.yellow;
			}
			else{
				text.color =  Color.green;
			}
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
