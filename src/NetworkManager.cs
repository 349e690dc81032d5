// The game's link to its own server (Constants.serverURL): loads the settings and the current challenge,
// saves user data, posts leaderboard times, syncs progress both ways, and starts billing (Unibill).
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using Facebook;
using SimpleJSON;

public class NetworkManager : MonoBehaviour {

	public static NetworkManager Instance;

	// Settings from the server; these defaults stand until it answers.
	public static bool ShowAds = true;
	public static int AdsLevel = 5;
	public static bool NoAdsInVIP = true;
	public static int ShieldsInVIP = 1;
	public static int TimeInVIP = 1;
	public static bool UseLiveSystem = true;
	public static bool IAPReady = false;

	// The current challenge; ChallengeTimeLeft counts down to its end once dateLoaded.
	public static int ChallengeLevel = 0;
	public static string ChallengeLBName = string.Empty;
	public static string ChallengeRewardType = string.Empty;
	public static int ChallengeRewardAmount = 0;
	public static string[] ChallengeWinners = new string[] { string.Empty };
	public static TimeSpan ChallengeTimeLeft = TimeSpan.Zero;
	public static bool dateLoaded = false;

	public string FacebookID = string.Empty;

	static DateTime challengeEnd;
	bool iapStarting = false;

	void Awake() {
		if(Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		if(PlayerPrefs.GetString("UID").Length == 0) {
			PlayerPrefs.SetString("UID", Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant());
		}
	}

	void Start() {
		if(Instance == this) {
			StartCoroutine(LoadSettings());
		}
	}

	void Update() {
		if(dateLoaded) {
			ChallengeTimeLeft = challengeEnd - DateTime.UtcNow;
			if(ChallengeTimeLeft < TimeSpan.Zero) ChallengeTimeLeft = TimeSpan.Zero;
		}
	}

	void OnDestroy() {
		if(Instance == this) Instance = null;
	}

	// Starts billing once; IAPReady turns true when the biller reports ready.
	public void InitIAP() {
		if(IAPReady || iapStarting) return;
		iapStarting = true;
		Unibiller.onBillerReady += OnBillerReady;
		Unibiller.Initialise();
	}

	void OnBillerReady(UnibillState state) {
		Unibiller.onBillerReady -= OnBillerReady;
		iapStarting = false;
		if(state == UnibillState.CRITICAL_ERROR) {
			Debug.Log("Billing failed to start");
			return;
		}
		IAPReady = true;
	}

	IEnumerator LoadSettings() {
		WWW www = new WWW(Constants.serverURL, NewForm("settings"));
		yield return www;
		JSONNode data = Record(www);
		if(data != null) {
			ShowAds = data["ShowAds"].Value == "true";
			AdsLevel = data["AdsLevel"].AsInt;
			NoAdsInVIP = data["NoAdsInVIP"].Value == "true";
			ShieldsInVIP = data["ShieldsInVIP"].AsInt;
			TimeInVIP = data["TimeInVIP"].AsInt;
			UseLiveSystem = data["UseLiveSystem"].Value == "true" && PlayerPrefs.GetInt("UnlimitedLives", 0) != 1;
		}

		www = new WWW(Constants.serverURL, NewForm("challenge"));
		yield return www;
		data = Record(www);
		if(data != null) {
			ChallengeLevel = data["ChallengeLevel"].AsInt;
			ChallengeLBName = data["ChallengeLBName"].Value;
			ChallengeRewardType = data["ChallengeRewardType"].Value;
			ChallengeRewardAmount = data["ChallengeRewardAmount"].AsInt;
			JSONNode winners = data["ChallengeWinners"];
			string[] list = new string[Math.Max(1, winners.Count)];
			list[0] = string.Empty;
			for(int i = 0; i < winners.Count; i++) list[i] = winners[i].Value;
			ChallengeWinners = list;
			DateTime end;
			if(DateTime.TryParse(data["ChallengeEnd"].Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out end)) {
				challengeEnd = end;
				dateLoaded = true;
				Update();
			}
		}
	}

	public IEnumerator SaveUserInfo(string key, string value) {
		WWWForm form = NewForm("saveuserdata");
		form.AddField("key", key);
		form.AddField("value", value);
		WWW www = new WWW(Constants.serverURL, form);
		yield return www;
		Answer(www);
		www.Dispose();
	}

	// After sign-in: the player's device id, names and VIP state, one after another; then done (if any).
	public IEnumerator UpdateSequence(Action done) {
		yield return StartCoroutine(SaveUserInfo("uid", PlayerPrefs.GetString("UID")));
		if(PlayerPrefs.HasKey("RandomName")) {
			yield return StartCoroutine(SaveUserInfo("randomName", PlayerPrefs.GetString("RandomName")));
		}
		if(PlayerPrefs.GetInt("UsernameSet", 0) == 1) {
			yield return StartCoroutine(SaveUserInfo("userMadeName", PlayerPrefs.GetString("Username")));
		}
		yield return StartCoroutine(SaveUserInfo("vip", PlayerPrefs.GetInt("VIP", 0) == 1 ? "true" : "false"));
		if(done != null) done();
	}

	// Fetches the server's copy of the player's data, keeps the better time of each level (and of the
	// challenge) and the highest level beaten on both sides, then lets the menu or summary refresh.
	public IEnumerator SyncAllProgress(MenuController menu, SummaryController summary, bool upload) {
		WWW www = new WWW(Constants.serverURL, NewForm("getuserdata"));
		yield return www;
		JSONNode data = Record(www);
		www.Dispose();
		if(data == null) yield break;

		for(int dark = 0; dark <= 1000; dark += 1000) {
			for(int level = dark + 1; level <= dark + Constants.totalLevels; level++) {
				float better = Merge(data, "level" + level + "time", "Level" + level, upload);
				if(better > 0) StartCoroutine(UpdateLevelLeaderboard(level, better));
			}
		}
		if(ChallengeLBName.Length > 0) {
			if(data[ChallengeLBName + "time"] != null) PlayerPrefs.SetInt(ChallengeLBName + "Done", 1);
			float better = Merge(data, ChallengeLBName + "time", ChallengeLBName, upload);
			if(better > 0) StartCoroutine(UpdateChallengeLeaderboard(ChallengeLBName, better));
		}
		int highest = PlayerPrefs.GetInt("HighestLevelBeat", 0);
		int serverHighest = data["highestLevelBeat"].AsInt;
		if(serverHighest > highest) PlayerPrefs.SetInt("HighestLevelBeat", serverHighest);
		else if(upload && highest > serverHighest) StartCoroutine(SaveUserInfo("highestLevelBeat", highest.ToString()));
		PlayerPrefs.Save();

		if(menu != null) menu.SyncProgress();
		if(summary != null) summary.SyncProgress();
	}

	// One best time: PREFIX+"BestSeconds"/"BestMSeconds" locally (hundredths), KEY ("ss.mm") on the
	// server. A better server time is written locally; a better local one is saved to the server
	// (when uploading) and returned so its leaderboard can be updated. Returns 0 otherwise.
	float Merge(JSONNode data, string key, string prefix, bool upload) {
		int local = PlayerPrefs.GetInt(prefix + "BestSeconds") * 100 + PlayerPrefs.GetInt(prefix + "BestMSeconds");
		float parsed;
		int remote = 0;
		if(data[key] != null && float.TryParse(data[key].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed)) {
			remote = Mathf.RoundToInt(parsed * 100f);
		}
		if(remote > 0 && (local <= 0 || remote < local)) {
			PlayerPrefs.SetInt(prefix + "BestSeconds", remote / 100);
			PlayerPrefs.SetInt(prefix + "BestMSeconds", remote % 100);
		}
		else if(upload && local > 0 && (remote <= 0 || local < remote)) {
			float score = local / 100f;
			StartCoroutine(SaveUserInfo(key, score.ToString("00.00", CultureInfo.InvariantCulture)));
			return score;
		}
		return 0f;
	}

	public IEnumerator UpdateLevelLeaderboard(int level, float score) {
		return PostScore("level" + level, score);
	}

	public IEnumerator UpdateChapterLeaderboard(int chapter, float time) {
		return PostScore("chapter" + chapter, time);
	}

	public IEnumerator UpdateDarkChapterLeaderboard(int chapter, float time) {
		return PostScore("darkchapter" + chapter, time);
	}

	public IEnumerator UpdateOverallLeaderboard(float time) {
		return PostScore("overall", time);
	}

	public IEnumerator UpdateDarkOverallLeaderboard(float time) {
		return PostScore("darkoverall", time);
	}

	public IEnumerator UpdateChallengeLeaderboard(string name, float score) {
		return PostScore(name, score);
	}

	IEnumerator PostScore(string board, float score) {
		WWWForm form = NewForm("leaderboard");
		form.AddField("query", "update " + board + " set score=" + score.ToString("0.00", CultureInfo.InvariantCulture) + " where user=" + UserName());
		WWW www = new WWW(Constants.serverURL, form);
		yield return www;
		Answer(www);
		www.Dispose();
	}

	// Signed-in players are "FB"+id, as the leaderboard queries expect; others go by the device id.
	static string UserName() {
		if(FB.IsLoggedIn) return "FB" + FB.UserId;
		return PlayerPrefs.GetString("UID");
	}

	static WWWForm NewForm(string type) {
		WWWForm form = new WWWForm();
		form.AddField("type", type);
		form.AddField("token", Constants.serverToken);
		form.AddField("username", UserName());
		return form;
	}

	// The parsed answer when the request went through and the server says success; else null, logged.
	static JSONNode Answer(WWW www) {
		if(www.error != null) {
			Debug.Log("NetworkManager: " + www.error);
			return null;
		}
		JSONNode json = null;
		try {
			json = JSON.Parse(www.text);
		}
		catch(Exception e) {
			Debug.Log("NetworkManager: bad answer: " + e.Message);
			return null;
		}
		if(json == null || json["success"].Value != "true") {
			Debug.Log("NetworkManager: refused: " + www.text);
			return null;
		}
		return json;
	}

	// The record of a {"success":true,"data":[{...}]} answer, or null.
	static JSONNode Record(WWW www) {
		JSONNode json = Answer(www);
		if(json == null || json["data"] == null || json["data"][0] == null) return null;
		return json["data"][0];
	}
}
