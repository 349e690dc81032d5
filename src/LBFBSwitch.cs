/*
 * Each frame, switches a UISprite between leaderboard and Facebook button art according to the
 * Facebook login state. It reassigns only when the name differs, so the resize and 0.7 scale run
 * once per change.
 */
using UnityEngine;
using Facebook;

public class LBFBSwitch : MonoBehaviour {

	private UISprite sprite;

	// Use this for initialization
	void Start () {
		sprite = this.gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(FB.IsLoggedIn){
			if(sprite.spriteName != "leaderboardsbutton"){ ToLB(); }
		} else {
			if(sprite.spriteName != "newfb"){ ToFB(); }
		}
	}

	private void ToLB(){
		sprite.spriteName ="leaderboardsbutton";
		sprite.MakePixelPerfect();
		// MakePixelPerfect resets the size, so the 0.7 scale is applied after it.
		sprite.transform.localScale = new Vector3(0.7f,0.7f,1);
	}

	private void ToFB(){
		sprite.spriteName = "newfb";
		sprite.MakePixelPerfect();
		sprite.transform.localScale = new Vector3(0.7f,0.7f,1);
	}
}
