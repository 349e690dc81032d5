/*
 * Runs the in-level pause menu. The first frame it is active with the shared updated flag false,
 * Init fills in the level name, best time, medal and medal thresholds, and lays out the buttons.
 * With a Facebook session, Init also starts a coroutine that asks the game server for each
 * friend's stored time, one request at a time, and adds a row per result to the leaderboard grid.
 * The panel and leaderboard fade in through chained Invoke calls. Resume, quit and leaderboard
 * actions slide the shared menu backer off screen and hand control back to SummaryController;
 * HideBacker clears updated so the next showing runs Init again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PauseManager : MonoBehaviour {
	
	/// <summary>
	/// Found once in Start. Every button handler and CalculateMedal read its sound source, panels
	/// and medal thresholds from here, so they depend on Start having run.
	/// </summary>
	SummaryController sumcontroller;
	
	/// <summary>
	/// Best time split into whole seconds and hundredths, as stored in PlayerPrefs; 12.05 s is
	/// stored as 12 and 5.
	/// </summary>
	int bestSeconds;
	int bestMSeconds;
	public UISprite medal;
	public UILabel bestTimeLabel;
	public UILabel levelLabel;
	
	/// <summary>
	/// Cleared on resume and on quit; nothing in this class sets it to true.
	/// </summary>
	public static bool pauseIsUp = false;
	
	/// <summary>
	/// Set to true when the leaderboard is opened from this menu; nothing in this class clears it.
	/// </summary>
	public static bool LBisUp;
	
	public UILabel goldTime;
	public UILabel silverTime;
	public UILabel bronzeTime;
	
	/// <summary>
	/// Static, so it is shared by every instance and survives scene loads. While it is false, the
	/// next Update with the object active runs Init. Start and HideBacker clear it.
	/// </summary>
	public static bool updated;
	
	public GameObject followButton;
	public GameObject followCheck;
	/// <summary>
	/// Becomes true only when LeadOn is switched on here and the level allows leading; Init resets
	/// it to false on each showing.
	/// </summary>
	public static bool followOn;
	
	/// <summary>
	/// Guards CloseButtonPressed so that repeated presses or Escape close the menu only once per
	/// showing; Init clears it.
	/// </summary>
	private bool resumePressed;
	
	public GameObject backButton;
	public GameObject resumeButton;
	public GameObject vipButton;
	
	public UIGrid lbGrid;
	public UIScrollView lbView;
	
	public GameObject LevelFRLBObject;
	public GameObject InviteFriendsObject;
	public GameObject connectObject;
	public GameObject noFriends;
	
	public GameObject leaderboardPanel;
	
	/// <summary>
	/// Clearing updated here keeps a true value left by an earlier scene from blocking the first
	/// Init.
	/// </summary>
	void Start () {
		updated = false;
		sumcontroller = GameObject.FindObjectOfType(typeof(SummaryController)) as SummaryController;
		
		
	}
	
	void Update () {
		// Runs Init once per showing, on the first Update after updated was cleared; HideBacker
		// clears it again when the menu closes.
		if(!updated && gameObject.activeInHierarchy){
			updated = true;
			
			Init();
		}
		// In Unity, Escape also carries the Android back key, so both resume the level the same
		// way the close button does.
		if(Input.GetKeyDown(KeyCode.Escape))
			CloseButtonPressed();
	}
	
	/// <summary>
	/// Hides the connect prompt and requests the regular level leaderboard again; it never picks
	/// the challenge variant.
	/// </summary>
	public void ReLB(){
		connectObject.SetActive(false);
		StartCoroutine(ViewFriendLeaderboard());
	}
	
	public void Init(){
		if(PlayerPrefs.GetInt("VIP",0) == 1){
			vipButton.SetActive(false);
		}
		resumePressed = false;
		// Tweeners left on the leaderboard panel by an earlier showing are removed, so an old
		// alpha tween cannot fight the reset to 0 or the later FadeLB fade.
		foreach (UITweener tween in leaderboardPanel.GetComponents<UITweener>()) {
            Destroy(tween);
        }
        leaderboardPanel.GetComponent<UIPanel>().alpha = 0f;
        leaderboardPanel.SetActive(true);
		// With a Facebook session the friend rows are fetched. Without one only the connect prompt
		// is shown, and the grid is not cleared here.
		if(FB.IsLoggedIn){
			connectObject.SetActive(false);
			if(SummaryController.isChallenge)
				StartCoroutine(ViewFriendChallengeLeaderboard());
			else
				StartCoroutine(ViewFriendLeaderboard());
		} else
			connectObject.SetActive(true);
		// Fade runs 0.3 s later and fades the pause panel to full alpha over 0.1 s. It then
		// schedules FadeLB 0.3 s after that, which fades the leaderboard in over 0.2 s, so the
		// leaderboard starts appearing about 0.6 s after Init.
		Invoke("Fade",0.3f);
		
		if(!SummaryController.isChallenge){
			bestSeconds = PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds");
			bestMSeconds = PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestMSeconds");
		
			levelLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
			// Level numbers above 1000 are shown with 1000 removed and an -X suffix, so 1005
			// becomes 5-X; level 7 stays 7.
			if(LevelLoader.LevelName > 1000)
				levelLabel.text = levelLabel.text.Replace("<LEVEL_NUMBER>",(LevelLoader.LevelName - 1000 ) + "-X");
			else
				levelLabel.text = levelLabel.text.Replace("<LEVEL_NUMBER>",LevelLoader.LevelName+"");
		
			// A stored best time counts when seconds or hundredths are above zero, so a whole-second
			// best such as 12.00 shows too.
			if(bestSeconds > 0 || bestMSeconds > 0){
				// Seconds are not padded but hundredths are, so 12 and 5 show as 12.05.
				bestTimeLabel.text = "" + bestSeconds + "." + bestMSeconds.ToString("00");
				CalculateMedal(bestSeconds,bestMSeconds);
			}else{
				bestTimeLabel.text = "???";
				medal.spriteName = "nomedal";
			}
		} else {
			// Challenge mode reads the best time under the challenge leaderboard name instead of
			// the level key; the label and medal steps match the level branch.
			bestSeconds = PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestSeconds");
			bestMSeconds = PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestMSeconds");
			
			levelLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
			if(LevelLoader.LevelName > 1000)
				levelLabel.text = levelLabel.text.Replace("<LEVEL_NUMBER>",(LevelLoader.LevelName - 1000 ) + "-X");
			else
				levelLabel.text = levelLabel.text.Replace("<LEVEL_NUMBER>",LevelLoader.LevelName+"");
		
			if(bestSeconds > 0 || bestMSeconds > 0){
				bestTimeLabel.text = "" + bestSeconds + "." + bestMSeconds.ToString("00");
				CalculateMedal(bestSeconds,bestMSeconds);
			}else{
				bestTimeLabel.text = "???";
				medal.spriteName = "nomedal";
			}
		}
		
		// Buttons sit lower (y 80) when the tutorial is unfinished, ads were removed or
		// NetworkManager.ShowAds is false; otherwise they sit at y 150.
		if(PlayerPrefs.GetInt("TutorialFinished",0)==0 || PlayerPrefs.GetInt("RemoveAds",0)==1 || !NetworkManager.ShowAds){
			backButton.transform.localPosition = new Vector3(-110f,80f,0f);
			resumeButton.transform.localPosition = new Vector3(110f,80f,0f);
		} else {
			backButton.transform.localPosition = new Vector3(-110f,150f,0f);
			resumeButton.transform.localPosition = new Vector3(110f,150f,0f);
		}
		
		// Both parts of each threshold are padded to two digits, so 9 s and 5 hundredths read
		// 09.05. These labels use the level number in challenge mode as well.
		goldTime.text = GetLevelMedal.GetGoldMedalSecondsForLevel(LevelLoader.LevelName).ToString("00")+"."+GetLevelMedal.GetGoldMedalMSecondsForLevel(LevelLoader.LevelName).ToString("00");
		silverTime.text = GetLevelMedal.GetSilverMedalSecondsForLevel(LevelLoader.LevelName).ToString("00")+"."+GetLevelMedal.GetSilverMedalMSecondsForLevel(LevelLoader.LevelName).ToString("00");
		bronzeTime.text = GetLevelMedal.GetBronzeMedalSecondsForLevel(LevelLoader.LevelName).ToString("00")+"."+GetLevelMedal.GetBronzeMedalMSecondsForLevel(LevelLoader.LevelName).ToString("00");
		
		// Follow mode is switched off and its button hidden on each showing, whatever LeadOn
		// holds.
		followOn = false;
		followButton.SetActive(false);
	}
	
	/// <summary>
	/// Each friend whose installed value contains true gets one POST. The coroutine waits for each
	/// reply before sending the next request, so n such friends mean n round trips in series. Rows
	/// are added in reply order with rank 0. The player's own row comes from PlayerPrefs, and an
	/// invite row is appended when any rows exist.
	/// </summary>
	public IEnumerator ViewFriendLeaderboard(){
		if(lbGrid == null)
			yield break;
		// Old rows are destroyed before new ones are added; Destroy completes at the end of the
		// frame.
		foreach(Transform child in lbGrid.transform)
			Destroy(child.gameObject);
		lbView.ResetPosition();

		string authString = "YOUR_USERNAME:YOUR_PASSWORD";

		// HTTP Basic header: the credential string's UTF-8 bytes are Base64-encoded and prefixed
		// with Basic, and the header is sent with every request in the loop.
		byte[] authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		string authCode = System.Convert.ToBase64String(authBytes);

		Dictionary<string, string> headerLB = new Dictionary<string, string>();
		headerLB["Authorization"] = "Basic " + authCode;
		
		for(int i = 0; i < MenuController.friends.Count; i++){
			Dictionary<string, string> friend = Util.GetFriend(MenuController.friends, i);
			if(friend["installed"].Contains("true")) {
				
				WWWForm udidLB = new WWWForm();
				udidLB.AddField( "type", "getuserdata" );
				// The server is asked for the account keyed by FB followed by the friend's
				// Facebook id.
				udidLB.AddField( "username", "FB" + friend["id"]);
				udidLB.AddField( "token", Constants.serverToken);
				
				
				WWW wwwLB = new WWW(Constants.serverURL,udidLB.data,headerLB);
				
				yield return wwwLB;
				// A failed request is only logged: that friend gets no row and the loop moves on.
				if(wwwLB.error != null){
					Debug.Log(wwwLB.error);
				} else {
				
					string responseData = wwwLB.text;
					
					SimpleJSON.JSONClass json = SimpleJSON.JSON.Parse(responseData).AsObject;
					
					SimpleJSON.JSONNode jsonUserData = null;
			    			
					try{
						jsonUserData = json["data"];
					} catch {
						Debug.LogError("No user data in response");
					}
					
					if(jsonUserData[0] != null){
						float thisScore = 0f;
						string fbID = friend["id"];
						string friendName = friend["first_name"];
					
						int rank = i + 1;
					
						// A row is created only when the reply has a time field for this level. A
						// field that is present but empty gives a row with score 0.
						if(jsonUserData[0]["level" + LevelLoader.LevelName + "time"] != null){
							string test = jsonUserData[0]["level" + LevelLoader.LevelName + "time"].Value;
							if(test != null && test.Length > 0){
								// Invariant culture makes a reply such as 12.34 parse the same on
								// devices whose locale uses a decimal comma.
								thisScore = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
							}
						
						
							GameObject go = (GameObject)Instantiate(LevelFRLBObject);
							go.transform.parent = lbGrid.transform;
							go.transform.localScale = Vector3.one;
							go.transform.localPosition = Vector3.zero;
							// The score string becomes the row's GameObject name, and rank 0 is
							// passed for every row.
							go.transform.name = thisScore.ToString();
					
							go.GetComponent<LevelFriendLBObject>().Init(0,friendName,fbID,thisScore);
					
						}
					}
				}
				// The grid is laid out again after each reply, so rows appear while later requests
				// are still pending.
				lbView.ResetPosition();
				lbGrid.Reposition();
				wwwLB.Dispose();
				
				
			}
		}
		
		// The player's own row is added only when a medal has been earned on this level. Seconds
		// 12 and hundredths 5 give 12 + 0.05 = 12.05.
		if(GetLevelMedal.GetMedalOnLevel(LevelLoader.LevelName) > 0){
			int seconds = PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds");
			int mseconds = PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestMSeconds");
			float myScore = (float)seconds + 0.01f * (float)mseconds;
			
			GameObject go = (GameObject)Instantiate(LevelFRLBObject);
			go.transform.parent = lbGrid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.transform.name = myScore.ToString();
			
			go.GetComponent<LevelFriendLBObject>().Init(0, MenuController.profile["first_name"], FB.UserId ,myScore);
		}
		lbView.ResetPosition();
		lbGrid.Reposition();

		// The invite row is added only when the grid already holds rows. Its Init gets childCount
		// read after the row is parented, so the count includes the invite row itself. With no
		// rows, the no-friends prompt is shown instead.
		if(lbGrid.transform.childCount > 0){
			GameObject goi = (GameObject)Instantiate(InviteFriendsObject);
			goi.transform.parent = lbGrid.transform;
			goi.transform.localScale = Vector3.one;
			goi.transform.localPosition = Vector3.zero;
			
			goi.GetComponent<LBInviteObject>().Init(lbGrid.transform.childCount);
			noFriends.SetActive(false);
		} else {
			noFriends.SetActive(true);
		}
		
		connectObject.SetActive(false);
		lbView.ResetPosition();
		lbGrid.Reposition();
		// After a 0.2 s wait, ReSort hides the connect prompt and resets and lays out the grid
		// once more.
		yield return new WaitForSeconds(0.2f);
		ReSort();
	}
	
	/// <summary>
	/// Same flow as ViewFriendLeaderboard, except that friend times are read from the challenge
	/// leaderboard name plus time. The player's row depends on IsChallengePlayed instead of a level
	/// medal.
	/// </summary>
	public IEnumerator ViewFriendChallengeLeaderboard(){
		if(lbGrid == null)
			yield break;
		foreach(Transform child in lbGrid.transform)
			Destroy(child.gameObject);
		lbView.ResetPosition();

		string authString = "YOUR_USERNAME:YOUR_PASSWORD";

		byte[] authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		string authCode = System.Convert.ToBase64String(authBytes);

		Dictionary<string, string> headerLB = new Dictionary<string, string>();
		headerLB["Authorization"] = "Basic " + authCode;
		
		for(int i = 0; i < MenuController.friends.Count; i++){
			Dictionary<string, string> friend = Util.GetFriend(MenuController.friends, i);
			if(friend["installed"].Contains("true")) {
				
				WWWForm udidLB = new WWWForm();
				udidLB.AddField( "type", "getuserdata" );
				udidLB.AddField( "username", "FB" + friend["id"]);
				udidLB.AddField( "token", Constants.serverToken);
				
				
				WWW wwwLB = new WWW(Constants.serverURL,udidLB.data,headerLB);
				
				yield return wwwLB;
				if(wwwLB.error != null){
					Debug.Log(wwwLB.error);
				} else {
				
					string responseData = wwwLB.text;
					
					SimpleJSON.JSONClass json = SimpleJSON.JSON.Parse(responseData).AsObject;
					
					SimpleJSON.JSONNode jsonUserData = null;
			    			
					try{
						jsonUserData = json["data"];
					} catch {
						Debug.LogError("No user data in response");
					}
					
					if(jsonUserData[0] != null){
						float thisScore = 0f;
						string fbID = friend["id"];
						string friendName = friend["first_name"];
					
						int rank = i + 1;
					
						if(jsonUserData[0][NetworkManager.ChallengeLBName + "time"] != null){
							string test = jsonUserData[0][NetworkManager.ChallengeLBName + "time"].Value;
							if(test != null && test.Length > 0){
								thisScore = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
							}
						
						
							GameObject go = (GameObject)Instantiate(LevelFRLBObject);
							go.transform.parent = lbGrid.transform;
							go.transform.localScale = Vector3.one;
							go.transform.localPosition = Vector3.zero;
							go.transform.name = thisScore.ToString();
					
							go.GetComponent<LevelFriendLBObject>().Init(0,friendName,fbID,thisScore);
					
						}
					}
				}
				lbView.ResetPosition();
				lbGrid.Reposition();
				wwwLB.Dispose();
				
				
			}
		}
		
		if(GetLevelMedal.IsChallengePlayed(NetworkManager.ChallengeLBName)){
			int seconds = PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestSeconds");
			int mseconds = PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestMSeconds");
			float myScore = (float)seconds + 0.01f * (float)mseconds;
			
			GameObject go = (GameObject)Instantiate(LevelFRLBObject);
			go.transform.parent = lbGrid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.transform.name = myScore.ToString();
			
			go.GetComponent<LevelFriendLBObject>().Init(0, MenuController.profile["first_name"], FB.UserId ,myScore);
		}
		lbView.ResetPosition();
		lbGrid.Reposition();

		if(lbGrid.transform.childCount > 0){
			GameObject goi = (GameObject)Instantiate(InviteFriendsObject);
			goi.transform.parent = lbGrid.transform;
			goi.transform.localScale = Vector3.one;
			goi.transform.localPosition = Vector3.zero;
			
			goi.GetComponent<LBInviteObject>().Init(lbGrid.transform.childCount);
			noFriends.SetActive(false);
		} else {
			noFriends.SetActive(true);
		}
		
		connectObject.SetActive(false);
		lbView.ResetPosition();
		lbGrid.Reposition();
		yield return new WaitForSeconds(0.2f);
		ReSort();
	}
	
	void ReSort(){
		connectObject.SetActive(false);
		lbView.ResetPosition();
		lbGrid.Reposition();
	}
	
	/// <summary>
	/// Flips the LeadOn preference. Switching it on shows the check mark even on levels where
	/// CanLeadOnThisLevel is false, but followOn only becomes true when the level allows leading.
	/// </summary>
	public void FollowButtonPressed(){
		if(PlayerPrefs.GetInt("LeadOn",0)==1){
			PlayerPrefs.SetInt("LeadOn",0);
			followCheck.SetActive(false);
			followOn = false;
		} else {
			PlayerPrefs.SetInt("LeadOn",1);
			followCheck.SetActive(true);
			if(GetLevelMedal.CanLeadOnThisLevel(LevelLoader.LevelName))
				followOn = true;
		}
	}
	
	/// <summary>
	/// Quits with no confirmation step by going straight to ConfirmQuitButtonPressed.
	/// </summary>
	public void QuitButtonPressed(){
		if(PlayerPrefs.GetInt("Sound",0)==0){
			sumcontroller.buttonClick.pitch = 1.5f;
			sumcontroller.buttonClick.Play();
		}
		ConfirmQuitButtonPressed();
	}
	
	void Fade(){
		TweenAlpha.Begin(this.gameObject,0.1f,1f);
		Invoke("FadeLB",0.3f);
	}
	
	void FadeLB(){
		TweenAlpha.Begin(leaderboardPanel,0.2f,1f);
	}
	
	/// <summary>
	/// Sends a Facebook app request only while logged in; the outcome goes to appRequestCallback.
	/// </summary>
	public void NoFriendsPressed(){
		if(FB.IsLoggedIn){
			FB.AppRequest(
				"Come play Fast Finger™ and try to beat my times!",
				null,
				null,
				null,
				null,
				"invite",
				"Fast Finger™",
				appRequestCallback
				);
		}
	}
	
	private void appRequestCallback(FBResult result) {
        	if (result.Error != null){
        		Debug.Log("Invite Error: " + result.Text);
        	} else if (!result.Text.Contains("cancelled")){
        		if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("FriendInvited","Facebook","NoFriendsPauseMenu");
				}
				PlayerPrefs.SetInt("InvitedFriend",1);
        	}
        }
	
	/// <summary>
	/// With a Facebook session, the pause panel fades out. If UsernameSet is 0, the backer is
	/// scaled to width 1 and the username panel is created; otherwise the backer widens to 1.165
	/// and the leaderboard panel is created. Both are placed under the UI camera at z 600. Levels
	/// above 1000 pass true as the last Init argument. Without a session, the backer slides off and
	/// the sign-in panel is created. Both paths deactivate this object 0.2 s later.
	/// </summary>
	public void LeaderboardsButtonPressed(){
		if(PlayerPrefs.GetInt("Sound",0)==0){
			sumcontroller.buttonClick.pitch = 1.5f;
			sumcontroller.buttonClick.Play();
		}
		LBisUp = true;
		sumcontroller.FadeRGB();
		if(FB.IsLoggedIn){
			TweenAlpha.Begin(this.gameObject,0.2f,0f);
			if(PlayerPrefs.GetInt("UsernameSet",0) == 0){
				iTween.ScaleTo(sumcontroller.menuBacker, iTween.Hash ("scale",new Vector3(1f,1f,1f), "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
				GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UsernamePanel"));
				go.transform.parent = UICamera.currentCamera.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = new Vector3(0,0,600f);
			} else {
			
				iTween.ScaleTo(sumcontroller.menuBacker, iTween.Hash ("scale",new Vector3(1.165f,1f,1f), "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
				GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/LeaderboardPanel"));
				go.transform.parent = UICamera.currentCamera.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = new Vector3(0,0,600f);
				if(LevelLoader.LevelName > 1000)
					go.GetComponent<LeaderboardPreloadController>().Init(LevelLoader.LevelName, false, false, true);
				else
					go.GetComponent<LeaderboardPreloadController>().Init(LevelLoader.LevelName, false, false, false);
			}
			Invoke("Hide",0.2f);
		} else {
            		leaderboardPanel.GetComponent<UIPanel>().alpha = 0f;
			iTween.Stop(sumcontroller.menuBacker);
			iTween.MoveTo(sumcontroller.menuBacker, iTween.Hash("islocal",true, "position", new Vector3 (0,-1500f,0), "time", 0.1f, "easetype", iTween.EaseType.easeOutQuart));
			Invoke("HideBacker",0.15f);
			TweenAlpha.Begin(this.gameObject,0.1f,0f);
			
			GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/FacebookSignInPanel"));
			go.transform.parent = UICamera.currentCamera.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0f,0f,600f);
			
			Invoke("Hide",0.2f);
		}
			
		
	}
	
	private void LoginCallback(FBResult result) {
        	if (FB.IsLoggedIn && result.Error == null){
        		sumcontroller.OnLoggedIn();
        	}
        }
	
	public void MedalsPressed(){
	}
	
	void Hide(){
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Slides the backer to y -1500 over 0.1 s, and HideBacker parks it 0.15 s later. The level is
	/// stored in MenuController.cameFromLevel before SummaryController.BackNow is called.
	/// </summary>
	public void ConfirmQuitButtonPressed(){
		if(PlayerPrefs.GetInt("Sound",0)==0){
			sumcontroller.buttonClick.pitch = 1.5f;
			sumcontroller.buttonClick.Play();
		}
		// Stopping the backer's running tweens first keeps them from overriding the exit slide.
		iTween.Stop(sumcontroller.menuBacker);
		iTween.MoveTo(sumcontroller.menuBacker, iTween.Hash("islocal",true, "position", new Vector3 (0,-1500f,0), "time", 0.1f, "easetype", iTween.EaseType.easeOutQuart));
		Invoke("HideBacker",0.15f);
		MenuController.cameFromLevel = LevelLoader.LevelName;
		pauseIsUp = false;
		sumcontroller.BackNow();
	}
	
	/// <summary>
	/// Resumes play. The pause panel fades out over 0.1 s, and the backer slides off over 0.2 s
	/// with HideBacker timed to match. The level HUD is shown again, with the challenge sprite set
	/// by mode and the powerup detail panel reopened if it was open. The zoom button returns only
	/// on non-tablet devices.
	/// </summary>
	public void CloseButtonPressed(){
		if(!resumePressed){
			resumePressed = true;
			pauseIsUp = false;
			TweenAlpha.Begin(this.gameObject,0.1f,0f);
			iTween.MoveTo(sumcontroller.menuBacker, iTween.Hash("islocal",true, "position", new Vector3 (0,-1500f,0), "time", 0.2f, "easetype", iTween.EaseType.easeOutQuart));
			Invoke("HideBacker",0.2f);
			if(PlayerPrefs.GetInt("Sound",0)==0){
				sumcontroller.buttonClick.pitch = 1.5f;
				sumcontroller.buttonClick.Play();
			}
			if(SummaryController.isChallenge){
				sumcontroller.challengeSprite.SetActive(true);
			} else {
				sumcontroller.challengeSprite.SetActive(false);
			}
			sumcontroller.pauseButton.SetActive(true);
			sumcontroller.pauseSprite.gameObject.SetActive(true);
			sumcontroller.boardPanel.GetComponent<UIPanel>().alpha = 1f;
			sumcontroller.powerupPanel.SetActive(true);
			sumcontroller.lifePanel.SetActive(true);
			if(sumcontroller.powerupPanel.GetComponent<PowerupManager>().detailOpened)
				sumcontroller.powerupPanel.GetComponent<PowerupManager>().powerupPanel.SetActive(true);
			if(!Util.isTablet())
				sumcontroller.zoomButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// Parks the backer above the screen at y 1500 with rotation and scale reset, so the next
	/// opening starts from a known pose. It also clears updated so Init runs on the next showing.
	/// </summary>
	void HideBacker(){
		updated = false;
		sumcontroller.menuBacker.transform.localPosition = new Vector3(0,1500f,0f);
		sumcontroller.menuBacker.transform.localRotation = Quaternion.Euler(0,0,0);
		sumcontroller.menuBacker.transform.localScale = Vector3.one;
		sumcontroller.menuBacker.SetActive(false);
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Compares in hundredths of a second, and a time equal to a threshold earns that medal. For
	/// example, 12.05 s is 1205; with gold at 11.50 (1150) and silver at 13.00 (1300), it misses
	/// gold but is within silver, so it earns silver. Thresholds come from SummaryController, not
	/// GetLevelMedal.
	/// </summary>
	void CalculateMedal(int sec, int msec){
		int total = msec + (sec * 100);
		int gold = sumcontroller.GoldMSecond + (sumcontroller.GoldSecond * 100);
		int silver = sumcontroller.SilverMSecond + (sumcontroller.SilverSecond * 100);
		int bronze = sumcontroller.BronzeMSecond + (sumcontroller.BronzeSecond * 100);
		if(total <= gold){
			medal.spriteName = "goldmedal";
		} else if(total > gold && total <= silver){
			medal.spriteName = "silvermedal";
		} else if(total > silver && total <= bronze){
			medal.spriteName = "bronzemedal";
		} else {
			medal.spriteName = "nomedal";
		}
	}
	
	
}
