/*
 * Handles a rate-me prompt over MenuController. Each button logs to analytics. The rate, no-thanks
 * and remind choices set a PlayerPrefs flag, return through MenuController.BackPressed and destroy
 * the prompt. The share button swaps the Facebook and Twitter buttons for a share panel and back.
 */
using UnityEngine;

public class RateMeController : MonoBehaviour {
	
	MenuController controller;
	
	public GameObject shareLabel;
	public GameObject fb;
	public GameObject tw;
	public GameObject sharePanel;
	public UISprite fbButton;
	
	void Start () {
		controller = FindObjectOfType(typeof(MenuController)) as MenuController;
		if(GoogleAnalytics.instance != null){
			GoogleAnalytics.LogScreen("RateMe");
		}
	}
	
	/// <summary>
	/// RatedAlready is also set in RatePressed, so declining and rating are stored the same way.
	/// </summary>
	public void NoThanksPressed(){
		PlayerPrefs.SetInt("RatedAlready",1);
		controller.FadeRGB();
		if(GoogleAnalytics.instance != null){
			GoogleAnalytics.LogEvent("NoThankYou","RateMe","NoThankYou");
		}
		FlurryAgent.Instance.logEvent("RateMe");
		controller.BackPressed();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Sets RateRemind instead of RatedAlready.
	/// </summary>
	public void RemindPressed(){
		PlayerPrefs.SetInt("RateRemind",1);
		controller.FadeRGB();
		if(GoogleAnalytics.instance != null){
			GoogleAnalytics.LogEvent("RemindMe","RateMe","RemindMe");
		}
		FlurryAgent.Instance.logEvent("RateMe");
		controller.BackPressed();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Toggles the share panel. If it is showing, it is hidden and the Facebook, Twitter and label
	/// objects come back. Otherwise the Facebook share button is greyed to half alpha when there is
	/// no session.
	/// </summary>
	public void SharePressed(){
		if(sharePanel.activeInHierarchy){
			sharePanel.SetActive(false);
			fb.SetActive(true);
			tw.SetActive(true);
			shareLabel.SetActive(true);
		} else {
			if(FB.IsLoggedIn){
				fbButton.color = Color.white;
				fbButton.alpha = 1f;
			} else {
				fbButton.color = Color.grey;
				fbButton.alpha = 0.5f;
			}
			sharePanel.SetActive(true);
			fb.SetActive(false);
			tw.SetActive(false);
			shareLabel.SetActive(false);
		}
	}
	
	public void FBShare(){
		// Nothing happens without a Facebook session, which matches the greyed button set up in
		// SharePressed.
		if(FB.IsLoggedIn){
			if(PlayerPrefs.GetInt("Sound",0)==0){
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			controller.FadeRGB();
			if(GoogleAnalytics.instance != null){
				GoogleAnalytics.LogSocial("Facebook","MenuShare","Game");
				GoogleAnalytics.LogEvent("MenuShare","Facebook","RateMenu");
			}
			FlurryAgent.Instance.logEvent("Facebook | MenuShare");
			string message = "Come play Fast Finger™ and try to beat my times! #FastFinger";
			FB.Feed("", "http://apps.facebook.com/"+FB.AppId, message, "Fast Finger™", "Fast Finger™", "", "", "", "", "", null, null);
		}
	}
	
	public void TWShare(){
		if(PlayerPrefs.GetInt("Sound",0)==0){
			controller.buttonClick.pitch = 1.5f;
			controller.buttonClick.Play();
		}
		if(GoogleAnalytics.instance != null){
			GoogleAnalytics.LogSocial("Twitter","MenuShare","Game");
			GoogleAnalytics.LogEvent("MenuShare","Twitter","Menu");
		}
		FlurryAgent.Instance.logEvent("Twitter | MenuShare");
		string message = "Come play Fast Finger™ and try to beat my times! #FastFinger";
		// The message and language are URL-escaped before being appended to the tweet link.
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(message) + "&lang=" + WWW.EscapeURL("en"));
	}
	
	public void RatePressed(){
		PlayerPrefs.SetInt("RatedAlready",1);
		controller.FadeRGB();
		if(GoogleAnalytics.instance != null){
			GoogleAnalytics.LogEvent("RatePressed","RateMe","RatePressed");
		}
		FlurryAgent.Instance.logEvent("RateMe");
		// Device models that contain the checked text get the alternative store scheme; every
		// other device opens the market link.
		if(!SystemInfo.deviceModel.Contains("Amazon")){
			Application.OpenURL("market://details?id=com.lanvenia.FastFingerTM");
		} else {
			Application.OpenURL("amzn://apps/android?p=com.lanvenia.FastFingerTM");
		}
		controller.BackPressed();
		Destroy(gameObject);
	}
	
	
}
