/*
 * Boot scene setup. It disables multitouch, keeps the screen awake, starts Facebook init, and
 * activates AGSClient or Google Play Games depending on the device model. It also resets the daily
 * powerup-ad counter, creates a random player name, authenticates, starts Flurry and configures
 * AdColony. About 4.4 seconds later it fades out and loads the Menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using GooglePlayGames;
using System;

public class LaunchManager : MonoBehaviour {

	public static bool showAd = false;

	public GameObject fadeOut;

	/// <summary>
	/// Set to true by OnInitComplete once FB.Init finishes.
	/// </summary>
	public static bool isInit = false;

	void Awake () {
		Input.multiTouchEnabled = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		FB.Init(OnInitComplete, OnHideUnity);
	}
	
	void Start () {
		NetworkManager.IAPReady = false;

		//Android or Amazon
		if(SystemInfo.deviceModel.Contains("Amazon")){
			AGSClient.Init(true, true,true); 
		} else {
			PlayGamesPlatform.Activate();
		}

		//////Powerup Stuff: RESETS EVERY DAY/////
		if(PlayerPrefs.GetInt("LastPowerupAdWatchedDay",0) != System.DateTime.Today.Day){
			PlayerPrefs.SetInt("PowerupAdViewedToday",0);
		}
		//////////////////////////////////////////

		//MAKE A RANDOM NAME
		if(!PlayerPrefs.HasKey("RandomName")){
			// Two rounded random numbers are joined as text, so 437 and 52 give "Player-43752".
			// The name is created only once per install.
			PlayerPrefs.SetString("RandomName", "Player-"+Mathf.RoundToInt(UnityEngine.Random.Range(1f,1000f))+ Mathf.RoundToInt(UnityEngine.Random.Range(10f,100f)));
		}

		MenuController.cameFromLevel = 0;
		
		//Android or Amazon
		if(!SystemInfo.deviceModel.Contains("Amazon")){
			Social.localUser.Authenticate( (bool success) => {
				if(success){
					//Successful authentication
					Debug.Log("Authentication successful");
					string userInfo = "Username: " + Social.localUser.userName + "\nUser ID: " + Social.localUser.id; 
					Debug.Log(userInfo);
				} else {
					Debug.Log("Authentication failed");
				}
			});
		}

		//Rating
		if(PlayerPrefs.GetInt("RateNextLaunch",0) == 1){
			PlayerPrefs.SetInt("RateNow", 1);
		}

		//Start Flurry, always include before doing other stuff from Flurry
		FlurryAgent.Instance.onStartSession("YOUR_FLURRY_API_KEY");

		//Configure AdColony
	if(SystemInfo.deviceModel.Contains("Amazon")){
		
				AdColony.Configure(
						"version:1.0",
						  "YOUR_AMAZON_ADCOLONY_APP_ID",
						  new string[] { 
								"YOUR_AMAZON_REWARDED_ZONE_ID",//rewarded
							  "YOUR_AMAZON_INTERSTITIAL_ZONE_ID" //interstitial
						});
		
		} else {
			
				AdColony.Configure(
						"version:1.0",
						  "YOUR_ANDROID_ADCOLONY_APP_ID",
						  new string[] { 
								"YOUR_ANDROID_REWARDED_ZONE_ID",//rewarded
					      "YOUR_ANDROID_INTERSTITIAL_ZONE_ID" //interstitial
						});
			
		}

		StartCoroutine(GetTimes());
	}

	/// <summary>
	/// Level times load first, then the splash holds 4 s, fades in 0.2 s, and the menu load starts
	/// at 4.4 s.
	/// </summary>
	IEnumerator GetTimes () {
		GetLevelMedal.LoadLevelTimes();
		yield return new WaitForSeconds(4.0f);
		TweenAlpha.Begin(fadeOut, 0.2f, 1);
		yield return new WaitForSeconds(0.4f);
		LoadMenu();
	}

	void LoadMenu () {
		StartCoroutine(MenuLoad());
	}

	IEnumerator MenuLoad () {
		MenuController.cameFromLevel = 0;
		AsyncOperation async = Application.LoadLevelAsync("Menu");
		// The Menu scene loads in the background but stays inactive for 0.5 s before it is allowed
		// to activate.
		async.allowSceneActivation = false;
		yield return new WaitForSeconds(0.5f);
		async.allowSceneActivation = true;
	}

	void OnInitComplete () {
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit = true;
	}
	
	void OnLoggedIn(){
		// Asks for the player's id and first name, up to 200 friends with their installed flag,
		// and app requests. APICallback handles the result.
		FB.API("/me?fields=id,first_name,friends.limit(200).fields(first_name,id,installed),apprequests", HttpMethod.GET, APICallback);
	}

	// Pause the game - we will need to hide
	void OnHideUnity (bool isGameShown) {
		// Game time stops while the Facebook UI hides the game and resumes when it is shown again.
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	void APICallback (FBResult result) {
		// On error, the same request is sent again with this same callback until one succeeds.
		if(result.Error != null){
			FB.API("/me?fields=id,first_name,friends.limit(200).fields(first_name,id,installed),apprequests", HttpMethod.GET, APICallback);
			return;
		}

		// The same response text is parsed into both the profile and the friends list. The
		// Facebook user id is then saved under "FB".
		MenuController.profile = Util.DeserializeJSONProfile(result.Text);
		MenuController.friends = Util.DeserializeJSONFriends(result.Text);
		PlayerPrefs.SetString("FB", FB.UserId);
	}
}
