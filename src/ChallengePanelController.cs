/*
 * Runs the challenge menu panel. On start it shows either the signed-in or the signed-out view,
 * places the buttons and shows the challenge reward. For a Facebook-signed-in player it also
 * starts coroutines that grant any reward still owed to a winner, show the previous winner and
 * fill the leaderboard grid. The left and right buttons cycle the grid through three boards
 * ("You", "Top", "Friends"); each board clears lbGrid and refills it from server requests, and
 * "You" and "Top" share ViewLB to build their rows. doneLoadingLB locks the cycle buttons while a
 * board fills, and menuMoving locks the other buttons until MenuFix clears it half a second later.
 */
using UnityEngine;
using System.Collections;

public class ChallengePanelController : MonoBehaviour {
	/// <summary>
	/// Found in Start and used for button sounds, color fades, the menu backer and back navigation,
	/// so a MenuController must exist in the scene.
	/// </summary>
	private MenuController controller;
	
	public GameObject signedInPanel;
	public GameObject signedOutPanel;
	
	public GameObject backButton;
	
	public UILabel timeLeft;
	public UILabel rewardLabel;
	public GameObject shieldReward;
	public GameObject timeReward;
	public GameObject logInButton;
	public GameObject playButton;

	public GameObject winnerObject;
	public UILabel winnerLabel;
	public UITexture winnerPic;
	
	public UISprite profileOnSprite;
	public UISprite profileOnBGSprite;
	/// <summary>
	/// Written together with the "ChallengePicOn" preference in SignInInit and PicButtonPressed.
	/// </summary>
	private bool profilePicOn;
	
	public UIGrid lbGrid;
	public UIScrollView lbView;
	public GameObject lbPrefab;
	public GameObject fbInvitePrefab;
	
	/// <summary>
	/// Starts true so that no button acts until the MenuFix scheduled in Start runs 0.5 s later.
	/// </summary>
	private bool menuMoving = true;
	/// <summary>
	/// Holds "You", "Top" or "Friends". It starts at "You" because Start loads the around-me board.
	/// </summary>
	private string currentBoard = "You";
	private bool pageChanged;
	public GameObject loading;
	/// <summary>
	/// Set false as the first step of each board coroutine and true once rows or an error are in;
	/// only the left and right buttons check it.
	/// </summary>
	private bool doneLoadingLB;
	
	public GameObject noFriends;
	public GameObject warning;
	
	public UILabel filterLabel;
	public UILabel rightLabel;
	public UILabel leftLabel;
	
	private void Start() {
		menuMoving = true;
		controller = FindObjectOfType(typeof(MenuController)) as MenuController;
		if(FB.IsLoggedIn) {
			signedInPanel.SetActive(true);
			signedOutPanel.SetActive(false);
			
			SignInInit();
			StartCoroutine(GetPreviousWinner());
			StartCoroutine(ViewAroundLeaderboard());	
			// Only the hours, minutes and seconds parts of ChallengeTimeLeft are tested: the play
			// button hides when all three are zero or below.
			if (NetworkManager.ChallengeTimeLeft.Hours <= 0 && NetworkManager.ChallengeTimeLeft.Minutes <= 0 && NetworkManager.ChallengeTimeLeft.Seconds <= 0) {
				playButton.SetActive(false);
			}

		} else {
			signedInPanel.SetActive(false);
			signedOutPanel.SetActive(true);			
		}
		
		// Buttons sit at y 80 if the tutorial is unfinished, ads are removed or ShowAds is false.
		// In every other case they sit at y 150.
		if (PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || 
			PlayerPrefs.GetInt("RemoveAds", 0) == 1 || NetworkManager.ShowAds == false) {
			backButton.transform.localPosition = new Vector3(110f, 80f, 0f);
			logInButton.transform.localPosition = new Vector3(-110f, 80f, 0f);
			playButton.transform.localPosition = new Vector3(-110f, 80f, 0f);
		} else {
			backButton.transform.localPosition = new Vector3(110f, 150f, 0f);
			logInButton.transform.localPosition = new Vector3(-110f, 150f, 0f);
			playButton.transform.localPosition = new Vector3(-110f, 150f, 0f);
		}

		rewardLabel.text = "" + NetworkManager.ChallengeRewardAmount;
		// Only the exact strings "shield" and "Shield" pick the shield icon; any other type, null
		// included, shows the time icon. GetPreviousWinner uses Contains instead, so both checks
		// must be kept in step.
		if (NetworkManager.ChallengeRewardType == "shield" || NetworkManager.ChallengeRewardType == "Shield") {
			shieldReward.SetActive(true);
			timeReward.SetActive(false);
		} else {
			shieldReward.SetActive(false);
			timeReward.SetActive(true);			
		}
		
		// The panel fades in after 0.3 s, and buttons unlock after 0.5 s through MenuFix.
		Invoke("FadeIn", 0.3f);
		Invoke("MenuFix", 0.5f);
	}
	
	private void FadeIn() {
		TweenAlpha.Begin(gameObject, 0.2f, 1f);
	}
	
	private void Update() {
		// The Escape key goes through BackPressed, so it obeys the same menuMoving lock as the
		// on-screen button.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			BackPressed();
		}
	}

	
	/// <summary>
	/// Two phases. First, for each ChallengeWinners entry equal to "FB" plus this user's id, it
	/// fetches that user's server data and grants the reward unless it has already been granted.
	/// Second, it fetches data for entry 0 and shows that player's name, and the picture if
	/// allowed, in winnerObject. Each request waits for its response before the next step, so a
	/// slow server delays both phases.
	/// </summary>
	IEnumerator GetPreviousWinner() {
		int i;
		for (i = 0; i < NetworkManager.ChallengeWinners.Length; i++) {
			if (NetworkManager.ChallengeWinners[i] != null && NetworkManager.ChallengeWinners[i].Length > 0 && NetworkManager.ChallengeWinners[i] ==  "FB" + FB.UserId) {

				string authString = "<USERNAME>:<PASSWORD>";
				System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
				byte[] bytes = encoding.GetBytes(authString);
				string authorization = System.Convert.ToBase64String(bytes);
				var headers = new System.Collections.Generic.Dictionary<string, string>();
				headers["Authorization"] = "Basic " + authorization;
				
				SimpleJSON.JSONNode jsonUserData = null;
				
				WWWForm udidS = new WWWForm();
				udidS.AddField("type", "getuserdata");
				udidS.AddField("username", NetworkManager.ChallengeWinners[i]);    
				udidS.AddField("token", Constants.serverToken);
		    	// The request posts the form with a Basic Authorization header; the server replies
		    	// with JSON whose "data" array holds the user record at index 0.
		    	WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headers);
		    	yield return wwwLB; 
		    	
				if(wwwLB.error != null) {     
					Debug.Log(wwwLB.error);
				} else {
		     		string responseData = wwwLB.text; 
		     		
					SimpleJSON.JSONClass json = SimpleJSON.JSON.Parse(responseData).AsObject;
					try {
						jsonUserData = json["data"];
					} catch {
						Debug.LogError("No user data in response");
					}
					wwwLB.Dispose();
				}
				
				// Without an answer the server's reward flag is unknown, so the reward waits for the next try.
				if (object.ReferenceEquals(jsonUserData, null)) {
					continue;
				}
				string rewardString = string.Empty;
				bool rewardedAlready = false;
				// The server's reward flag is the field named after the challenge board plus
				// "Rewarded". It counts as set only when its text contains "true".
				if (jsonUserData[0][NetworkManager.ChallengeLBName + "Rewarded"] != null) {
					rewardString = (string)jsonUserData[0][NetworkManager.ChallengeLBName + "Rewarded"];
				}
				if (rewardString != null && rewardString.Length > 0 && rewardString.Contains("true")) {
					rewardedAlready = true;
				}
				
				// The reward is granted only if neither the local preference nor the server flag
				// marks it as given. After granting, the local key is set at once and, when signed
				// in, the server field is saved as "true", so a later run stops at one of the two
				// checks.
				if(PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "Rewarded", 0) != 1 && !rewardedAlready) {
					// The reward is added to the stored shield or time power-up count, and a
					// notification shows the amount.
					if (NetworkManager.ChallengeRewardType.Contains("Shield") || NetworkManager.ChallengeRewardType.Contains("shield")) {
						NotificationManager.Create("+" + NetworkManager.ChallengeRewardAmount + " " + LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Earned"), "shieldpu", false);
						PlayerPrefs.SetInt("ShieldPowerups", (PlayerPrefs.GetInt("ShieldPowerups", 0) + NetworkManager.ChallengeRewardAmount));
					} else {
						NotificationManager.Create("+" + NetworkManager.ChallengeRewardAmount + " " + LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Earned"), "slowpu", false);
						PlayerPrefs.SetInt("TimePowerups", (PlayerPrefs.GetInt("TimePowerups", 0) + NetworkManager.ChallengeRewardAmount));
					}
					
					PlayerPrefs.SetInt(NetworkManager.ChallengeLBName + "Rewarded", 1);
	
					if(FB.IsLoggedIn) {
						StartCoroutine(NetworkManager.Instance.SaveUserInfo(NetworkManager.ChallengeLBName + "Rewarded", "true"));
					}
				}
			}
		}

		// Entry 0 is the winner shown on the panel. Its length must exceed 2 because the first two
		// characters are cut off as the "FB" prefix below: "FB12345" gives the Facebook id
		// "12345".
		if (NetworkManager.ChallengeWinners[0] != null && NetworkManager.ChallengeWinners[0].Length > 2) {

			string authString = "<USERNAME>:<PASSWORD>";
			System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
			byte[] bytes = encoding.GetBytes(authString);
			string authorization = System.Convert.ToBase64String(bytes);
			var headers = new System.Collections.Generic.Dictionary<string, string>();
			headers["Authorization"] = "Basic " + authorization;
			
			SimpleJSON.JSONNode jsonUserData = null;
			string serverName = string.Empty;
			
			WWWForm udidS = new WWWForm();
			udidS.AddField("type", "getuserdata");
			udidS.AddField("username", NetworkManager.ChallengeWinners[0]);    
			udidS.AddField("token", Constants.serverToken);
	    	WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headers);
	    	yield return wwwLB; 
	    	
			if(wwwLB.error != null) {     
				Debug.Log(wwwLB.error);
			} else {
	     		string responseData = wwwLB.text; 
	     		
				SimpleJSON.JSONClass json = SimpleJSON.JSON.Parse(responseData).AsObject;
				try {
					jsonUserData = json["data"];
				} catch {
					Debug.LogError("No user data in response");
				}
				wwwLB.Dispose();
			}
			
			// With no user data the winner block is hidden and the coroutine ends.
			if (object.ReferenceEquals(jsonUserData, null)) {
				winnerObject.SetActive(false);
				yield break;
			}
			// The name falls back from userMadeName to randomName and then to "Player-" plus a
			// random number from 1 to 1000000. That last name is drawn again on every load, so it
			// changes each time.
			if (jsonUserData[0]["userMadeName"] != null) {
				serverName = jsonUserData[0]["userMadeName"].Value;
			} else if (jsonUserData[0]["randomName"] != null){
				serverName = jsonUserData[0]["randomName"].Value;
			} else {
				serverName = "Player-" + Mathf.RoundToInt(Random.Range(1f, 1000000f));
			}


			string showPicString = string.Empty;
			bool showPic = false;
			if (jsonUserData[0]["challengePicture"] != null) {
				showPicString = (string)jsonUserData[0]["challengePicture"];
			}
			if (showPicString != null && showPicString.Length > 0 && showPicString.Contains("true")) {
				showPic = true;
			}
			string FBID = NetworkManager.ChallengeWinners[0].Substring(2, NetworkManager.ChallengeWinners[0].Length - 2);
			
			winnerLabel.text = serverName;
			// With a picture, the label is left-aligned at x -95 to leave room for the 40x40
			// image, which FB.API loads asynchronously into FriendPictureCallback. Without one,
			// the label is centered and the image is hidden.
			if (showPic) {
				winnerLabel.pivot = UIWidget.Pivot.Left;
				winnerLabel.transform.localPosition = new Vector3(-95f, -20f, 0f);
				FB.API(Util.GetPictureURL(FBID, 40, 40), Facebook.HttpMethod.GET, FriendPictureCallback);
			} else {
				winnerLabel.pivot = UIWidget.Pivot.Center;
				winnerLabel.transform.localPosition = new Vector3(0f, -20f, 0f);
				winnerPic.gameObject.SetActive(false);
			}
			winnerObject.SetActive(true);
		} else {
			winnerObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// On error the picture object is left as it was; it only turns on once a texture has arrived.
	/// </summary>
	public void FriendPictureCallback(FBResult result) {
		if (result.Error != null) {
			Debug.LogError(result.Error);
			return;
		}
		winnerPic.gameObject.SetActive(true);
	    winnerPic.mainTexture = result.Texture;
	}
	
	private void SignInInit() {
		// The toggle shows a green check when the preference is 1 and a red cross otherwise,
		// matching PicButtonPressed.
		if (PlayerPrefs.GetInt("ChallengePicOn", 0) == 1) {
			profilePicOn = true;
			profileOnBGSprite.color = new Color(0f, 152f/255f, 80f/255f);
			profileOnSprite.spriteName = "checkicon";
		}else {
			profilePicOn = false;
			profileOnBGSprite.color = new Color(234f/255f, 32f/255f, 43f/255f);
			profileOnSprite.spriteName = "crossicon";			
		}
	}	
	
	/// <summary>
	/// Loads the board centered on this player. The list is hidden behind the loading indicator
	/// until ViewLB or the error branch finishes.
	/// </summary>
	public IEnumerator ViewAroundLeaderboard() {
		doneLoadingLB = false;
		loading.SetActive(true);
		lbView.GetComponent<UIPanel>().alpha = 0f;
		// Unsorted, the grid keeps rows in the order they are added, which is the server's rank
		// order. The friends board sorts instead and names rows by score.
		lbGrid.sorted = false;
		
		noFriends.SetActive(false);
		
		string authString = "<USERNAME>:<PASSWORD>";
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		byte[] bytes = encoding.GetBytes(authString);
		string authorization = System.Convert.ToBase64String(bytes);
		var headers = new System.Collections.Generic.Dictionary<string, string>();
		headers["Authorization"] = "Basic " + authorization;		

		WWWForm udidS = new WWWForm();
		udidS.AddField("type", "leaderboard");
		udidS.AddField("token", Constants.serverToken);
		// If the player has not played this challenge, the warning shows and loading is marked
		// done. Otherwise a "selectaround" query centered on "FB" plus the user id is added.
		if (!GetLevelMedal.IsChallengePlayed(NetworkManager.ChallengeLBName) ) {
			loading.SetActive(false);
			pageChanged = false;
			doneLoadingLB = true;
			warning.gameObject.SetActive(true);
			lbView.GetComponent<UIPanel>().alpha = 1f;
		} else {
			warning.gameObject.SetActive(false);
			udidS.AddField("query", "selectaround " + NetworkManager.ChallengeLBName + " fields score where user=" + "FB" + FB.UserId); 	
		}
    	WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headers);
    	yield return wwwLB; 
    	
		if(wwwLB.error != null) {     
			Debug.Log(wwwLB.error);
			loading.SetActive(false);
			doneLoadingLB = true;
		} else {
			// ViewLB runs as its own coroutine with a copy of the response text, so this request
			// can be disposed right away.
			StartCoroutine(ViewLB(wwwLB.text));
    	}
		wwwLB.Dispose();
	}
	
	/// <summary>
	/// Shared row builder for the "You" and "Top" boards. It clears the grid, then for each
	/// leaderboard entry in turn it fetches that user's data and adds one row. There is one request
	/// per row, made one after another.
	/// </summary>
	IEnumerator ViewLB(string result) {
		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}
		lbView.ResetPosition();
		// Holds the rank of the previous row so that gaps of exactly one can be closed.
		int rankFrom = 0;
		
		string authString = "<USERNAME>:<PASSWORD>";
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		byte[] bytes = encoding.GetBytes(authString);
		string authorization = System.Convert.ToBase64String(bytes);
		var headers = new System.Collections.Generic.Dictionary<string, string>();
		headers["Authorization"] = "Basic " + authorization;		
		
		SimpleJSON.JSONNode jsonUserData = null;
		string serverName = string.Empty;
		
		SimpleJSON.JSONNode lbJSON = SimpleJSON.JSON.Parse(result);
		for (int i = 0; i < lbJSON["leaderboard"].Count; i++) {
			jsonUserData = null;

			WWWForm udidS = new WWWForm();
			udidS.AddField("type", "getuserdata");
			udidS.AddField("username", lbJSON["leaderboard"][i]["user"].Value);
			udidS.AddField("token", Constants.serverToken);
	    	WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headers);
	    	yield return wwwLB; 
	    	
			if(wwwLB.error != null) {     
				Debug.Log(wwwLB.error);
			} else {
	     		string responseData = wwwLB.text; 
	     		
				SimpleJSON.JSONClass json = SimpleJSON.JSON.Parse(responseData).AsObject;
				try {
					jsonUserData = json["data"];
				} catch {
					Debug.LogError("No user data in response");
				}
				wwwLB.Dispose();
			}

			// An entry whose user data could not be fetched gets no row at all.
			if (object.ReferenceEquals(jsonUserData, null)) {
				continue;
			}
			if (jsonUserData[0]["userMadeName"] != null) {
				serverName = jsonUserData[0]["userMadeName"].Value;
			} else if (jsonUserData[0]["randomName"] != null){
				serverName = jsonUserData[0]["randomName"].Value;
			} else {
				serverName = "Player-" + Mathf.RoundToInt(Random.Range(1f, 1000000f));
			}


			GameObject go = (GameObject)Instantiate(lbPrefab);
            go.transform.parent = lbGrid.transform;
    		go.transform.localScale = Vector3.one;
			string username = serverName;
			// Substring(2) drops the "FB" prefix from the stored user name, so the row gets the
			// bare Facebook id.
			string fbID = lbJSON["leaderboard"][i]["user"].Value.Substring(2);
			float score = lbJSON["leaderboard"][i]["score"].AsFloat;
			int rank = lbJSON["leaderboard"][i]["rank"].AsInt;
			// A rank exactly two above the previous one is lowered by one. Example: previous 3,
			// next 5 becomes 4, and rankFrom becomes 4. Starting from 0, a first rank of 2 becomes
			// 1.
			if (rank == rankFrom + 2) { rank--; }
			rankFrom = rank;
			
			string vipString = string.Empty;
			if (jsonUserData[0]["vip"] != null) {
				vipString = (string)jsonUserData[0]["vip"];
			}
			bool hasVIP = false;
			if (vipString != null && vipString.Length > 0 && vipString.Contains("true")) {
				hasVIP = true;
			}
			
			string showPicString = string.Empty;
			bool showPic = false;
			if (jsonUserData[0]["challengePicture"] != null) {
				showPicString = (string)jsonUserData[0]["challengePicture"];
			}
			if (showPicString != null && showPicString.Length > 0 && showPicString.Contains("true")) {
				showPic = true;
			}			
						
			// A rank of zero or less is replaced by the row's position i+1. This comes after
			// rankFrom was updated, so rankFrom keeps the unreplaced value.
			if (rank <= 0) {
				rank = i+1;
			}
			// The player's own row shows the locally stored "Username" instead of the server name.
			if(fbID == FB.UserId) {
				username = PlayerPrefs.GetString("Username");
			}
			
    		go.GetComponent<LBPersonObjectSmall>().Init(rank, username, fbID, score, showPic, hasVIP);
			lbView.ResetPosition();
			lbGrid.Reposition();
		}
		// The not-played warning is checked again only on the "You" board.
		if (currentBoard == "You") {
			if (!GetLevelMedal.IsChallengePlayed(NetworkManager.ChallengeLBName)) {
				warning.gameObject.SetActive(true);
			} else {
				warning.gameObject.SetActive(false);			
			}
		}
		loading.SetActive(false);
		lbView.GetComponent<UIPanel>().alpha = 1f;
		pageChanged = false;
		doneLoadingLB = true;
	}
	
	
	/// <summary>
	/// Builds the friends board on the device, without a leaderboard query. For each friend marked
	/// installed it fetches server data and adds a row scored from the field named after the
	/// challenge board plus "time". It then adds the player's own row and an invite row, and shows
	/// noFriends if nothing was added.
	/// </summary>
	public IEnumerator ViewFriendLeaderboard() {
		doneLoadingLB = false;
		lbView.GetComponent<UIPanel>().alpha = 0f;
		loading.SetActive(true);
		// Sorting is on here: rows are named by their score as "0000.00", so name order is
		// ascending score. For example, 12.5 becomes "0012.50" and sorts before "0100.00".
		lbGrid.sorted = true;
		
		string authString = "<USERNAME>:<PASSWORD>";
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		byte[] bytes = encoding.GetBytes(authString);
		string authorization = System.Convert.ToBase64String(bytes);
		var headers = new System.Collections.Generic.Dictionary<string, string>();
		headers["Authorization"] = "Basic " + authorization;		
		
		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}
		lbView.ResetPosition();
		for (int i = 0; i < MenuController.friends.Count; i++) {
			var friend = Util.GetFriend(MenuController.friends, i);
			if (friend["installed"].Contains("true")) {
				WWWForm udidS = new WWWForm();
				udidS.AddField("type", "getuserdata");
				udidS.AddField("username", "FB" + friend["id"]);
				udidS.AddField("token", Constants.serverToken);
		    	WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headers);
		    	yield return wwwLB; 
		    	
				if(wwwLB.error != null) {     
					Debug.Log(wwwLB.error);
				} else {
		     		string responseData = wwwLB.text; 
		     		
					SimpleJSON.JSONClass json = SimpleJSON.JSON.Parse(responseData).AsObject;
					SimpleJSON.JSONNode jsonUserData = null;
					try {
						jsonUserData = json["data"];
					} catch {
						Debug.LogError("No user data in response");
					}

					if (jsonUserData[0] != null) {
						float thisScore = 0f;
						string friendName = friend["first_name"];
						string vipString = string.Empty;
						if (jsonUserData[0]["vip"] != null) {
							vipString = (string)jsonUserData[0]["vip"];
						}
						bool hasVIP = false;
						if (vipString != null && vipString.Length > 0 && vipString.Contains("true")) {
							hasVIP = true;
						}
						
	    				// A friend with no time field gets no row. A field that is present but
	    				// empty gives a row with score 0. The text is parsed with the invariant
	    				// culture, so a dot is always the decimal separator.
	    				if (jsonUserData[0][NetworkManager.ChallengeLBName + "time"] != null) {
							string test = jsonUserData[0][NetworkManager.ChallengeLBName + "time"].Value;
	    					if (test != null && test.Length > 0) {
	    						thisScore = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
	    					}
	    					
							GameObject go = (GameObject)Instantiate(lbPrefab);
				            go.transform.parent = lbGrid.transform;
				    		go.transform.localScale = Vector3.one;
							go.name = thisScore.ToString("0000.00");
				    		// Rank 0 is passed because friend rows are ranked only by their place
				    		// in the sorted grid.
				    		go.GetComponent<LBPersonObjectSmall>().Init(0, friendName, friend["id"], thisScore, true, hasVIP);							
						}
					}
				}
				lbView.ResetPosition();
				lbGrid.Reposition();
				wwwLB.Dispose();
			}
		}
		
		
		bool selfVIP = false;
		bool selfShowPic = false;
		float myScore = 0f;
		if (PlayerPrefs.GetInt("VIP", 0) == 1) {
			selfVIP = true;	
		}
		if (PlayerPrefs.GetInt("ChallengePicOn", 0) == 1) {
			selfShowPic = true;
		}

		if (GetLevelMedal.IsChallengePlayed(NetworkManager.ChallengeLBName)) {
			int seconds = PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestSeconds");
			int mseconds = PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestMSeconds");
			// The best time is stored as whole seconds plus hundredths. For example, 12 and 34
			// give 12.34.
			myScore = seconds + 0.01f*mseconds;
			GameObject me = (GameObject)Instantiate(lbPrefab);
			me.transform.parent = lbGrid.transform;
			me.name = myScore.ToString("0000.00");
			me.transform.localScale = Vector3.one;
            me.GetComponent<LBPersonObjectSmall>().Init(0, MenuController.profile["first_name"].ToString(), FB.UserId, myScore, selfShowPic, selfVIP);
		}
		
		// Destroy takes effect only at the end of the frame. If no friend was installed, no frame
		// has passed since the grid was cleared, so this wait keeps the old rows out of the
		// reposition and out of the child count below.
		yield return new WaitForSeconds(0.1f);
		lbView.ResetPosition();
		lbGrid.Reposition();

		// The invite row is added only when there is at least one score row. Its name "ZZZ" sorts
		// after every digit-named row, so it always comes last. The count passed to Init includes
		// the invite row itself.
		if (lbGrid.transform.childCount > 0) {
			GameObject inv = (GameObject)Instantiate(fbInvitePrefab);
			inv.transform.parent = lbGrid.transform;
			inv.name = "ZZZ";
			inv.transform.localScale = Vector3.one;
			inv.GetComponent<LBInviteObject>().Init(lbGrid.transform.childCount);
		}
		yield return new WaitForSeconds(0.1f);
		lbView.ResetPosition();
		lbGrid.Reposition();
		
		loading.SetActive(false);
		doneLoadingLB = true;
		// noFriends shows only when the grid is empty, meaning no friend has a time and the player
		// has not played the challenge.
		if (lbGrid.transform.childCount <= 0) {
			noFriends.SetActive(true);
		} else {
			noFriends.SetActive(false);		
		}
		lbView.GetComponent<UIPanel>().alpha = 1f;
	}
	
	public IEnumerator ViewTopLeaderboard() {
		doneLoadingLB = false;
		loading.SetActive(true);
		lbView.GetComponent<UIPanel>().alpha = 0f;
		lbGrid.sorted = false;
		
		noFriends.SetActive(false);
		
		string authString = "<USERNAME>:<PASSWORD>";
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		byte[] bytes = encoding.GetBytes(authString);
		string authorization = System.Convert.ToBase64String(bytes);
		var headers = new System.Collections.Generic.Dictionary<string, string>();
		headers["Authorization"] = "Basic " + authorization;		

		WWWForm udidS = new WWWForm();
		udidS.AddField("type", "leaderboard");
		udidS.AddField("token", Constants.serverToken);
		// The top board requests 100 rows, or 50 on low-memory devices, sorted by score. The
		// response goes to ViewLB like the around-me board.
		int limit = 100;
		if (MenuController.lowMemory) {
			limit = 50;
		}
		udidS.AddField("query", "select " + NetworkManager.ChallengeLBName + " fields user, score where limit " + limit + " sort score"); 	
    	WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headers);
    	yield return wwwLB; 
    	
		if(wwwLB.error != null) {     
			Debug.Log(wwwLB.error);
			loading.SetActive(false);
			doneLoadingLB = true;
		} else {
			StartCoroutine(ViewLB(wwwLB.text));
    	}
		wwwLB.Dispose();
	}
	
	/// <summary>
	/// Hides this panel and the menu backer without destroying them, and places the Facebook
	/// sign-in panel under the current UI camera at z 600.
	/// </summary>
	public void LogInPressed() {
		if(!menuMoving) {
			menuMoving = true;
			controller.FadeRGB();
			// A "Sound" value of 0 means sound is on; every button here plays the click only in
			// that case.
			if(PlayerPrefs.GetInt("Sound", 0) == 0) {
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			
			controller.menuBacker.SetActive(false);
			gameObject.GetComponent<UIPanel>().alpha = 0f;
			
			GameObject g = (GameObject)Instantiate(Resources.Load("Prefabs/FacebookSignInPanel"));
			g.transform.parent = UICamera.currentCamera.transform;
			g.transform.localScale = Vector3.one;

			g.transform.localPosition = new Vector3(0f, 20f, 600f);

			Invoke("MenuFix", 0.5f);
		}
	}
	
	public void NoFriendsPressed() {
		if(!menuMoving) {
			menuMoving = true;
			controller.FadeRGB();
			if(PlayerPrefs.GetInt("Sound", 0) == 0) {
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			// The invite dialog opens only when signed in. The button is still locked for 0.5 s
			// either way.
			if(FB.IsLoggedIn) {
	           FB.AppRequest(
	               message: "Come play the level challenge in Fast Finger™!",
	               to: null, // Optional (or comma-delimited string)
	               filters: null, // Optional
	               excludeIds: null, // Optional
	               maxRecipients: null, // Optional
	               data: "invite", // Optional
	               title: "Fast Finger™", // Optional
	               callback: appRequestCallback
	           );
			}
			Invoke("MenuFix", 0.5f);
		}
	}

	/// <summary>
	/// A result whose text contains "cancelled" counts as dismissed. Any other result without an
	/// error logs an analytics event, if the tracker exists, and sets the "InvitedFriend"
	/// preference.
	/// </summary>
	void appRequestCallback(FBResult result) {
	    if (result.Error != null) {
	        Debug.Log("Invite Error: " + result.Text);
	    } else if (!result.Text.Contains("cancelled")) {
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("FriendInvitedChallenge", "Facebook", "NoFriendsLB");
			}
			PlayerPrefs.SetInt("InvitedFriend", 1);
		}
	}
	
	/// <summary>
	/// Cycles You → Top → Friends → You; RightButtonPressed goes the other way. filterLabel names
	/// the new board, and the side labels name its neighbors. StartCoroutine runs the board method
	/// up to its first yield, which sets doneLoadingLB false at once, so a second press in the same
	/// frame is ignored.
	/// </summary>
	public void LeftButtonPressed() {
		if (doneLoadingLB) {
			controller.FadeRGB();
			noFriends.SetActive(false);
			warning.gameObject.SetActive(false);
			if(PlayerPrefs.GetInt("Sound", 0) == 0) {
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			foreach(Transform child in lbGrid.transform) {
				Destroy(child.gameObject);
			}
			
			switch(currentBoard) {
				case ("You"):
					filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
					rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
  					leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
					currentBoard = "Top";
    				StartCoroutine(ViewTopLeaderboard());
					break;
				case ("Friends"):
					filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
  					rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
  					leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
					currentBoard = "You";
    				StartCoroutine(ViewAroundLeaderboard());
					break;
				case ("Top"):
					filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
  					rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
  					leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
					currentBoard = "Friends";
    				StartCoroutine(ViewFriendLeaderboard());
					break;
			}
		}
	}
	
	public void RightButtonPressed() {
		if (doneLoadingLB) {
			controller.FadeRGB();
			noFriends.SetActive(false);
			warning.gameObject.SetActive(false);
			if(PlayerPrefs.GetInt("Sound", 0) == 0) {
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			foreach(Transform child in lbGrid.transform) {
				Destroy(child.gameObject);
			}
			
			switch(currentBoard) {
				case ("You"):
					filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
  					rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
  					leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
					currentBoard = "Friends";
    				StartCoroutine(ViewFriendLeaderboard());
					break;
				case ("Friends"):
					filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
  					rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
  					leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
					currentBoard = "Top";
    				StartCoroutine(ViewTopLeaderboard());
					break;
				case ("Top"):
					filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
  					rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
  					leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
					currentBoard = "You";
    				StartCoroutine(ViewAroundLeaderboard());
					break;
			}
		}
	}
	
	/// <summary>
	/// Destroying the panel also stops any coroutines still loading rows or the winner.
	/// </summary>
	public void BackPressed() {
		if(!menuMoving) {
			menuMoving = true;
			controller.BackPressed();
			Destroy(gameObject);	
		}
	}
	
	public void PlayPressed() {
		if(!menuMoving) {
			menuMoving = true;
			// The time is checked again here: if the challenge time has run out, the lock is
			// released, the play button is hidden and nothing loads.
			if (NetworkManager.ChallengeTimeLeft.Hours <= 0 && NetworkManager.ChallengeTimeLeft.Minutes <= 0 && NetworkManager.ChallengeTimeLeft.Seconds <= 0) {
				menuMoving = false;
				playButton.SetActive(false);
				return;
			}
			controller.FadeRGB();
			if(PlayerPrefs.GetInt("Sound", 0) == 0) {
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}

			// The chapter music ("ch" plus the chapter number) fades in only when music is on and
			// the native plugin reports that no other music is playing.
			if (controller.musicPlayer != null && PlayerPrefs.GetInt("Music", 0) == 0 && !OBJCPlugin.IsMusicPlaying()) {
				controller.musicPlayer.FadeNewMusic("ch" + GetLevelMedal.GetChapterForLevel(NetworkManager.ChallengeLevel));
			}
			// Challenge levels above 1000 pass true to FadeToChallengeColor; all others pass
			// false.
			if (NetworkManager.ChallengeLevel > 1000) {
				StartCoroutine(controller.FadeToChallengeColor(GetLevelMedal.GetChapterForLevel(NetworkManager.ChallengeLevel), true));
			} else {
				StartCoroutine(controller.FadeToChallengeColor(GetLevelMedal.GetChapterForLevel(NetworkManager.ChallengeLevel), false));
			}	
			controller.menuBacker.SetActive(false);
			gameObject.GetComponent<UIPanel>().alpha = 0f;
			
			controller.loadingLabel.SetActive(true);
			// For Japanese, Korean and both Chinese settings the loading label stays hidden; for
			// other languages it fades in.
			if(LocalizationController.Instance().SelectedLanguage == "ja" || LocalizationController.Instance().SelectedLanguage == "ko"
				|| LocalizationController.Instance().SelectedLanguage == "zh-T" || LocalizationController.Instance().SelectedLanguage == "zh-S") {
				controller.loadingLabel.SetActive(false);
			} else {
				controller.loadingLabel.SetActive(true);
				TweenAlpha.Begin(controller.loadingLabel, 0.2f, 1f);
			}
			// These static fields tell the "Game" scene to run the challenge level and return to
			// the menu summary. They must be set before LoadLevel runs 0.5 s later.
			SummaryController.fromMenu = true;
			LevelLoader.LevelName = NetworkManager.ChallengeLevel;
			SummaryController.isChallenge = true;

			Invoke("LoadLevel", 0.5f);
		}
	}

	private void LoadLevel() {
		Application.LoadLevel("Game");
	}	

	/// <summary>
	/// Flips the "ChallengePicOn" preference and the toggle's look. When signed in, it also saves
	/// the server's challengePicture field, which GetPreviousWinner and ViewLB read to decide
	/// whether to show a player's picture.
	/// </summary>
	public void PicButtonPressed() {
		if(!menuMoving) {
			menuMoving = true;
			controller.FadeRGB();
			if(PlayerPrefs.GetInt("ChallengePicOn", 0) == 1) {
				profilePicOn = false;
				profileOnBGSprite.color = new Color(234f/255f, 32f/255f, 43f/255f);
				profileOnSprite.spriteName = "crossicon";
				PlayerPrefs.SetInt("ChallengePicOn", 0);
				if(FB.IsLoggedIn) {
					StartCoroutine(NetworkManager.Instance.SaveUserInfo("challengePicture", "false"));
				}
			} else {
				profilePicOn = true;
				profileOnBGSprite.color = new Color(0f, 152f/255f, 80f/255f);
				profileOnSprite.spriteName = "checkicon";
				PlayerPrefs.SetInt("ChallengePicOn",1);
				if(FB.IsLoggedIn) {
					StartCoroutine(NetworkManager.Instance.SaveUserInfo("challengePicture", "true"));
				}
			}
			Invoke("MenuFix", 0.5f);
		}
	}
	
	
	/// <summary>
	/// The only place that clears menuMoving. It is always scheduled 0.5 s after Start or after a
	/// guarded button press.
	/// </summary>
	private void MenuFix() {
		menuMoving = false;
	}
}
