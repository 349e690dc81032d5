using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

using SimpleJSON;

public class LeaderboardController : MonoBehaviour {

	private MenuController controller;
	private SummaryController scontroller;

	public UILabel titleLabel;
	public UILabel filterLabel;
	public UISprite socialSprite;

	public GameObject lbSelectPanel;
	public UIGrid lbGrid;
	public UIScrollView lbView;
	public GameObject lbPrefab;
	public GameObject fbInvitePrefab;

	private int options;
	private bool chapterBoard = false;
	private bool gameBoard = false;
	private string currentBoard = "You";
	private int currentPage = 1;
	public UILabel warningLabel;

	public GameObject loading;
	private bool pageChanged = false;
	public bool deleteSelf = false;
	private bool doneLoadingLB = false;
	public GameObject[] bottomButtons;
	public GameObject noFriends;

	public UILabel rightLabel;
	public UILabel leftLabel;

	private bool isDark = false;

	private bool singleLevelBoard = true;

	public void Init (int option, bool chapterOverall, bool gameOverall, bool dark = false) {
		controller = (MenuController)FindObjectOfType(typeof(MenuController));
		scontroller = (SummaryController)FindObjectOfType(typeof(SummaryController));

		isDark = dark;
		noFriends.SetActive(false);
		options = option;

		if(SystemInfo.deviceModel.Contains("Amazon")) { // is Kindle
			socialSprite.spriteName = "gamecircleicon";
		}
		else { // is not Kindle
			socialSprite.spriteName = "gplayicon";
		}

		currentPage = 1;

		filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
		rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
		leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");

		currentBoard = "You";
		doneLoadingLB = false;

		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || (PlayerPrefs.GetInt("RemoveAds", 0) == 1) || !NetworkManager.ShowAds) {
			foreach(GameObject g in bottomButtons) {
				g.transform.localPosition = new Vector3(g.transform.localPosition.x, 80, g.transform.localPosition.z);
			}
		}
		else { // adds are on
			foreach(GameObject g in bottomButtons) {
				g.transform.localPosition = new Vector3(g.transform.localPosition.x, 150, g.transform.localPosition.z);
			}
		}

		if(!SummaryController.isChallenge) { // not a challenge
			if(chapterOverall) { // chapter completion time
				gameBoard = false;
				chapterBoard = true;
				singleLevelBoard = false;
				titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter");
				titleLabel.text = titleLabel.text.Replace("<CHAPTER_NUMBER>", option.ToString());
				
				if(dark) { // is dark
					titleLabel.text = titleLabel.text + "-X";
					StartCoroutine(ViewAroundLeaderboard(true, false, options, true));
					Kochava.FireEvent("LeaderboardViewed", "Chapter " + options + "-X");
				}
				else { // is not dark
					StartCoroutine(ViewAroundLeaderboard(true, false, options));
					Kochava.FireEvent("LeaderboardViewed", "Chapter " + options);
				}

				if(GoogleAnalytics.instance != null) {
					if(dark) {
						GoogleAnalytics.LogEvent("ChapterViewed", "Leaderboards", "Chapter" + options + "X");
						FlurryAgent.Instance.logEvent("Leaderboards | ChapterViewed");
					}
					else {
						GoogleAnalytics.LogEvent("ChapterViewed", "Leaderboards", "Chapter" + options);
						FlurryAgent.Instance.logEvent("Leaderboards | ChapterViewed");
					}
				}
			}
			else if(gameOverall) { // game completion time
				gameBoard = true;
				chapterBoard = false;
				singleLevelBoard = false;
				titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");

				if(dark) { // is dark
					titleLabel.text = titleLabel.text + "-X";
					StartCoroutine(ViewAroundLeaderboard(false, true, options, true));
					Kochava.FireEvent("LeaderboardViewed", "DarkOverall");
				}
				else { // is not dark
					StartCoroutine(ViewAroundLeaderboard(false, true, options));
					Kochava.FireEvent("LeaderboardViewed", "Overall");
				}

				if(GoogleAnalytics.instance != null) {
					if(dark) {
						GoogleAnalytics.LogEvent("OverallViewed", "Leaderboards", "DarkOverall");
						FlurryAgent.Instance.logEvent("Leaderboards | OverallViewed");
					}
					else {
						GoogleAnalytics.LogEvent("OverallViewed", "Leaderboards", "Overall");
						FlurryAgent.Instance.logEvent("Leaderboards | OverallViewed");
					}
				}
			}
			else { // level time
				gameBoard = false;
				chapterBoard = false;
				singleLevelBoard = true;
				titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");

				if(dark) { // is dark
					StartCoroutine(ViewAroundLeaderboard(false, false, options, true));
					titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", (option - 1000).ToString() + "-X");
				}
				else { // is not dark
					titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", option.ToString());
					StartCoroutine(ViewAroundLeaderboard(false, false, options));
				}

				if(GoogleAnalytics.instance != null) {
					GoogleAnalytics.LogEvent("LevelViewed", "Leaderboards", "Level" + options);
				}

				FlurryAgent.Instance.logEvent("Leaderboards | LevelViewed");
				Kochava.FireEvent("LeaderboardViewed", "Level " + options);
			}
		}
		else {
			bottomButtons[0].SetActive(false);
			titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Challenge_Title");
			titleLabel.transform.localPosition = new Vector3(titleLabel.transform.localPosition.x, titleLabel.transform.localPosition.y - 10, titleLabel.transform.localPosition.z);
			StartCoroutine(ViewAroundChallengeLeaderboard());
		}

		Invoke("DelayFade", 0.2f);
	}

	void DelayFade() {
		TweenAlpha.Begin(gameObject, 0.3f, 1);
	}

	public IEnumerator ViewAroundChallengeLeaderboard() {
		doneLoadingLB = false;
		loading.SetActive(true);
		lbView.GetComponent<UIPanel>().alpha = 0;
		lbGrid.sorted = false;
		noFriends.SetActive(false);

		string authString = "USERNAME:PASSWORD";
		var authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		
		var base64 = System.Convert.ToBase64String(authBytes);
		
		Dictionary<string,string> header = new Dictionary<string,string>();
		header["Authorization"] = "Basic " + base64;
		
		var form  = new WWWForm();
		form.AddField("type", "leaderboard");
		form.AddField("token", Constants.serverToken);
		if(!GetLevelMedal.IsChallengePlayed(NetworkManager.ChallengeLBName)) { // challenge not played yet
			loading.SetActive(false);
			pageChanged = false;
			doneLoadingLB = true;
			warningLabel.gameObject.SetActive(true);
			lbView.GetComponent<UIPanel>().alpha = 1;
			warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningLevel");
		}
		else {
			warningLabel.gameObject.SetActive(false);
			form.AddField("query", "selectaround " + NetworkManager.ChallengeLBName + " fields score where user=FB"+FB.UserId);
		}

		WWW jsonLB = new WWW(Constants.serverURL,form.data, header);
		yield return jsonLB;
		
		if (jsonLB.error != null) {
			print(jsonLB.error);
			loading.SetActive(false);
			doneLoadingLB = true;
		}
		else {
			StartCoroutine(ViewChallengeLB(jsonLB.text));
		}

		jsonLB.Dispose();
		yield break;
	}

	public IEnumerator ViewAroundLeaderboard(bool chapter, bool overall, int value, bool dark = false) {
		doneLoadingLB = false;
		loading.SetActive(true);
		lbView.GetComponent<UIPanel>().alpha = 0;
		lbGrid.sorted = false;
		noFriends.SetActive(false);

		string authString = "USERNAME:PASSWORD";
		var authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		
		var base64 = System.Convert.ToBase64String(authBytes);
		
		Dictionary<string,string> header = new Dictionary<string,string>();
		header["Authorization"] = "Basic " + base64;
		
		var form  = new WWWForm();
		form.AddField("type", "leaderboard");
		form.AddField("token", Constants.serverToken);
		if(chapter) { // chapter completion time
			if(!dark) { // not dark mode
				if(!GetLevelMedal.IsChapterFinished(value)) { // chapter not finished yet
					loading.SetActive(false);
					pageChanged = false;
					doneLoadingLB = true;
					warningLabel.gameObject.SetActive(true);
					lbView.GetComponent<UIPanel>().alpha = 1;
					warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningCH");
				}
				else {
					warningLabel.gameObject.SetActive(false);
					form.AddField("query", "selectaround chapter"+value+" fields score where user=FB"+FB.UserId);
				}
			}
			else { // is dark mode
				if(!GetLevelMedal.IsDarkChapterFinished(value)) { // chapter not finished yet
					loading.SetActive(false);
					pageChanged = false;
					doneLoadingLB = true;
					warningLabel.gameObject.SetActive(true);
					lbView.GetComponent<UIPanel>().alpha = 1;
					warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningCH");
				}
				else {
					warningLabel.gameObject.SetActive(false);
					form.AddField("query", "selectaround darkchapter"+value+" fields score where user=FB"+FB.UserId);
				}
			}
		}
		else if(overall) { // game completion time
			if(!dark) { // not dark mode
				if(!GetLevelMedal.IsGameComplete()) { // game not finished yet
					loading.SetActive(false);
					pageChanged = false;
					doneLoadingLB = true;
					warningLabel.gameObject.SetActive(true);
					lbView.GetComponent<UIPanel>().alpha = 1;
					warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningAll");
				}
				else {
					warningLabel.gameObject.SetActive(false);
					form.AddField("query", "selectaround overall fields score where user=FB"+FB.UserId);
				}
			}
			else { // is dark mode
				if(!GetLevelMedal.IsGameDarkComplete()) { // game not finished yet
					loading.SetActive(false);
					pageChanged = false;
					doneLoadingLB = true;
					warningLabel.gameObject.SetActive(true);
					lbView.GetComponent<UIPanel>().alpha = 1;
					warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningAll");
				}
				else {
					warningLabel.gameObject.SetActive(false);
					form.AddField("query", "selectaround darkoverall fields score where user=FB"+FB.UserId);
				}
			}
		}
		else { // level time
			if(GetLevelMedal.GetMedalOnLevel(value) > 0) { // level is completed
				warningLabel.gameObject.SetActive(false);
				form.AddField("query", "selectaround level"+value+" fields score where user=FB"+FB.UserId);
			}
			else { // not completed, no time to show
				loading.SetActive(false);
				pageChanged = false;
				doneLoadingLB = true;
				warningLabel.gameObject.SetActive(true);
				lbView.GetComponent<UIPanel>().alpha = 1;
				warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningLevel");
			}
		}

		WWW jsonLB = new WWW(Constants.serverURL,form.data, header);
		yield return jsonLB;
		
		if (jsonLB.error != null) {
			print(jsonLB.error);
			loading.SetActive(false);
			doneLoadingLB = true;
		}
		else {
			StartCoroutine(ViewLB(jsonLB.text));
		}

		jsonLB.Dispose();
		yield break;
	}
	
	public IEnumerator ViewFriendChallengeLeaderboard() {
		doneLoadingLB = false;
		lbView.GetComponent<UIPanel>().alpha = 0;
		loading.SetActive(true);
		lbGrid.sorted = true;
		
		string authString = "USERNAME:PASSWORD";
		var authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		
		var base64 = System.Convert.ToBase64String(authBytes);
		
		Dictionary<string,string> header = new Dictionary<string,string>();
		header["Authorization"] = "Basic " + base64;

		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}
		
		lbView.ResetPosition();
		
		for(int i = 0; i < MenuController.friends.Count; i++) {
			Dictionary<string, string> s = Util.GetFriend(MenuController.friends, i);
			
			if(s["installed"].Contains("true")) {
				var form = new WWWForm();
				form.AddField("type", "getuserdata");
				form.AddField("username", "FB" + s["id"]);
				form.AddField("token", Constants.serverToken);
				
				WWW jsonLB = new WWW(Constants.serverURL, form.data, header);
				yield return jsonLB;
				
				if (jsonLB.error != null) {
					print(jsonLB.error);
				}
				else {
					string response = jsonLB.text;
					JSONClass json = JSON.Parse(response).AsObject;
					JSONNode user = null;
					
					try {
						user = json["data"];
					}
					catch {
						Debug.LogError("No user data in response");
					}
					
					if(user[0] != null) {
						float score = 0;
						string first_name = s["first_name"];
						string vipString = string.Empty;
						if(user[0]["vip"] != null) vipString = (string)user[0]["vip"];
						bool hasVIP = false;

						if((vipString != null) && (vipString.Length > 0) && (vipString.Contains("true"))) {
							hasVIP = true;
						}

						int rank = i;
						
						if(user[0][NetworkManager.ChallengeLBName + "time"] != null) {
							string test = user[0][NetworkManager.ChallengeLBName + "time"].Value;
							
							if(test != null && test.Length > 0) {
								score = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
							}

							GameObject row = Instantiate(lbPrefab) as GameObject;
							row.transform.parent = lbGrid.transform;
							row.transform.localScale = Vector3.one;
							row.name = score.ToString("0000.00");
							row.GetComponent<LBPersonObject>().Init(0, first_name, s["id"], score, true, false, string.Empty, hasVIP);
						}
					}
				}
				
				lbView.ResetPosition();
				lbGrid.Reposition();
				jsonLB.Dispose();
			}
			
		}
		
		bool selfVIP = false;
		bool selfShowPic = false;
		float value = 0f;

		if(PlayerPrefs.GetInt("VIP",0) == 1) {
			selfVIP = true;
		}
		
		if(PlayerPrefs.GetInt("ChallengePicOn",0) == 1) {
			selfShowPic = true;
		}

		if(GetLevelMedal.IsChallengePlayed(NetworkManager.ChallengeLBName)) {
			int seconds = PlayerPrefs.GetInt (NetworkManager.ChallengeLBName + "BestSeconds");
			int mseconds = PlayerPrefs.GetInt (NetworkManager.ChallengeLBName + "BestMSeconds");
			value = seconds + (mseconds*0.01f);

			GameObject me = Instantiate(lbPrefab) as GameObject;
			me.transform.parent = lbGrid.transform;
			me.name = value.ToString("0000.00");
			me.transform.localScale = Vector3.one;
			me.GetComponent<LBPersonObject>().Init(0, MenuController.profile["first_name"].ToString(), FB.UserId, value, selfShowPic, false, string.Empty, selfVIP);
		}
		
		yield return new WaitForSeconds(0.1f);
		lbView.ResetPosition();
		lbGrid.Reposition();
		
		if(lbGrid.transform.childCount > 0) {
			GameObject inv = Instantiate(fbInvitePrefab) as GameObject;
			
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
		
		if(lbGrid.transform.childCount <= 0) { // no friends, they aren't on the LB
			noFriends.SetActive(true);
		}
		else {
			noFriends.SetActive(false);
		}

		lbView.GetComponent<UIPanel>().alpha = 1;
	}

	public IEnumerator ViewFriendLeaderboard(bool chapter, bool overall, int value, bool dark = false) {
		doneLoadingLB = false;
		lbView.GetComponent<UIPanel>().alpha = 0;
		loading.SetActive(true);
		lbGrid.sorted = true;

		string authString = "USERNAME:PASSWORD";
		var authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		
		var base64 = System.Convert.ToBase64String(authBytes);
		
		Dictionary<string,string> header = new Dictionary<string,string>();
		header["Authorization"] = "Basic " + base64;
		
		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}

		lbView.ResetPosition();

		for(int i = 0; i < MenuController.friends.Count; i++) {
			Dictionary<string, string> s = Util.GetFriend(MenuController.friends, i);

			if(s["installed"].Contains("true")) {
				var form = new WWWForm();
				form.AddField("type", "getuserdata");
				form.AddField("username", "FB" + s["id"]);
				form.AddField("token", Constants.serverToken);

				WWW jsonLB = new WWW(Constants.serverURL, form.data, header);
				yield return jsonLB;

				if (jsonLB.error != null) {
					print(jsonLB.error);
				}
				else {
					string response = jsonLB.text;
					JSONClass json = JSON.Parse(response).AsObject;
					JSONNode user = null;

					try {
						user = json["data"];
					}
					catch {
						Debug.LogError("No user data in response");
					}

					if(user[0] != null) {
						float score = 0;
						string first_name = s["first_name"];
						string vipString = string.Empty;
						if(user[0]["vip"] != null) vipString = (string)user[0]["vip"];
						bool hasVIP = false;
						if((vipString != null) && (vipString.Length > 0) && (vipString.Contains("true"))) {
							hasVIP = true;
						}
						int rank = i;

						if(chapter) { // chapter completion time
							if(dark) { // is dark mode
								if(user[0]["darkchapter"+options+"time"] != null) {
									string test = user[0]["darkchapter"+options+"time"].Value;

									if(test != null && test.Length > 0) {
										score = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
									}

									GameObject row = Instantiate(lbPrefab) as GameObject;
									row.transform.parent = lbGrid.transform;
									row.transform.localScale = Vector3.one;
									row.name = score.ToString("0000.00");
									row.GetComponent<LBPersonObject>().Init(0, first_name, s["id"], score, true, false, string.Empty, hasVIP);
								}
							}
							else { // not dark mode
								if(user[0]["chapter"+options+"time"] != null) {
									string test = user[0]["chapter"+options+"time"].Value;

									if(test != null && test.Length > 0) {
										score = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
									}
									
									GameObject row = Instantiate(lbPrefab) as GameObject;
									row.transform.parent = lbGrid.transform;
									row.transform.localScale = Vector3.one;
									row.name = score.ToString("0000.00");
									row.GetComponent<LBPersonObject>().Init(0, first_name, s["id"], score, true, false, string.Empty, hasVIP);
								}
							}
						}
						else if(overall) { // game completion time
							if(dark) { // is dark mode
								if(user[0]["overallDarkTime"] != null) {
									string test = user[0]["overallDarkTime"].Value;
									
									if(test != null && test.Length > 0) {
										score = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
									}

									GameObject row = Instantiate(lbPrefab) as GameObject;
									row.transform.parent = lbGrid.transform;
									row.transform.localScale = Vector3.one;
									row.name = score.ToString("0000.00");
									row.GetComponent<LBPersonObject>().Init(0, first_name, s["id"], score, true, false, string.Empty, hasVIP);
								}
							}
							else { // not dark mode
								if(user[0]["overallTime"] != null) {
									string test = user[0]["overallTime"].Value;
									
									if(test != null && test.Length > 0) {
										score = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
									}
									
									GameObject row = Instantiate(lbPrefab) as GameObject;
									row.transform.parent = lbGrid.transform;
									row.transform.localScale = Vector3.one;
									row.name = score.ToString("0000.00");
									row.GetComponent<LBPersonObject>().Init(0, first_name, s["id"], score, true, false, string.Empty, hasVIP);
								}
							}
						}
						else { // level specific time
							if(user[0]["level"+options+"time"] != null) {
								string test = user[0]["level"+options+"time"].Value;

								if(test != null && test.Length > 0) {
									score = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
								}

								string replay = string.Empty;
								if(user[0]["level" + options + "replay"] != null) {
									replay = user[0]["level" + options + "replay"].Value;
								}
								
								GameObject row = Instantiate(lbPrefab) as GameObject;
								row.transform.parent = lbGrid.transform;
								row.transform.localScale = Vector3.one;
								row.name = score.ToString("0000.00");
								row.GetComponent<LBPersonObject>().Init(0, first_name, s["id"], score, true, true, replay, hasVIP);
							}
						}
					}
				}

				lbView.ResetPosition();
				lbGrid.Reposition();
				jsonLB.Dispose();
			}
				
		}

		bool selfVIP = false;
		float myTime = 0f;
		int replayValue = 0;

		if(!chapter && !overall) {
			replayValue = PlayerPrefs.GetInt("Level" + options + "Replay");
		}

		if(PlayerPrefs.GetInt("VIP",0) == 1) {
			selfVIP = true;
		}

		if(chapter) { // chapter completion time
			if(dark) { // dark mode
				if(GetLevelMedal.IsDarkChapterFinished(options)) {
					myTime = GetLevelMedal.GetDarkChapterTotalTime(options);

					GameObject me = Instantiate(lbPrefab) as GameObject;
					me.transform.parent = lbGrid.transform;
					me.name = myTime.ToString("0000.00");
					me.transform.localScale = Vector3.one;
					me.GetComponent<LBPersonObject>().Init(0, MenuController.profile["first_name"].ToString(), FB.UserId, myTime, true, false, string.Empty, selfVIP);
				}
			}
			else { // not dark mode
				if(GetLevelMedal.IsChapterFinished(options)) {
					myTime = GetLevelMedal.GetChapterTotalTime(options);
					
					GameObject me = Instantiate(lbPrefab) as GameObject;
					me.transform.parent = lbGrid.transform;
					me.name = myTime.ToString("0000.00");
					me.transform.localScale = Vector3.one;
					me.GetComponent<LBPersonObject>().Init(0, MenuController.profile["first_name"].ToString(), FB.UserId, myTime, true, false, string.Empty, selfVIP);
				}
			}
		}
		else if(overall) { // game completion time
			if(dark) { // dark mode
				if(GetLevelMedal.IsGameDarkComplete()) {
					myTime = GetLevelMedal.GetTotalDarkGameTime();
					
					GameObject me = Instantiate(lbPrefab) as GameObject;
					me.transform.parent = lbGrid.transform;
					me.name = myTime.ToString("0000.00");
					me.transform.localScale = Vector3.one;
					me.GetComponent<LBPersonObject>().Init(0, MenuController.profile["first_name"].ToString(), FB.UserId, myTime, true, false, string.Empty, selfVIP);
				}
			}
			else { // not dark mode
				if(GetLevelMedal.IsGameComplete()) {
					myTime = GetLevelMedal.GetTotalGameTime();
					
					GameObject me = Instantiate(lbPrefab) as GameObject;
					me.transform.parent = lbGrid.transform;
					me.name = myTime.ToString("0000.00");
					me.transform.localScale = Vector3.one;
					me.GetComponent<LBPersonObject>().Init(0, MenuController.profile["first_name"].ToString(), FB.UserId, myTime, true, false, string.Empty, selfVIP);
				}
			}
		}
		else { // level specific time
			if(GetLevelMedal.GetMedalOnLevel(options) > 0) {
				int seconds = PlayerPrefs.GetInt ("Level" + options + "BestSeconds");
				int mseconds = PlayerPrefs.GetInt ("Level" + options + "BestMSeconds");
				myTime = seconds + (mseconds*0.01f);

				GameObject me = Instantiate(lbPrefab) as GameObject;
				me.transform.parent = lbGrid.transform;
				me.name = myTime.ToString("0000.00");
				me.transform.localScale = Vector3.one;
				me.GetComponent<LBPersonObject>().Init(0, MenuController.profile["first_name"].ToString(), FB.UserId, myTime, true, true, replayValue.ToString(), selfVIP);
			}
		}

		yield return new WaitForSeconds(0.1f);
		lbView.ResetPosition();
		lbGrid.Reposition();

		if(lbGrid.transform.childCount > 0) {
			GameObject inv = Instantiate(fbInvitePrefab) as GameObject;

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

		if(lbGrid.transform.childCount <= 0) { // no friends, they aren't on the LB
			noFriends.SetActive(true);
		}

		lbView.GetComponent<UIPanel>().alpha = 1;
	}

	public IEnumerator ViewTopChallengeLeaderboard () {
		doneLoadingLB = false;
		loading.SetActive(true);
		lbView.GetComponent<UIPanel>().alpha = 0;
		lbGrid.sorted = false;
		noFriends.SetActive(false);

		string authString = "USERNAME:PASSWORD";
		var authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		
		var base64 = System.Convert.ToBase64String(authBytes);
		
		Dictionary<string,string> header = new Dictionary<string,string>();
		header["Authorization"] = "Basic " + base64;

		var form  = new WWWForm();
		
		form.AddField("type", "leaderboard");
		form.AddField("token", Constants.serverToken);

		int limit = 100;
		if(MenuController.lowMemory) limit = 50;

		form.AddField("query", "select " + NetworkManager.ChallengeLBName + " fields user, score where limit " + limit + " sort score");
		
		WWW jsonLB = new WWW(Constants.serverURL,form.data, header);
		yield return jsonLB;
		
		if (jsonLB.error != null) {
			print(jsonLB.error);
			loading.SetActive(false);
			doneLoadingLB = true;
		}
		else {
			StartCoroutine(ViewChallengeLB(jsonLB.text));
		}

		jsonLB.Dispose();
		yield break;
	}

	public IEnumerator ViewTopLeaderboard(bool chapter, bool overall, int value, bool dark = false) {
		doneLoadingLB = false;
		loading.SetActive(true);
		lbView.GetComponent<UIPanel>().alpha = 0;
		lbGrid.sorted = false;
		noFriends.SetActive(false);

		string authString = "USERNAME:PASSWORD";
		var authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		
		var base64 = System.Convert.ToBase64String(authBytes);
		
		Dictionary<string,string> header = new Dictionary<string,string>();
		header["Authorization"] = "Basic " + base64;
		
		var form  = new WWWForm();

		form.AddField("type", "leaderboard");
		form.AddField("token", Constants.serverToken);

		int limit = 100;
		if(MenuController.lowMemory) limit = 50;

		if(!dark) { // not dark mode
			if(chapter) {// chapter completion time
				form.AddField("query", "select chapter"+value+" fields user, score where limit " + limit + " sort score");
			}
			else if(overall) { // game completion time
				form.AddField("query", "select overall fields user, score where limit " + limit + " sort score");
			}
			else { // level specific time
				form.AddField("query", "select level"+value+" fields user, score where limit " + limit + " sort score");
			}
		}
		else { // is dark mode
			if(chapter) {// chapter completion time
				form.AddField("query", "select darkchapter"+value+" fields user, score where limit " + limit + " sort score");
			}
			else if(overall) { // game completion time
				form.AddField("query", "select darkoverall fields user, score where limit " + limit + " sort score");
			}
			else { // level specific time
				form.AddField("query", "select level"+value+" fields user, score where limit " + limit + " sort score");
			}
		}
		
		WWW jsonLB = new WWW(Constants.serverURL,form.data, header);
		yield return jsonLB;
		
		if (jsonLB.error != null) {
			print(jsonLB.error);
			loading.SetActive(false);
			doneLoadingLB = true;
		}
		else {
			StartCoroutine(ViewLB(jsonLB.text));
		}

		jsonLB.Dispose();
		yield break;
	}

	IEnumerator ViewChallengeLB(string result) {
		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}
		
		lbView.ResetPosition();
		
		int rankFrom = 0;
		
		string authString = "USERNAME:PASSWORD";
		var authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		
		var base64 = System.Convert.ToBase64String(authBytes);
		
		Dictionary<string,string> header = new Dictionary<string,string>();
		header["Authorization"] = "Basic " + base64;
		
		JSONNode user = null;
		string serverName = string.Empty;
		
		JSONNode json = JSON.Parse(result);
		for(int i = 0; i < json["leaderboard"].Count; i++) {
			var form = new WWWForm();
			form.AddField("type", "getuserdata");
			form.AddField("username", json["leaderboard"][i]["user"].Value);
			form.AddField("token", Constants.serverToken);
			
			WWW jsonLB = new WWW(Constants.serverURL, form.data, header);
			yield return jsonLB;
			
			if (jsonLB.error != null) {
				print(jsonLB.error);
				jsonLB.Dispose();
				continue;
			}
			else {
				string response = jsonLB.text;
				JSONClass json2 = JSON.Parse(response).AsObject;
				
				try {
					user = json2["data"];
				}
				catch {
					Debug.LogError("No user data in response");
				}
				
				jsonLB.Dispose();
			}
			
			if(user[0]["userMadeName"] != null) {
				serverName = user[0]["userMadeName"].Value;
			}
			else if(user[0]["randomName"] != null) {
				serverName = user[0]["randomName"].Value;
			}
			else {
				serverName = "Player-" + Mathf.RoundToInt(Random.Range(1f, 1000000f));
			}
			
			GameObject go = Instantiate(lbPrefab) as GameObject;
			
			go.transform.parent = lbGrid.transform;
			go.transform.localScale = Vector3.one;

			string username = serverName;
			string actualName = string.Empty;
			string fbID = json["leaderboard"][i]["user"].Value.Substring(2);

			float scoreValue = json["leaderboard"][i]["score"].AsFloat;
			
			int rank = json["leaderboard"][i]["rank"].AsInt;
			if(rank == rankFrom+2) rank--;
			rankFrom = rank;
			
			string vipString = string.Empty;
			if(user[0]["vip"] != null) vipString = (string)user[0]["vip"];
			bool hasVIP = false;
			
			if((vipString != null) && (vipString.Length > 0) && (vipString.Contains("true"))) {
				hasVIP = true;
			}

			string picString = string.Empty;
			if(user[0]["challengePicture"] != null) picString = (string)user[0]["challengePicture"];
			bool showPic = false;
			
			if((picString != null) && (picString.Length > 0) && (picString.Contains("true"))) {
				showPic = true;
			}

			
			if(rank <= 0) { 
				rank = i+1;
			}
			else {
				if((fbID == FB.UserId) && (rank <= 1000)) {
					if(PlayerPrefs.GetInt("Top1000LB",0) != 1) {
						PlayerPrefs.SetInt("Top1000LB", 1);

						if(GoogleAnalytics.instance != null) {
							GoogleAnalytics.LogEvent ("TrophyUnlocked", "Trophies", "Bragging_Rights");
						}

						NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "braggingrights", false);
					}

					if(Social.localUser.authenticated) {
#if UNITY_ANDROID
						PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_TOP_1000_ID", 100.0f, null);
#endif
					}
					else if(AGSClient.IsServiceReady()) {
#if UNITY_ANDROID
						AGSAchievementsClient.UpdateAchievementProgress("lbtop1000", 100, 0);
#endif
					}
				}
			}

			if(fbID == FB.UserId) {
				username = PlayerPrefs.GetString("Username");
			}

			go.GetComponent<LBPersonObject>().Init(rank, username, fbID, scoreValue, showPic, false, string.Empty, hasVIP);
			
			lbView.ResetPosition();
			lbGrid.Reposition();
		}
		
		if(currentBoard == "You") {
			if(!GetLevelMedal.IsChallengePlayed(NetworkManager.ChallengeLBName)) {
				warningLabel.gameObject.SetActive(true);
				warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningLevel");
			}
			else {
				warningLabel.gameObject.SetActive(false);
			}
		}
		
		loading.SetActive(false);
		lbView.GetComponent<UIPanel>().alpha = 1;
		
		pageChanged = false;
		doneLoadingLB = true;
	}

	IEnumerator ViewLB(string result) {
		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}
		
		lbView.ResetPosition();
		
		int rankFrom = 0;
		
		string authString = "USERNAME:PASSWORD";
		var authBytes = System.Text.Encoding.UTF8.GetBytes(authString);
		
		var base64 = System.Convert.ToBase64String(authBytes);
		
		Dictionary<string,string> header = new Dictionary<string,string>();
		header["Authorization"] = "Basic " + base64;
		
		JSONNode user = null;
		string serverName = string.Empty;
		
		JSONNode json = JSON.Parse(result);
		for(int i = 0; i < json["leaderboard"].Count; i++) {
			var form = new WWWForm();
			form.AddField("type", "getuserdata");
			form.AddField("username", json["leaderboard"][i]["user"].Value);
			form.AddField("token", Constants.serverToken);
			
			WWW jsonLB = new WWW(Constants.serverURL, form.data, header);
			yield return jsonLB;
			
			if (jsonLB.error != null) {
				print(jsonLB.error);
				jsonLB.Dispose();
				continue;
			}
			else {
				string response = jsonLB.text;
				JSONClass json2 = JSON.Parse(response).AsObject;

				try {
					user = json2["data"];
				}
				catch {
					Debug.LogError("No user data in response");
				}

				jsonLB.Dispose();
			}

			if(user[0]["userMadeName"] != null) {
				serverName = user[0]["userMadeName"].Value;
			}
			else if(user[0]["randomName"] != null) {
				serverName = user[0]["randomName"].Value;
			}
			else {
				serverName = "Player-" + Mathf.RoundToInt(Random.Range(1f, 1000000f));
			}

			GameObject go = Instantiate(lbPrefab) as GameObject;
			
			go.transform.parent = lbGrid.transform;
			go.transform.localScale = Vector3.one;

			if(singleLevelBoard) { // is single level, not chapter
				string username = serverName;
				string actualName = string.Empty;
				string fbID = json["leaderboard"][i]["user"].Value.Substring(2);

				string replay = string.Empty;
				if(user[0]["level" + options + "replay"] != null) {
					replay = user[0]["level" + options + "replay"].Value;
				}

				float scoreValue = json["leaderboard"][i]["score"].AsFloat;
			
				int rank = json["leaderboard"][i]["rank"].AsInt;
				if(rank == rankFrom+2) rank--;
				rankFrom = rank;
			
				string vipString = string.Empty;
				if(user[0]["vip"] != null) vipString = (string)user[0]["vip"];
				bool hasVIP = false;

				if((vipString != null) && (vipString.Length > 0) && (vipString.Contains("true"))) {
					hasVIP = true;
				}

				
				if(rank <= 0) { 
					rank = i+1;
				}
				else {
					if((fbID == FB.UserId) && (rank <= 1000)) {
						if(PlayerPrefs.GetInt("Top1000LB",0) != 1) {
							PlayerPrefs.SetInt("Top1000LB", 1);

							if(GoogleAnalytics.instance != null) {
								GoogleAnalytics.LogEvent ("TrophyUnlocked", "Trophies", "Bragging_Rights");
							}

							NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "braggingrights", false);
						}

						if(Social.localUser.authenticated) {
#if UNITY_ANDROID
							PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_TOP_1000_ID", 100.0f, null);
#endif
						}
						else if(AGSClient.IsServiceReady()) {
#if UNITY_ANDROID
							AGSAchievementsClient.UpdateAchievementProgress("lbtop1000", 100, 0);
#endif
						}
					}
				}

				if(fbID == FB.UserId) {
					username = PlayerPrefs.GetString("Username");
				}

				go.GetComponent<LBPersonObject>().Init(rank, username, fbID, scoreValue, false, true, replay, hasVIP);
			}
			else { // chapter or game completion time
				string username = serverName;
				string actualName = string.Empty;
				string fbID = json["leaderboard"][i]["user"].Value.Substring(2);

				float scoreValue = json["leaderboard"][i]["score"].AsFloat;
				
				int rank = json["leaderboard"][i]["rank"].AsInt;
				
				string vipString = string.Empty;
				if(user[0]["vip"] != null) vipString = (string)user[0]["vip"];
				bool hasVIP = false;
				
				if((vipString != null) && (vipString.Length > 0) && (vipString.Contains("true"))) {
					hasVIP = true;
				}
				
				if(rank <= 0) { 
					rank = i+1;
				}

				if(fbID == FB.UserId) {
					username = PlayerPrefs.GetString("Username");
				}

				go.GetComponent<LBPersonObject>().Init(rank, username, fbID, scoreValue, false, true, string.Empty, hasVIP);
			}
			
			lbView.ResetPosition();
			lbGrid.Reposition();
		}

		if(currentBoard == "You") {
			if(singleLevelBoard) {
				if(GetLevelMedal.GetMedalOnLevel(options) <= 0) {
					warningLabel.gameObject.SetActive(true);
					warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningLevel");
				}
				else {
					warningLabel.gameObject.SetActive(false);
				}
			}
			else if(chapterBoard) {
				if(!GetLevelMedal.IsChapterFinished(options)) {
					warningLabel.gameObject.SetActive(true);
					warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningCH");
				}
				else {
					warningLabel.gameObject.SetActive(false);
				}
			}
			else if(gameBoard) {
				if(!GetLevelMedal.IsGameComplete()) {
					warningLabel.gameObject.SetActive(true);
					warningLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_WarningAll");
				}
				else {
					warningLabel.gameObject.SetActive(false);
				}
			}
		}

		loading.SetActive(false);
		lbView.GetComponent<UIPanel>().alpha = 1;

		pageChanged = false;
		doneLoadingLB = true;
	}

	public void RightButtonPressed() {
		if(!doneLoadingLB) return;

		if(Application.loadedLevelName == "Menu") {
			controller.FadeRGB();
		}
		else {
			scontroller.FadeRGB();
		}

		noFriends.SetActive(false);
		warningLabel.gameObject.SetActive(false);

		if(PlayerPrefs.GetInt("Sound",0) == 0) {
			if(Application.loadedLevelName == "Menu") {
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			else {
				scontroller.buttonClick.pitch = 1.5f;
				scontroller.buttonClick.Play();
			}
		}
		
		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}
		
		currentPage = 1;

		switch(currentBoard) {
			case("You") : // change to "Friends"
				filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
				rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
				leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
				currentBoard = "Friends";
				
				if(!SummaryController.isChallenge) { // not a challenge
					if(chapterBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter");
						titleLabel.text = titleLabel.text.Replace("<CHAPTER_NUMBER>", options.ToString());
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewFriendLeaderboard(true, false, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewFriendLeaderboard(true, false, options));
						}
					}
					else if(gameBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewFriendLeaderboard(false, true, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewFriendLeaderboard(false, true, options));
						}
					}
					else {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", (options - 1000).ToString() + "-X");
							StartCoroutine(ViewFriendLeaderboard(false, false, options, true));
						}
						else {  // is not dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", options.ToString());
							StartCoroutine(ViewFriendLeaderboard(false, false, options));
						}
					}
				}
				else {
					titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Challenge_Title");
					StartCoroutine(ViewFriendChallengeLeaderboard());
				}
				
				break;
			case("Friends") : // change to "Top"
				filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
				rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
				leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
				currentBoard = "Top";
				
				if(!SummaryController.isChallenge) { // not a challenge
					if(chapterBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter");
						titleLabel.text = titleLabel.text.Replace("<CHAPTER_NUMBER>", options.ToString());
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewTopLeaderboard(true, false, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewTopLeaderboard(true, false, options));
						}
					}
					else if(gameBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewTopLeaderboard(false, true, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewTopLeaderboard(false, true, options));
						}
					}
					else {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", (options - 1000).ToString() + "-X");
							StartCoroutine(ViewTopLeaderboard(false, false, options, true));
						}
						else {  // is not dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", options.ToString());
							StartCoroutine(ViewTopLeaderboard(false, false, options));
						}
					}
				}
				else {
					titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Challenge_Title");
					StartCoroutine(ViewTopChallengeLeaderboard());
				}
				
				break;
			case("Top") : // change to "You"
				filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
				rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
				leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
				currentBoard = "You";
				
				if(!SummaryController.isChallenge) { // not a challenge
					if(chapterBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter");
						titleLabel.text = titleLabel.text.Replace("<CHAPTER_NUMBER>", options.ToString());
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X"; 
							StartCoroutine(ViewAroundLeaderboard(true, false, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewAroundLeaderboard(true, false, options));
						}
					}
					else if(gameBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewAroundLeaderboard(false, true, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewAroundLeaderboard(false, true, options));
						}
					}
					else {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", (options - 1000).ToString() + "-X");
							StartCoroutine(ViewAroundLeaderboard(false, false, options, true));
						}
						else {  // is not dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", options.ToString());
							StartCoroutine(ViewAroundLeaderboard(false, false, options));
						}
					}
				}
				else {
					titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Challenge_Title");
					StartCoroutine(ViewAroundChallengeLeaderboard());
				}
				
				break;
		}
	}

	public void LeftButtonPressed() {
		if(!doneLoadingLB) return;

		if(Application.loadedLevelName == "Menu") {
			controller.FadeRGB();
		}
		else {
			scontroller.FadeRGB();
		}

		noFriends.SetActive(false);
		warningLabel.gameObject.SetActive(false);

		if(PlayerPrefs.GetInt("Sound",0) == 0) {
			if(Application.loadedLevelName == "Menu") {
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			else {
				scontroller.buttonClick.pitch = 1.5f;
				scontroller.buttonClick.Play();
			}
		}
		
		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}
		
		currentPage = 1;
		
		switch(currentBoard) {
			case("You") : // change to "Top"
				filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
				rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
				leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
				currentBoard = "Top";

				if(!SummaryController.isChallenge) { // not a challenge
					if(chapterBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter");
						titleLabel.text = titleLabel.text.Replace("<CHAPTER_NUMBER>", options.ToString());
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewTopLeaderboard(true, false, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewTopLeaderboard(true, false, options));
						}
					}
					else if(gameBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewTopLeaderboard(false, true, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewTopLeaderboard(false, true, options));
						}
					}
					else {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", (options - 1000).ToString() + "-X");
							StartCoroutine(ViewTopLeaderboard(false, false, options, true));
						}
						else {  // is not dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", options.ToString());
							StartCoroutine(ViewTopLeaderboard(false, false, options));
						}
					}
				}
				else {
					titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Challenge_Title");
					StartCoroutine(ViewTopChallengeLeaderboard());
				}
				
				break;
			case("Friends") : // change to "You"
				filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
				rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
				leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
				currentBoard = "You";

				if(!SummaryController.isChallenge) { // not a challenge
					if(chapterBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter");
						titleLabel.text = titleLabel.text.Replace("<CHAPTER_NUMBER>", options.ToString());
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewAroundLeaderboard(true, false, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewAroundLeaderboard(true, false, options));
						}
					}
					else if(gameBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewAroundLeaderboard(false, true, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewAroundLeaderboard(false, true, options));
						}
					}
					else {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", (options - 1000).ToString() + "-X");
							StartCoroutine(ViewAroundLeaderboard(false, false, options, true));
						}
						else {  // is not dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", options.ToString());
							StartCoroutine(ViewAroundLeaderboard(false, false, options));
						}
					}
				}
				else {
					titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Challenge_Title");
					StartCoroutine(ViewAroundChallengeLeaderboard());
				}
				
				break;
			case("Top") : // change to "Friends"
				filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter2");
				rightLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter3");
				leftLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");
				currentBoard = "Friends";

				if(!SummaryController.isChallenge) { // not a challenge
					if(chapterBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter");
						titleLabel.text = titleLabel.text.Replace("<CHAPTER_NUMBER>", options.ToString());
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewFriendLeaderboard(true, false, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewFriendLeaderboard(true, false, options));
						}
					}
					else if(gameBoard) {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text + "-X";
							StartCoroutine(ViewFriendLeaderboard(false, true, options, true));
						}
						else {  // is not dark
							StartCoroutine(ViewFriendLeaderboard(false, true, options));
						}
					}
					else {
						titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
						
						if(isDark) { // is dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", (options - 1000).ToString() + "-X");
							StartCoroutine(ViewFriendLeaderboard(false, false, options, true));
						}
						else {  // is not dark
							titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", options.ToString());
							StartCoroutine(ViewFriendLeaderboard(false, false, options));
						}
					}
				}
				else {
					titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Challenge_Title");
					StartCoroutine(ViewFriendChallengeLeaderboard());
				}
				
				break;
		}
	}
	
	public void NextButtonPressed() {
		if(!pageChanged) {
			pageChanged = true;

			if(PlayerPrefs.GetInt("Sound",0) == 0) {
				if(controller != null) {
					controller.buttonClick.pitch = 1.5f;
					controller.buttonClick.Play();
				}
				else {
					scontroller.buttonClick.pitch = 1.5f;
					scontroller.buttonClick.Play();
				}
			}

			currentPage++;
		}
	}
	
	public void PreviousButtonPressed() {
		if(!pageChanged) {
			pageChanged = true;

			if(PlayerPrefs.GetInt("Sound",0) == 0) {
				if(controller != null) {
					controller.buttonClick.pitch = 1.2f;
					controller.buttonClick.Play();
				}
				else {
					scontroller.buttonClick.pitch = 1.2f;
					scontroller.buttonClick.Play();
				}
			}
			
			if(currentPage > 0) {
				currentPage--;
			}
		}
	}

	public void NoFriendsPressed() {
		if(FB.IsLoggedIn) {
			FB.AppRequest(
				"Come play Fast Finger™ and try to beat my times!",
				null, null, null,
				null, "invite", "Fast Finger™", appRequestCallback
				);
		}
	}

	void appRequestCallback(FBResult result) {
		if(result.Error != null) {
			Debug.Log("Invite Error: " + result.Text);
		}
		else if(!result.Text.Contains("cancelled")) {
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("FriendInvited", "Facebook", "NoFriendsLB");
			}
			
			PlayerPrefs.SetInt("InvitedFriend", 1);
		}
	}
	
	public void OtherLBPressed() {
		if(Application.loadedLevelName == "Menu") {
			controller.FadeRGB();
		}
		else {
			scontroller.FadeRGB();
		}

		if(PlayerPrefs.GetInt("Sound",0) == 0) {
			if(controller != null) {
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			else {
				scontroller.buttonClick.pitch = 1.5f;
				scontroller.buttonClick.Play();
			}
		}

		if(SystemInfo.deviceModel.Contains("Amazon")) { // is Kindle
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent ("OtherLBViewed", "Leaderboards", "GameCircle");
			}

			AGSLeaderboardsClient.ShowLeaderboardsOverlay();
		}
		else { // is not Kindle
			if(Social.localUser.authenticated) {
				if(GoogleAnalytics.instance != null) {
					GoogleAnalytics.LogEvent ("OtherLBViewed", "Leaderboards", "GooglePlay");
				}

#if UNITY_ANDROID
				if(chapterBoard) { // chapter completion time		
					switch(options) {
						case 1 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_1_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_1_ID");
							}
							break;
						case 2 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_2_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_2_ID");
							}
							break;
						case 3 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_3_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_3_ID");
							}
							break;
						case 4 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_4_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_4_ID");
							}
							break;
						case 5 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_5_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_5_ID");
							}
							break;
						case 6 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_6_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_6_ID");
							}
							break;
					}
				}
				else if(gameBoard) { // game completion time
					if(!isDark) { // not dark mode
						PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_OVERALL_ID");
					}
					else { // is dark mode
						PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_OVERALL_ID");
					}
				}
				else { // level specific time
					switch(GetLevelMedal.GetChapterForLevel(options)) {
						case 1 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_1_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_1_ID");
							}
							break;
						case 2 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_2_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_2_ID");
							}
							break;
						case 3 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_3_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_3_ID");
							}
							break;
						case 4 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_4_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_4_ID");
							}
							break;
						case 5 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_5_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_5_ID");
							}
							break;
						case 6 :
							if(!isDark) { // not dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_CHAPTER_6_ID");
							}
							else { // is dark mode
								PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_DARK_CHAPTER_6_ID");
							}
							break;
					}
				}
#endif
			}
			else {
#if UNITY_ANDROID
				Social.localUser.Authenticate((bool success) => {
					if(success) {
						Debug.Log ("Authentication successful");
						string userInfo = "Username: " + Social.localUser.userName + 
							"\nUser ID: " + Social.localUser.id;
						Debug.Log (userInfo);
						OtherLBPressed();
					}
					else {
						Debug.Log ("Authentication failed");
					}
				});
#endif
			}
		}
	}

	void Update() {
		if(Input.GetKeyDown (KeyCode.Escape)) {
			BackPressed();
		}
	}

	public void BackPressed() {
		if(deleteSelf) {
			if(Application.loadedLevelName == "Menu") {
				if(PlayerPrefs.GetInt("Sound",0) == 0) {
					controller.buttonClick.pitch = 1.2f;
					controller.buttonClick.Play();
				}
				
				controller.LBBackPressed();
			}
			else {
				if(PlayerPrefs.GetInt("Sound",0) == 0) {
					scontroller.buttonClick.pitch = 1.2f;
					scontroller.buttonClick.Play();
				}

				if(PauseManager.pauseIsUp) {
					PauseManager.LBisUp = false;
					scontroller.PauseShowAgain();
				}
				else {
					scontroller.LBBackPressed();
				}
			}

			Destroy(transform.parent.gameObject);
		}
		else {
			if(PlayerPrefs.GetInt("Sound",0) == 0) {
				controller.buttonClick.pitch = 1.2f;
				controller.buttonClick.Play();
			}
			
			warningLabel.gameObject.SetActive(false);
			noFriends.SetActive(false);

			currentPage = 1;
			currentBoard = "You";

			filterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Filter1");

			iTween.ScaleTo(controller.menuBacker, iTween.Hash("scale", new Vector3(1, 1, 1),
			                                                  "time", 0.1f,
			                                                  "easetype", iTween.EaseType.easeInOutExpo
			                                                  ));

			foreach(Transform child in lbGrid.transform) {
				Destroy(child.gameObject);
			}

			if(gameBoard) {
				lbSelectPanel.GetComponent<LeaderboardSelectController>().chapterSelectLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_SelectCh");
				lbSelectPanel.GetComponent<LeaderboardSelectController>().chapterSelected = 0;
			}
			
			lbSelectPanel.GetComponent<LeaderboardSelectController>().backButton.SetActive(true);
			lbSelectPanel.GetComponent<LeaderboardSelectController>().levelSelectLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_SelectLe");
			
			lbSelectPanel.SetActive(true);
			TweenAlpha.Begin(lbSelectPanel, 0.3f, 1);
			
			TweenAlpha.Begin(gameObject, 0.1f, 0);
			Invoke("Hide", 0.3f);
		}
	}

	void Hide() {
		gameObject.SetActive(false);
	}
}
