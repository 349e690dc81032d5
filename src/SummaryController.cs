/*
 * Runs the HUD of one level and the summary screen after it. Each frame, Update reads static flags
 * owned by other classes (StartPress.pressed, DeathCollide.died and deathFinal, Finish.finished,
 * DNF). From these it shows or hides the pause button and timers, plays death feedback, and once a
 * run is final it either opens the life-purchase menu or starts the ScoreScreen coroutine.
 * ScoreScreen writes progress, medals, trophies and leaderboard scores, then fills the friend
 * leaderboard. SkipPressed starts SkipTimed, which replays the recorded runs in playerCoords as
 * ghost characters. The static flags menuButtonPressed, menuMoving, finishEnemyReplay and
 * startDelay are shared by the coroutines and buttons, and Restart, Next and Back reset them
 * before reloading a scene. Everyplay recording starts paused in Start, resumes on the first press
 * and stops with metadata when the run ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SummaryController : MonoBehaviour {
	
	public GameObject mainPanel;
	public GameObject boardPanel;
	public GameObject lifePanel;
	public GameObject transitionPanel;
	public GameObject workingPanel;
	public GameObject backgroundColor;

	/// <summary>
	/// Base colour for the current level band, chosen by SetBackgroundColor from the level number.
	/// BGColor and StartColorFade tween the background back to it.
	/// </summary>
	private Color origColor;
	/// <summary>
	/// Palette used by the changeColor loop on the summary screen. Start creates ten slots and
	/// fills indices 0 to 7. The way changeColor wraps count means it only reads indices 0 to 5.
	/// </summary>
	private Color[] colors;
	/// <summary>
	/// Current palette index for changeColor. It starts at 0, so the first colour shown is index 1.
	/// </summary>
	private int count;
	/// <summary>
	/// Set true when Update first opens the end-of-run menu, so that branch runs once per run.
	/// BackAnimation, BackNow, NextAnimate, RestartAnimate, VIPClosed and MenuReset clear it again.
	/// </summary>
	static public bool menuMoving;
	/// <summary>
	/// True while a round of ghost replay characters is running in SkipTimed or ReplaySpawnGuys. It
	/// is static so other components can read it without holding a reference to this one.
	/// </summary>
	static public bool finishEnemyReplay;
	public GameObject backgroundPanel;
	/// <summary>
	/// True during the level intro and right after each death or restart, and PauseButtonPressed
	/// refuses to open while it is set. DelayMainPanel and StartFix clear it. It is static, so
	/// Start of a new scene does not reset it; NextAnimate and RestartAnimate set it themselves.
	/// </summary>
	public static bool startDelay = true;
	public GameObject timerSec;
	public GameObject timerMil;
	public GameObject powerupPanel;
	public GameObject zoomButton;
	public UISprite medal;
	/// <summary>
	/// The six medal thresholds are entered in whole seconds plus hundredths. CalculateMedal and
	/// CalculateMedalString merge each pair into hundredths as seconds * 100 + hundredths.
	/// </summary>
	public int GoldSecond;
	public int GoldMSecond;
	public int SilverSecond;
	public int SilverMSecond;
	public int BronzeSecond;
	public int BronzeMSecond;

	public Material veMat, eMat, nMat, hMat, vhMat, shMat;
	
	/// <summary>
	/// Once true, Update no longer opens the summary, so a Back press during the exit animation
	/// cannot reopen it. Only BackPressed and BackPressedBeatChapter set it; a freshly loaded scene
	/// gets a new instance where it is false again.
	/// </summary>
	private bool backPressed;
	
	public UILabel timeFinal;
	public UILabel bestFinal;
	
	public GameObject nextButton;
	public GameObject vipButton;
	public GameObject shieldButton;
	public GameObject timeButton;

	public static bool isChallenge;
	public GameObject challengeSprite;
	
	public static bool isPrismLevel;
	public static int PrismTotal;
	public static int PrismCount;
	/// <summary>
	/// Recorded runs as text, parsed by SpawnGuys, ReplayChar and GetReplayCoords. Runs are
	/// separated by 'e' and values within a run by ','. The finishing run ends with an extra 'f'.
	/// The value is static, so it survives into the summary screen and must be cleared before the
	/// next level starts.
	/// </summary>
	public static string playerCoords;
	public static string heatmapCoords;
	public static string deathCoords;
	/// <summary>
	/// Duration in seconds of the longest recorded run. SkipTimed and ReplaySpawnGuys wait
	/// longestRun + 1.5 s so that every ghost in a round can finish before the next round starts.
	/// </summary>
	public static float longestRun;
	public static bool menuButtonPressed;
	/// <summary>
	/// Alpha of the background sprite on levels numbered above 3000. Update raises it by 0.005 per
	/// frame while the player is pressing, until it reaches 1.
	/// </summary>
	public static float bgPrismAlpha = 1.0f;
	public PowerupManager puManager;

	public GameObject pauseButton;
	public GameObject pausePanel;
	
	public GameObject loadingLabel;
	
	/// <summary>
	/// This class only clears the flag. When Update sees it set while the run is not yet final, it
	/// ends the run as not finished and goes down the life or DNF path.
	/// </summary>
	public static bool DNF;
	
	public GameObject shareLabel;
	public GameObject sharePanel;
	
	/// <summary>
	/// Latch that makes death handling in Update run once per death. It is set when
	/// DeathCollide.died is seen and cleared on the next frame in which the player presses.
	/// </summary>
	bool startDelayOnce;
	
	public static bool fromMenu;
	/// <summary>
	/// Holds the finishing run's coordinates produced by GetReplayCoords. On phones with ZoomOn set
	/// to 2 a 'z' is appended.
	/// </summary>
	string finalReplayCoords = string.Empty;
	LevelZoomMover zoomController;
	
	/// <summary>
	/// True from Start until the first press. If StartAgainDelay runs before the player has touched
	/// anything, no sound, shake or aberration is played. RestartAnimate avoids the effects another
	/// way, by setting menuButtonPressed first.
	/// </summary>
	bool dontShake = true;

	/// <summary>
	/// The four recording flags mirror Everyplay's state. They are set by the RecordingStarted and
	/// RecordingStopped callbacks and by RecordingPaused. Update resumes recording when isRecording
	/// is false and the player presses.
	/// </summary>
	public bool isRecording;
	public bool isFirstRecord;
	public bool isPaused;
	public bool isRecordingFinished;
	public AudioSource deathSound;
	public AudioSource winSound;
	MusicManager musicPlayer;
	public AudioSource buttonClick;
	public AudioSource shieldBreak;
	/// <summary>
	/// Debounce for the shield-break sound. ShieldSound sets it and ShieldFix clears it one second
	/// later, so a shieldHurt flag that stays set replays the sound at most once per second.
	/// </summary>
	bool shieldSoundPlayed;
	public MedalBarController medalStuff;
	/// <summary>
	/// Gate for RestartButtonPressed. SkipTimed sets it one second into the summary. VIPClosed and
	/// LifeReturnDNF set it just before they call the restart themselves.
	/// </summary>
	private bool waitToRestart;
	public UISprite pauseSprite;
	ChromaticAbberation rgbSplit;
	public GameObject medalSprite;
	public GameObject medalBG;
	/// <summary>
	/// True while the life menu is open. The Escape handler in Update will not pause while it is
	/// set.
	/// </summary>
	bool lifeVisible;
	public GameObject[] bottomButtons;
	public GameObject replayText;
	public GameObject menuBacker;
	
	public GameObject[] shareButtons;
	public GameObject everyplayButton;
	public UISprite fbButton;

	/// <summary>
	/// Obtained in Start only when the Amazon GameCircle service is ready at that moment.
	/// ScoreScreen reads it only under the same IsServiceReady check.
	/// </summary>
	private AGSGameDataMap gameDataMap;
	private UISprite background;
	
	/// <summary>
	/// Static fields keep their values across scene loads, so Start clears the ones left over from
	/// the previous level before anything reads them. FindObjectOfType can return null. rgbSplit
	/// and musicPlayer are null-checked where they are used.
	/// </summary>
	void Start() {

		showDNFFirst = false;
		lifeMenuOpen = false;
		backMenuPressed = false;
		
		musicPlayer = FindObjectOfType(typeof(MusicManager)) as MusicManager;
		rgbSplit = FindObjectOfType(typeof(ChromaticAbberation)) as ChromaticAbberation;
		
		zoomButton.SetActive(false);
		dontShake = true;
		menuButtonPressed = false;
		PauseManager.pauseIsUp = false;
		PauseManager.LBisUp = false;
		SetBackgroundColor();
		// Hides mainPanel and clears startDelay after a delay that depends on device type and zoom
		// setting (see DelayMainPanel).
		StartCoroutine(DelayMainPanel());
		finishEnemyReplay = false;

		heatmapCoords = string.Empty;
		deathCoords = string.Empty;
		longestRun = 0f;
		
		zoomController = FindObjectOfType(typeof(LevelZoomMover)) as LevelZoomMover;
		
		// Frees assets that the previous scene left loaded and that nothing references any more.
		Resources.UnloadUnusedAssets();

		background = backgroundColor.GetComponent<UISprite>();
		
		// The recording is started at once and paused after one second (StartVideoReplay), so a
		// session already exists when the player first presses. Update then resumes it. Each
		// subscription here is removed again in StopEveryplay, in Update's DNF block and in the
		// Back, Next and Restart handlers.
		if (Everyplay.IsRecordingSupported()) {
			StartCoroutine(StartVideoReplay());
			
			Everyplay.UploadDidStart += UploadDidStart;
			Everyplay.UploadDidProgress += UploadDidProgress;
			Everyplay.UploadDidComplete += UploadDidComplete;
			Everyplay.RecordingStarted += RecordingStarted;
			Everyplay.RecordingStopped += RecordingStopped;
		}
		
		puManager = FindObjectOfType(typeof(PowerupManager)) as PowerupManager;
		
		// Ten slots are allocated and indices 0 to 7 are assigned. The unassigned slots keep
		// Color's default value.
		colors = new Color[10];
		colors[0] = new Color(217f/255f, 70f/255f, 56f/255f, 1f);
		colors[1] = new Color(224f/255f, 134f/255f, 26f/255f, 1f);
		colors[2] = new Color(202f/255f, 172f/255f, 24f/255f, 0.9f);
		colors[3] = new Color(95f/255f, 72f/255f, 147f/255f, 1f);
		colors[4] = new Color(32f/255f, 150f/255f, 85f/255f, 1f);
		colors[5] = new Color(0f, 108f/255f, 168f/255f, 1f);
		colors[6] = new Color(57f/255f, 57f/255f, 57f/255f, 1f);
		colors[7] = new Color(218f/255f, 104f/255f, 157f/255f, 1f);
		
		// For these language codes both timer labels are placed at y = -20 instead of their scene
		// position.
		if (LocalizationController.Instance().SelectedLanguage == "ja" || LocalizationController.Instance().SelectedLanguage == "ko" || LocalizationController.Instance().SelectedLanguage == "zh-T" || LocalizationController.Instance().SelectedLanguage == "zh-S") {
			timerMil.transform.localPosition = new Vector3(5, -20f, 0);
			timerSec.transform.localPosition = new Vector3(5, -20f, 0);
		}
		
		// Arriving from the menu, the loading label starts fully opaque. It fades out over 0.3 s
		// starting at 0.5 s and is deactivated at 1.0 s, which is just after the fade ends.
		if (fromMenu) {
			loadingLabel.SetActive(true);
			loadingLabel.GetComponent<UIPanel>().alpha = 1f;
			Invoke("DelayLoadFade", 0.5f);
			Invoke("HideLoad", 1.0f);
		}
		
		if (isChallenge) {
			challengeSprite.SetActive(true);
		} else {
			challengeSprite.SetActive(false);
		}
		
		// Starts in-app purchase setup here if the menu scene did not finish it, so the DNF shield
		// and time bundles can be bought.
		if (!NetworkManager.IAPReady && NetworkManager.Instance != null) {
			NetworkManager.Instance.InitIAP();
		}

		if(GoogleAnalytics.instance != null) {
			GoogleAnalytics.LogScreen("Level" + LevelLoader.LevelName);
		}

		if (AGSClient.IsServiceReady()) {
			gameDataMap = AGSWhispersyncClient.GetGameData();
		} 
	}

	void DelayLoadFade() {
		TweenAlpha.Begin(loadingLabel, 0.3f, 0f);
	}

	/// <summary>
	/// Loads the game scene asynchronously and then increments the level number. The async load
	/// completes in a later frame, so the new scene reads the incremented value.
	/// </summary>
	void LoadNext() {
		Application.LoadLevelAsync("Game");
		LevelLoader.LevelName++;
		Debug.Log(LevelLoader.LevelName);
	}

	void HideLoad() {
		loadingLabel.SetActive(false);
	}
	
	/// <summary>
	/// Opens the purchase flow for the shield bundle at index 3 of the billing catalogue, but only
	/// once IAP is ready. The three billing events are subscribed here, and whichever of complete,
	/// failed or cancelled fires removes all three, so each purchase attempt has exactly one set of
	/// handlers.
	/// </summary>
	public void ShieldBuyPressed() {
		if (NetworkManager.IAPReady) {
			FadeRGB();
			if (PlayerPrefs.GetInt("Sound", 0) == 0) {
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}

			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("Presented", "IAP", "ShieldBundleDNF");
			}
			
			Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
			Unibiller.onPurchaseFailed += IAPPurchaseFailed;
			Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
			
			Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[3]);
		}
	}
	
	/// <summary>
	/// Same flow as ShieldBuyPressed, for the time bundle at catalogue index 4.
	/// </summary>
	public void TimeBuyPressed() {
		if (NetworkManager.IAPReady) {
			FadeRGB();
			if (PlayerPrefs.GetInt("Sound", 0) == 0) {
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("Presented", "IAP", "TimeBundleDNF");
			}
			
			Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
			Unibiller.onPurchaseFailed += IAPPurchaseFailed;
			Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
			
			Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[4]);
		}
	}

	/// <summary>
	/// A failed purchase only detaches the three billing handlers and grants nothing.
	/// </summary>
	void IAPPurchaseFailed(PurchasableItem item) {
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}

	/// <summary>
	/// Both the store-prefixed and plain product ids map to one analytics label. After the event is
	/// logged, the handlers are detached just as on failure.
	/// </summary>
	void IAPPurchaseCancelled(PurchasableItem item) {
		
		switch(item.Id) {
		case "gp_shieldbundlex2":
		case "shieldbundlex2" :
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("Cancelled", "IAP", "ShieldBundleDNF");
			}
			break;
		case "gp_timebundlex2":
		case "timebundlex2" :
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("Cancelled", "IAP", "TimeBundleDNF");
			}
			break;
		default:
			break;
		}
		
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}
	
	/// <summary>
	/// Takes a confirmation string. Only the exact value "approved" adds two time power-ups and
	/// marks that a purchase was made; any other value is logged as a pirate attempt. In both cases
	/// the working overlay is hidden.
	/// </summary>
	void TimeCallback(string confirm) {
		if (confirm == "approved") {
			
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && puManager.boughtSound != null) {
				puManager.boughtSound.Play();
			}
			
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchased"), "slowpu", false);
			
			PlayerPrefs.SetInt("TimePowerups", PlayerPrefs.GetInt("TimePowerups", 0) + 2);
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("Purchased", "IAP", "TimeBundleDNF");
				GoogleAnalytics.LogTransaction("TimePUBundle", 0.99f, "$", "DNF", "timebundlex2", 1);
			}
			FlurryAgent.Instance.logEvent("IAP | TimeBundleDNF | Purchased");
			
		} else {
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "TimeBundleDNF");
			}
		}
		
		workingPanel.SetActive(false);
	}
	
	/// <summary>
	/// Same as TimeCallback, for the shield power-ups.
	/// </summary>
	void ShieldCallback(string confirm) {
		if (confirm == "approved") {
			
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && puManager.boughtSound != null) {
				puManager.boughtSound.Play();
			}
			
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchased"), "shieldpu", false);

			PlayerPrefs.SetInt("ShieldPowerups", PlayerPrefs.GetInt("ShieldPowerups", 0) + 2);
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("Purchased", "IAP", "ShieldBundleDNF");
				GoogleAnalytics.LogTransaction("ShieldPUBundle", 0.99f, "$", "DNF", "shieldbundlex2", 1);
			}
			FlurryAgent.Instance.logEvent("IAP | ShieldBundleDNF | Purchased");
		} else {
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "ShieldBundleDNF");
			}
		}
		
		workingPanel.SetActive(false);
	}
	
	/// <summary>
	/// Adds two power-ups of the bought kind and marks MadeAnyPurchase. The receipt check through
	/// OBJCPlugin.IsIAPLegit only chooses whether a purchase or a piracy event is logged.
	/// PlayerPrefs.Save writes the new counts to disk before the handlers are detached. Unknown ids
	/// fall to default and grant nothing.
	/// </summary>
	void IAPPurchaseComplete(PurchaseEvent purchase) {
		
		switch(purchase.PurchasedItem.Id) {
			case "gp_shieldbundlex2":
			case "shieldbundlex2" :
				if (PlayerPrefs.GetInt("Sound", 0) == 0 && puManager.boughtSound != null) {
					puManager.boughtSound.Play();
				}
				
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchased"), "shieldpu", false);
				
				PlayerPrefs.SetInt("ShieldPowerups", PlayerPrefs.GetInt("ShieldPowerups", 0) + 2);
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				
				if (OBJCPlugin.IsIAPLegit(purchase.Receipt)) {
					if (GoogleAnalytics.instance != null) {
						GoogleAnalytics.LogEvent("Purchased", "IAP", "ShieldBundleDNF");
						GoogleAnalytics.LogTransaction("ShieldPUBundle", 0.99f, "$", "DNF", "shieldbundlex2", 1);
					}
					FlurryAgent.Instance.logEvent("IAP | ShieldBundleDNF | Purchased");
				} else {
					if (GoogleAnalytics.instance != null) {
						GoogleAnalytics.LogEvent("Pirated", "IAP", "ShieldBundleDNF");
					}
				}
				break;
			case "gp_timebundlex2":
			case "timebundlex2" :
				if (PlayerPrefs.GetInt("Sound", 0) == 0 && puManager.boughtSound != null) {
					puManager.boughtSound.Play();
				}
				
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchased"), "slowpu", false);

				PlayerPrefs.SetInt("TimePowerups", PlayerPrefs.GetInt("TimePowerups", 0) + 2);
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				
				if (OBJCPlugin.IsIAPLegit(purchase.Receipt)) {
					if (GoogleAnalytics.instance != null) {
						GoogleAnalytics.LogEvent("Purchased", "IAP", "TimeBundleDNF");
						GoogleAnalytics.LogTransaction("TimePUBundle", 0.99f, "$", "DNF", "timebundlex2", 1);
					}
					FlurryAgent.Instance.logEvent("IAP | TimeBundleDNF | Purchased");
				} else {
					if (GoogleAnalytics.instance != null) {
						GoogleAnalytics.LogEvent("Pirated", "IAP", "TimeBundleDNF");
					}
				}
				break;
			default:
				break;
		}
		
		PlayerPrefs.Save();
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}
	
	/// <summary>
	/// Chooses origColor from the level number. Numbers above 3000 first have 3000 subtracted. Then
	/// each band of 20 levels up to 140 gets its own colour, 1000 to 2999 get dark grey, and
	/// everything else gets the same colour as levels up to 20. Example: 3045 becomes 45, which
	/// falls in the 41 to 60 band. 4500 becomes 1500, which falls in the grey band. Values of 20 or
	/// less, including 0, take the first branch.
	/// </summary>
	void SetBackgroundColor() {
		
		int k = LevelLoader.LevelName;
		
		if(k > 3000) {
			k -= 3000;
		}
		
		if(k <= 20) {
			origColor = new Color(0f, 108f/255f, 168f/255f);
		} else if(k >= 21 && k <= 40) {
			origColor = new Color(32f/255f, 150f/255f, 85f/255f);
		} else if(k >= 41 && k <= 60) {
			origColor = new Color(95f/255f, 72f/255f, 147f/255f);
		} else if(k >= 61 && k <= 80) {
			origColor = new Color(212f/255f, 183f/255f, 41f/255f);
		} else if(k >= 81 && k <= 100) {
			origColor = new Color(224f/255f, 134f/255f, 26f/255f);
		} else if(k >= 101 && k <= 120) {
			origColor = new Color(217f/255f, 70f/255f, 56f/255f);
		} else if(k >= 121 && k <= 140) {
			origColor = new Color(218f/255f, 104f/255f, 157f/255f);
		} else if(k >= 1000 && k < 3000) {
			origColor = new Color(0.2f, 0.2f, 0.2f);
		} else {
			origColor = new Color(0f, 108f/255f, 168f/255f);
		}
	}
	
	/// <summary>
	/// Starts recording and pauses it one second later. RecordingPaused clears isRecording, so
	/// Update resumes recording on the next press.
	/// </summary>
	IEnumerator StartVideoReplay () {
		Everyplay.StartRecording();
		yield return new WaitForSeconds(1f);
		Everyplay.PauseRecording();
		RecordingPaused();
	}

	/// <summary>
	/// Same as StartVideoReplay with a 0.2 s pause delay. RestartAnimate uses it so the new
	/// recording is ready quickly.
	/// </summary>
	IEnumerator StartVideoReplayImmediate() {
		Everyplay.StartRecording();
		yield return new WaitForSeconds(0.2f);
		Everyplay.PauseRecording();
		RecordingPaused();
	}
	
	void RecordingStarted () {
		isRecording = true;
		isPaused = false;
		isRecordingFinished = false;
	}
	
	/// <summary>
	/// Only local flags change here; the Everyplay pause call is made by the caller.
	/// </summary>
	void RecordingPaused () {
		isPaused = true;
		isRecording = false;
	}
	
	void RecordingStopped () {
		isRecording = false;
		isRecordingFinished = true;
	}
	
	void UploadDidStart (int videoId) {
		Debug.Log("Upload " + videoId + " started.");
	}
	
	void UploadDidProgress (int videoId, float progress) {
		Debug.Log("Upload " + videoId + " is " + Mathf.RoundToInt(progress*100) + "% completed.");
	}
	
	/// <summary>
	/// Counts uploads, stores the video id under a per-level key and, when logged in to Facebook,
	/// saves it to the server. The Play Games achievement is reported when a Play Games user is
	/// signed in, and the Amazon one otherwise if that service is ready. Both reports happen on
	/// every upload. The SharedVideoReplay flag limits the local trophy notification to the first
	/// upload.
	/// </summary>
	void UploadDidComplete (int videoId) {
		Debug.Log("Upload " + videoId + " completed.");
		
		PlayerPrefs.SetInt("UploadedReplays", PlayerPrefs.GetInt("UploadedReplays", 0) + 1);
		
		PlayerPrefs.SetInt("Level" + LevelLoader.LevelName + "Replay", videoId);
		
		if (FB.IsLoggedIn) {
			StartCoroutine(NetworkManager.Instance.SaveUserInfo("level" + LevelLoader.LevelName + "replay", videoId.ToString()));
		}
		
		if(GoogleAnalytics.instance != null) {
			GoogleAnalytics.LogSocial("Everyplay", "ReplayUploaded", "Level" + LevelLoader.LevelName);
			GoogleAnalytics.LogEvent("ReplayUploaded", "Everyplay", "Level" + LevelLoader.LevelName);
		}
		FlurryAgent.Instance.logEvent("Everyplay | ReplayUploaded");

		Kochava.FireEvent("VideoReplays", "Uploaded");
		
		StartCoroutine(ResetUploadStatusAfterDelay(2f));
		
		if (Social.localUser.authenticated) {
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_SHOWOFF_ID", 100.0f, TrophyCallback);
		} else if(AGSClient.IsServiceReady()) {
			AGSAchievementsClient.UpdateAchievementProgress("sharereplay", 100, 0);
		}
		if (PlayerPrefs.GetInt("SharedVideoReplay", 0) != 1) {
			PlayerPrefs.SetInt("SharedVideoReplay", 1);
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Showoff");
			}

			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "showoff", false);
		}
	}
	
	IEnumerator ResetUploadStatusAfterDelay (float time) {
		yield return new WaitForSeconds(time);
		Debug.Log("Not uploading");
	}

	/// <summary>
	/// Flashes the background to light grey over 0.1 s, then tweens it back to origColor over 0.3
	/// s.
	/// </summary>
	IEnumerator BGColor() {
		TweenColor.Begin(backgroundColor.gameObject, 0.1f, new Color(0.6f, 0.6f, 0.6f));
		yield return new WaitForSeconds(0.1f);
		TweenColor.Begin(backgroundColor.gameObject, 0.3f, origColor);
	}
	
	/// <summary>
	/// Called for every death from Update and at the start of RestartAnimate. Both paths schedule
	/// StartFix and PauseReplay 0.5 s later. The feedback effects (sound, an aberration spike from
	/// 1.5 to 0.15 over 1.5 s, a punch rotation and the shake) play only when the player has
	/// pressed at least once and no menu button has set menuButtonPressed. The shake also needs
	/// low-memory mode off and a stored Lives count above 0; a missing key reads as 0.
	/// </summary>
	void StartAgainDelay() {
		Invoke("StartFix", 0.5f);
		if (!dontShake && !menuButtonPressed) {
			if (PlayerPrefs.GetInt("Sound", 0) == 0) {
				deathSound.Play();
			}

			if (rgbSplit != null && rgbSplit.enabled) { 
				rgbSplit.ChromaticAberration = 1.5f;
				// iTween calls updateChargeAmount by name on every step, so renaming that method
				// silently stops the fade.
				iTween.ValueTo(gameObject,iTween.Hash("from", 1.5f,"to",0.15f, "time", 1.5f, "onupdate","updateChargeAmount" , "easetype", iTween.EaseType.easeOutExpo));
			}

			iTween.PunchRotation(backgroundPanel, new Vector3(4,4,4), 1.0f);
			if (!MenuController.lowMemory && PlayerPrefs.GetInt("Lives") > 0) {
				StartCoroutine(ShakeScreen());
			}
		}
		Invoke("PauseReplay", 0.5f);
	}
	
	/// <summary>
	/// Steps the board's first child through x offsets of 0, -20, +15, -10 and +5 around
	/// LevelLoader.moveAmount, keeping y at moveYAmount. Each tween has ignoreTimeScale off, so a
	/// slowed Time.timeScale slows the shake as well.
	/// </summary>
	IEnumerator ShakeScreen() {
		TweenPosition tween = TweenPosition.Begin(boardPanel.transform.GetChild(0).gameObject, 0.05f, new Vector3(LevelLoader.moveAmount, LevelLoader.moveYAmount, transform.localPosition.z));
		tween.ignoreTimeScale = false;
		yield return new WaitForSeconds(0.05f);
		TweenPosition tween2 = TweenPosition.Begin(boardPanel.transform.GetChild(0).gameObject, 0.05f, new Vector3(LevelLoader.moveAmount - 20, LevelLoader.moveYAmount, transform.localPosition.z));
		tween2.ignoreTimeScale = false;
		yield return new WaitForSeconds(0.05f);
		TweenPosition tween3 = TweenPosition.Begin(boardPanel.transform.GetChild(0).gameObject, 0.05f, new Vector3(LevelLoader.moveAmount + 15, LevelLoader.moveYAmount, transform.localPosition.z));
		tween3.ignoreTimeScale = false;
		yield return new WaitForSeconds(0.1f);
		TweenPosition tween4 = TweenPosition.Begin(boardPanel.transform.GetChild(0).gameObject, 0.1f, new Vector3(LevelLoader.moveAmount - 10, LevelLoader.moveYAmount, transform.localPosition.z));
		tween4.ignoreTimeScale = false;
		yield return new WaitForSeconds(0.1f);
		TweenPosition tween5 = TweenPosition.Begin(boardPanel.transform.GetChild(0).gameObject, 0.1f, new Vector3(LevelLoader.moveAmount + 5, LevelLoader.moveYAmount, transform.localPosition.z));
		tween5.ignoreTimeScale = false;
	}
	
	void updateChargeAmount(float newValue) {
		rgbSplit.ChromaticAberration = newValue;
	}

	/// <summary>
	/// A smaller aberration pulse, from 0.5 to 0.15 over 0.5 s. Most buttons call it as press
	/// feedback. It does nothing when the effect is missing or disabled.
	/// </summary>
	public void FadeRGB() {
		if (rgbSplit != null && rgbSplit.enabled) { 
			rgbSplit.ChromaticAberration = 0.5f;
			iTween.ValueTo(gameObject,iTween.Hash("from", 0.5f,"to",0.15f, "time", 0.5f, "onupdate","updateChargeAmount" , "easetype", iTween.EaseType.easeOutExpo));
		}
	}
	
	/// <summary>
	/// Runs 0.5 s after a death, so footage from the death screen is not recorded.
	/// </summary>
	void PauseReplay() {
		if (Everyplay.IsRecordingSupported()) {
			Everyplay.PauseRecording();
			RecordingPaused();
		}
	}
	
	/// <summary>
	/// Ends the death or restart delay. The zoom button comes back only on phones, and only while
	/// the run is neither DNF nor finished.
	/// </summary>
	void StartFix() {
		if (!Util.isTablet() && !DNF && !Finish.finished) {
			zoomButton.SetActive(true);
		}
		startDelay = false;
	}
	
	/// <summary>
	/// Polls shared flags every frame instead of receiving events. The order of the blocks matters:
	/// the death latch is set before the DNF check, and the DNF check sets deathFinal, which the
	/// summary block just below reads in the same frame.
	/// </summary>
	void Update() {
		
		if (!Finish.finished) {
			// While the player is pressing, the first frame hides the pause button. Because of the
			// else, the timers are shown on a later frame, once the button is gone. Prism levels
			// (above 3000) raise the background alpha by 0.005 per frame, so going from 0.5 back
			// to 1 takes 100 frames.
			if (StartPress.pressed && !DeathCollide.deathFinal) {
				if (pauseButton.activeInHierarchy) {
					pauseButton.SetActive(false);
				} else {
					if (!timerMil.activeInHierarchy) {
						timerMil.SetActive(true);
						timerSec.SetActive(true);
					}
				}
				zoomButton.SetActive(false);
				if (startDelayOnce) {
					startDelayOnce = false;
				}
				if (LevelLoader.LevelName > 3000 && bgPrismAlpha < 1.0f) {
					bgPrismAlpha += 0.005f;
					background.alpha = bgPrismAlpha;
				}
				if (dontShake) {
					dontShake = false;
				}
			} else if (!StartPress.pressed && !pauseButton.activeInHierarchy) {
				if (LevelLoader.LevelName > 3000) {
					bgPrismAlpha = 1.0f;
					background.alpha = bgPrismAlpha;
				}
				pauseButton.SetActive(true);
				timerMil.SetActive(false);
				timerSec.SetActive(false);
			}
		} else {
			pauseButton.SetActive(false);
		}
	
		// startDelayOnce makes StartAgainDelay run once per death. startDelay blocks pausing until
		// StartFix clears it 0.5 s later. While the player is pressing, the pause sprite is hidden
		// again.
		if (DeathCollide.died) {
			if (!startDelayOnce) {
				startDelayOnce = true;
				startDelay = true;
				pauseSprite.gameObject.SetActive(true);
				StartAgainDelay();
			}
		} else if (StartPress.pressed && pauseSprite.gameObject.activeInHierarchy) {
			pauseSprite.gameObject.SetActive(false);
		}
		
		// Resumes the paused recording on the first press. On devices whose model name contains
		// "Amazon" the flags are still set but ResumeRecording is not called.
		if (StartPress.pressed && !isRecording) {

			if (Everyplay.IsRecordingSupported()) {
				isRecording = true;
				isPaused = false;
				

				if(!SystemInfo.deviceModel.Contains("Amazon")) {
					Everyplay.ResumeRecording();
				}
			}

		}
			
		// Runs once, when the run ends as DNF. Setting deathFinal both guards this block and
		// triggers the summary block below. The recording is stopped and tagged: levels from 1000
		// are shown as "n-X", so 1015 becomes "15-X", and 7.4 s with 52.6 hundredths is written
		// "07.53". Time then drops to 0.1 speed and iTween eases it back to 1 over 0.2 s through
		// updateTimeAmount.
		if (DNF && !DeathCollide.deathFinal) {
		
			DeathCollide.deathFinal = true;
		
			if (isRecording) {
				isRecording = false;
				Everyplay.StopRecording();
			
				string leveltext = string.Empty;
				
				if (LevelLoader.LevelName >= 1000) {
					leveltext = (LevelLoader.LevelName - 1000).ToString() + "-X";
				} else {
					leveltext = LevelLoader.LevelName.ToString();
				}
				
				if(isChallenge) {
					Everyplay.SetMetadata("level", "Challenge");
				} else {
					Everyplay.SetMetadata("level", leveltext);
				}
				
				Everyplay.SetMetadata("time", Mathf.RoundToInt(Timer.totalSeconds).ToString("00") + "." + Mathf.RoundToInt(Timer.totalMSeconds).ToString("00"));
				Everyplay.SetMetadata("medal", CalculateMedalString(Mathf.RoundToInt(Timer.totalSeconds), Mathf.RoundToInt(Timer.totalMSeconds)));
				
				Everyplay.UploadDidStart -= UploadDidStart;
				Everyplay.UploadDidProgress -= UploadDidProgress;
				Everyplay.UploadDidComplete -= UploadDidComplete;
				Everyplay.RecordingStarted -= RecordingStarted;
				Everyplay.RecordingStopped -= RecordingStopped;
			}
		
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogScreen("RanOutOfLives");
			}
			Time.timeScale = 0.1f;
			iTween.ValueTo(gameObject,iTween.Hash("from", 0.1f,"to",1.0f, "time", 0.2f, "onupdate","updateTimeAmount" , "easetype", iTween.EaseType.easeInExpo));
			Death.dead = false;
			StartPress.pressed = false;
			StartLeave.hasLeft = false;
			Finish.finished = true;
			zoomButton.SetActive(false);
			
			// Keeps the longest run time so the replay rounds in SkipTimed wait long enough for
			// every ghost.
			if (Timer.totalSeconds >= longestRun) {
				longestRun = Timer.totalSeconds;
			}
		}
		
		// menuMoving makes this branch run once per run, and backPressed stops it after the player
		// has chosen to leave. A DNF without unlimited lives hides the HUD, drops the shared
		// backer panel from y = 1500 to 0 after 0.6 s and opens the life menu prefab. Every other
		// case, including a DNF with unlimited lives, stops recording after 1.5 s and runs
		// ScoreScreen.
		if (DeathCollide.deathFinal && !menuMoving && !backPressed) {
			menuMoving = true;
			
			if (DNF && PlayerPrefs.GetInt("UnlimitedLives", 0) != 1) {

				pauseButton.SetActive(false);
				pauseSprite.gameObject.SetActive(false);
				powerupPanel.SetActive(false);
				zoomButton.SetActive(false);
				lifePanel.SetActive(false);
			
				iTween.Stop(menuBacker);
				menuBacker.transform.localRotation = Quaternion.Euler(0f,0f,0f);
				menuBacker.transform.localPosition = new Vector3(0f, 1500f, 0f);
				menuBacker.transform.localScale = Vector3.one;
				menuBacker.SetActive(true);
				iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.2f, "easetype", iTween.EaseType.linear, "delay", 0.6f));

				GameObject VIPPanel = (GameObject)Instantiate(Resources.Load("Prefabs/LifeMenuGame2"));
				VIPPanel.transform.parent = UICamera.currentCamera.transform;
				VIPPanel.transform.localScale = Vector3.one;
				VIPPanel.transform.localPosition = new Vector3(0, 0, 300f);
			} else {
				Invoke("StopEveryplay", 1.5f);
				StartCoroutine(ScoreScreen());
			}
		}
		
		if (Moving.shieldHurt && !shieldSoundPlayed) {
			shieldSoundPlayed = true;
			ShieldSound();
		}
		
		// Escape is handled in priority order: pause a live run, then leave a shown summary, then
		// close the share panel. Power-up bundle menus and the life menu block the actions that
		// would conflict with them.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!DeathCollide.deathFinal && pauseButton.activeInHierarchy && !lifeVisible && !PowerupManager.powerupBundleOpen) {
				PauseButtonPressed();
			} else if (DeathCollide.deathFinal && !menuButtonPressed && mainPanel.activeInHierarchy) {
				BackPressed();
			} else if (sharePanel.activeInHierarchy && !PowerupManager.powerupBundleOpen) {
				ScoreSharePressed();
			}
		}
	}
	
	/// <summary>
	/// iTween callback, called by name, that drives the slow-motion ramp started in Update.
	/// </summary>
	void updateTimeAmount(float newValue) {
		Time.timeScale = newValue;
	}

	void ShieldSound() {
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			shieldBreak.Play();
		}
		Invoke("ShieldFix", 1);
	}
	
	void ShieldFix() {
		shieldSoundPlayed = false;
	}
	
	/// <summary>
	/// Fades the pause sprite in over 0.25 s, after a 0.4 s wait.
	/// </summary>
	IEnumerator FadeInDelay() {
		yield return new WaitForSeconds(0.4f);
		TweenAlpha.Begin(pauseSprite.gameObject, 0.25f, 1f);
	}
	
	/// <summary>
	/// The intro panel stays up for 0.6 s on tablets. On phones it stays 2.5 s when ZoomOn is 1 or
	/// more and 1.5 s otherwise. After that, startDelay clears and pausing is allowed.
	/// </summary>
	IEnumerator DelayMainPanel() {
		if (Util.isTablet()) {
			yield return new WaitForSeconds(0.6f);
		} else {
			if (PlayerPrefs.GetInt("ZoomOn", 0) >= 1) {
				yield return new WaitForSeconds(2.5f);
			} else {
				yield return new WaitForSeconds(1.5f);
			}
		}
		startDelay = false;
		mainPanel.SetActive(false);
	}
	
	/// <summary>
	/// Refused during the start delay, while a pause is already up, or while the life menu is open.
	/// The shared menuBacker is stopped and reset first because other panels may have left it
	/// mid-tween, scaled (InfoButtonPressed widens it to 1.165) or rotated; then it slides from y =
	/// 1500 to 0 in 0.15 s. PauseManager.updated is cleared so the pause panel refreshes its
	/// content, and the board is hidden by setting its alpha to 0.
	/// </summary>
	public void PauseButtonPressed() {
		if (startDelay == false && !PauseManager.pauseIsUp && !lifeMenuOpen) {
			if (PlayerPrefs.GetInt("Sound", 0) == 0) {
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			
			FadeRGB();
			
			iTween.Stop(menuBacker);
			menuBacker.transform.localRotation = Quaternion.Euler(0f,0f,0f);
			menuBacker.transform.localPosition = new Vector3(0f, 1500f, 0f);
			menuBacker.transform.localScale = Vector3.one;
			menuBacker.SetActive(true);
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.15f, "easetype", iTween.EaseType.linear));

			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogScreen("PauseMenu");
			}
			
			PauseManager.pauseIsUp = true;
			pauseSprite.gameObject.SetActive(false);
			PauseManager.updated = false;
			if (isChallenge) {
				challengeSprite.SetActive(false);
			}
			pauseButton.SetActive(false);
			boardPanel.GetComponent<UIPanel>().alpha = 0;
			if (powerupPanel.GetComponent<PowerupManager>().tutPanel != null && powerupPanel.GetComponent<PowerupManager>().tutPanel.activeInHierarchy) {
				powerupPanel.GetComponent<PowerupManager>().tutPanel.SetActive(false);
			}
			powerupPanel.GetComponent<PowerupManager>().powerupPanel.SetActive(false);
			powerupPanel.SetActive(false);
			zoomButton.SetActive(false);
			
			lifePanel.SetActive(false);
			 
			pausePanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shows the pause panel again with the same backer reset and slide-in as PauseButtonPressed,
	/// and fades the panel in over 0.2 s.
	/// </summary>
	public void PauseShowAgain() {
		pausePanel.SetActive(true);
		iTween.Stop(menuBacker);
		menuBacker.transform.localRotation = Quaternion.Euler(0f,0f,0f);
		menuBacker.transform.localPosition = new Vector3(0f, 1500f, 0f);
		menuBacker.transform.localScale = Vector3.one;
		menuBacker.SetActive(true);
		iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.15f, "easetype", iTween.EaseType.linear));
		TweenAlpha.Begin(pausePanel, 0.2f, 1f);
	}
	
	/// <summary>
	/// Self-rescheduling colour loop. Each call moves to the next palette entry and uses Invoke to
	/// call itself again. It ends when menuButtonPressed is set or when CancelInvoke("changeColor")
	/// runs. count goes 1, 2, 3, 4, 5, 0, 1 and so on. On devices whose model name contains
	/// "Amazon" each step is 1.5 s instead of 3 s.
	/// </summary>
	void changeColor() {

		if (menuButtonPressed) {
			return;
        }
        
        count ++;
        
        if(count == 6) {
        	count = 0;
        }
        
        if (SystemInfo.deviceModel.Contains("Amazon")) {
        	TweenColor.Begin(backgroundColor, 1.5f, colors[count]);
        	Invoke("changeColor", 1.5f);
        } else {
        	TweenColor.Begin(backgroundColor, 3, colors[count]);
        	Invoke("changeColor", 3);
        }
	}
	
	/// <summary>
	/// Tweens the background back to the level's base colour over one second, undoing the summary
	/// colour cycle before a new run starts.
	/// </summary>
	IEnumerator StartColorFade () {
		TweenColor.Begin(backgroundColor, 1.0f, origColor);
		yield break;
	}
	
	/// <summary>
	/// Deferred stop used by the non-DNF summary path. It stops and tags the recording with the
	/// same level, time and medal metadata as the DNF block in Update, and detaches the Everyplay
	/// handlers. It does nothing if recording already stopped.
	/// </summary>
	void StopEveryplay() {
		
		if (isRecording) {
			isRecording = false;
			Everyplay.StopRecording();
		
			string leveltext = string.Empty;
			
			if (LevelLoader.LevelName >= 1000) {
				leveltext = (LevelLoader.LevelName - 1000).ToString() + "-X";
			} else {
				leveltext = LevelLoader.LevelName.ToString();
			}
			
			if(isChallenge) {
				Everyplay.SetMetadata("level", "Challenge");
			} else {
				Everyplay.SetMetadata("level", leveltext);
			}
			Everyplay.SetMetadata("time", Mathf.RoundToInt(Timer.totalSeconds).ToString("00") + "." + Mathf.RoundToInt(Timer.totalMSeconds).ToString("00"));
			Everyplay.SetMetadata("medal", CalculateMedalString(Mathf.RoundToInt(Timer.totalSeconds), Mathf.RoundToInt(Timer.totalMSeconds)));
			
			Everyplay.UploadDidStart -= UploadDidStart;
			Everyplay.UploadDidProgress -= UploadDidProgress;
			Everyplay.UploadDidComplete -= UploadDidComplete;
			Everyplay.RecordingStarted -= RecordingStarted;
			Everyplay.RecordingStopped -= RecordingStopped;
		}
	}
	
	/// <summary>
	/// Builds the summary after a run. Challenge runs and normal finishes record progress first;
	/// DNF skips that. The coroutine then tidies the HUD, starts the colour loop and shows the
	/// medal, and one of three branches (normal finish, challenge, DNF) sets the texts and buttons.
	/// At the end it prepares the leaderboard panel and submits Amazon leaderboard scores after
	/// about 1.5 s more.
	/// </summary>
	IEnumerator ScoreScreen () {
		if (isChallenge) {
			if (PlayerPrefs.GetInt("Sound", 0) == 0) {
				winSound.Play();
				deathSound.Play();
			}
			challengeSprite.SetActive(false);
		}
		
		if (!DNF && !isChallenge) {
			if (PlayerPrefs.GetInt("Sound", 0) == 0) {
				winSound.Play();
				deathSound.Play();
			}
			
			// Progress keys are only written for regular levels below 1000.
			if (LevelLoader.LevelName < 1000) {
				
				if (LevelLoader.LevelName > PlayerPrefs.GetInt("HighestLevelBeat",0)) {
					PlayerPrefs.SetInt("HighestLevelBeat",LevelLoader.LevelName);
					if (FB.IsLoggedIn) {
						StartCoroutine(NetworkManager.Instance.SaveUserInfo("highestLevelBeat", LevelLoader.LevelName.ToString()));
					}
				}
				
				// Chapter completion is a comma list of beaten level numbers plus a count.
				// Example: list "3,7," with count 2. Finishing level 7 again matches an entry and
				// changes nothing. Finishing level 9 stores "3,7,9," and count 3. Once the count
				// reaches 20 no more entries are added.
				int chapterBeat = PlayerPrefs.GetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Single",0);

				if (chapterBeat < 20) {
					string levelsBeaten = PlayerPrefs.GetString("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleLevels",string.Empty);
					string[] levels = levelsBeaten.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
					
					bool alreadyBeat = false;
					foreach(string level in levels) {
						if (level == LevelLoader.LevelName.ToString()) {
							alreadyBeat = true;
							break;
						}
					}
					
					if (!alreadyBeat) {
						levelsBeaten = levelsBeaten + string.Empty + LevelLoader.LevelName.ToString() + ",";
						string newlevels = levelsBeaten;
						PlayerPrefs.SetString("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleLevels", newlevels);
						chapterBeat++;
						PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Single", chapterBeat);
					}
					
				}
				
				if (chapterBeat >= 20) {
					//set done
					if (PlayerPrefs.GetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleDone", 0) != 1) {
						// The SingleDone flag limits the notification to the first time the
						// chapter reaches 20 levels. The platform achievement below is reported
						// again on each later finish in that chapter.
						PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleDone", 1);
						
						switch(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)) {
							case 1:
								if(GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Perfect_Blue");
								}
								NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectblue", false);
								break;
							case 2:
								if(GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Perfect_Green");
								}
								NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectgreen", false);
								break;
							case 3:
								if(GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Perfect_Purple");
								}
								NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectpurple", false);
								break;
							case 4:
								if(GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Perfect_Yellow");
								}
								NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectyellow", false);
								break;
							case 5:
								if(GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Perfect_Orange");
								}
								NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectorange", false);
								break;
							case 6:
								if(GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Perfect_Red");
								}
								NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectred", false);
								break;
						}
						
					}
					
					// Achievements go to Play Games when a Play Games user is signed in, and
					// otherwise to Amazon if that service is ready. The same order is used for
					// every trophy in this class.
					if (Social.localUser.authenticated) {
						switch(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)) {
							case 1:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_1_PERFECT_ID", 100.0f, TrophyCallback);
								break;
							case 2:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_2_PERFECT_ID", 100.0f, TrophyCallback);
								break;
							case 3:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_3_PERFECT_ID", 100.0f, TrophyCallback);
								break;
							case 4:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_4_PERFECT_ID", 100.0f, TrophyCallback);
								break;
							case 5:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_5_PERFECT_ID", 100.0f, TrophyCallback);
								break;
							case 6:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_6_PERFECT_ID", 100.0f, TrophyCallback);
								break;
						}
					} else if(AGSClient.IsServiceReady()) {
						AGSAchievementsClient.UpdateAchievementProgress("chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "perfect", 100, 0);
					}
				}
			}
			
			//60 seconds
			if (Mathf.RoundToInt(Timer.totalSeconds) >= 60) {
				// Uses the rounded second count, so a run of 59.6 s counts as 60. The local flag
				// limits the notification to once, but the achievement is reported on each
				// qualifying run.
				if (PlayerPrefs.GetInt("Level60Seconds", 0) != 1) {
					PlayerPrefs.SetInt("Level60Seconds", 1);
					if(GoogleAnalytics.instance != null) {
						GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Slow_And_Steady");
					}
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "slowandsteady", false);
				}
				if (Social.localUser.authenticated) {
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_SECONDS_60_ID", 100.0f, TrophyCallback);
				} else if(AGSClient.IsServiceReady()) {
					AGSAchievementsClient.UpdateAchievementProgress("seconds60", 100, 0);
				}
				
			}
			
			//10 hundredths of a second
			if (Mathf.RoundToInt(Timer.totalSeconds) <= 0 && Mathf.RoundToInt(Timer.totalMSeconds) <= 10) {
				// Needs a rounded second count of 0 and at most 10 hundredths. Example: 0.4 s with
				// 9 hundredths qualifies; 1 s with 5 hundredths does not.
				if (PlayerPrefs.GetInt("Level10MSeconds", 0) != 1) {
					PlayerPrefs.SetInt("Level10MSeconds", 1);
					if(GoogleAnalytics.instance != null) {
						GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Quickie");
					}
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "quickie", false);
				}
				
				if (Social.localUser.authenticated) {
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_HUNDREDTHS_10_ID", 100.0f, TrophyCallback);
				} else if(AGSClient.IsServiceReady()) {
					AGSAchievementsClient.UpdateAchievementProgress("milli10seconds", 100, 0);
				}
			}
		}
		
		// Cleared so that the colour loop and the replay loops started below are allowed to run.
		menuButtonPressed = false;
		zoomButton.SetActive(false);
		
		// The bottom buttons sit at y = 80 while the tutorial is unfinished, ads are removed or
		// ads are off, and at y = 150 otherwise. VIPClosed and the DNF button placement below use
		// the same test.
		if (PlayerPrefs.GetInt("TutorialFinished",0) == 0 || PlayerPrefs.GetInt("RemoveAds",0) == 1 || !NetworkManager.ShowAds) {
			foreach(GameObject obj in bottomButtons) {
				obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 80f, obj.transform.localPosition.z);
			}
		} else {
			foreach(GameObject obj in bottomButtons) {
				obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 150f, obj.transform.localPosition.z);
			}
		}
		
		// Tweens still running on the timers and pause sprite would keep changing them after they
		// are hidden, so their tweener components are removed. Destroy takes effect at the end of
		// the frame, and the hiding follows after the 0.1 s wait.
		UITweener[] tweens2 = timerMil.GetComponents<UITweener>();
		foreach( UITweener tween in tweens2)
		{
			Destroy(tween);
		}
		UITweener[] tweens3 = timerSec.GetComponents<UITweener>();
		foreach( UITweener tween in tweens3)
		{
			Destroy(tween);
		}
		UITweener[] tweens4 = pauseSprite.GetComponents<UITweener>();
		foreach( UITweener tween in tweens4)
		{
			Destroy(tween);
		}
		
		yield return new WaitForSeconds(0.1f);
		pauseSprite.alpha = 0f;
		pauseSprite.gameObject.SetActive(false);
		timerSec.SetActive(false);
		timerMil.SetActive(false);
		if (!DNF) {
			
			// Where video recording is unsupported, or on devices whose model name contains
			// "Amazon", the replay share buttons are moved far off-screen instead of being
			// deactivated.
			if (!Everyplay.IsRecordingSupported() ||  SystemInfo.deviceModel.Contains("Amazon")) {
				shareButtons[2].transform.localPosition = new Vector3(2000, 2000, 1);
				everyplayButton.transform.localPosition = new Vector3(3000, 3000, 1);
			}
		}
		
		// Tells every CharChange and StartColorChange in the scene that the run ended.
		// RestartAnimate calls Unfinished on the same objects.
		CharChange[] chars = FindObjectsOfType(typeof(CharChange)) as CharChange[];
		foreach(CharChange sprite in chars) {
			sprite.Finished();
		}
		
		StartColorChange[] schars = FindObjectsOfType(typeof(StartColorChange)) as StartColorChange[];
		foreach(StartColorChange sprites in schars) {
			sprites.Finished();
		}
		
		Invoke("changeColor", 1f);
	
		// The rounded pair used for the medal, the labels and the best-time test. The stored best
		// and the score use Timer values rounded the same way.
		int roundedSec = Mathf.RoundToInt(Timer.totalSeconds);
		int roundedMSec = Mathf.RoundToInt(Timer.totalMSeconds);
		
		medalSprite.SetActive(true);
		medalBG.SetActive(true);
		
		CalculateMedal(roundedSec, roundedMSec);
		
		// Normal finish: after one second the medal bar animates. Both the LevelStart and
		// LevelFinish analytics events are logged here. Every 20th level below 1000 is a chapter
		// end; its local notification fires once, and its achievement is reported on each finish.
		if (!DNF && !isChallenge) {
			
			yield return new WaitForSeconds(1f);
			medalStuff.gameObject.SetActive(true);
			medalStuff.Init(LevelLoader.LevelName, roundedSec, roundedMSec);

			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("LevelStart", "Level", "Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("LevelFinish", "Level", "Level" + LevelLoader.LevelName);
			}
			if (LevelLoader.LevelName < 1000) {
				FlurryAgent.Instance.logEvent("Level | Level " + LevelLoader.LevelName + " | LevelStart");
			} else {
				FlurryAgent.Instance.logEvent("Level | SomeDarkLevel | LevelStart");
			}
			FlurryAgent.Instance.logEvent("Level | Level | LevelFinish");
			Kochava.FireEvent("Medals", "Level " + LevelLoader.LevelName + " > " + CalculateMedalString(Mathf.RoundToInt(Timer.totalSeconds), Mathf.RoundToInt(Timer.totalMSeconds)));
			
			if (LevelLoader.LevelName % 20 == 0 && LevelLoader.LevelName < 1000) {
				if (PlayerPrefs.GetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Finished", 0) != 1) {
					PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Finished", 1);
					
					switch(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)) {
						case 1:
							if(GoogleAnalytics.instance != null) {
								GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Breaking_Blue");
							}
							NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "breakingblue", false);
							break;
						case 2:
							if(GoogleAnalytics.instance != null) {
								GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Green_Thumb");
							}
							NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "greenthumb", false);
							break;
						case 3:
							if(GoogleAnalytics.instance != null) {
								GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Raining_Purple");
							}
							NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "rainingpurple", false);
							break;
						case 4:
							if(GoogleAnalytics.instance != null) {
								GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Mellow_Yellow");
							}
							NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "mellowyellow", false);
							break;
						case 5:
							if(GoogleAnalytics.instance != null) {
								GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Orange_You_Glad");
							}
							NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "orangeyouglad", false);
							break;
						case 6:
							if(GoogleAnalytics.instance != null) {
								GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Got_Red_On_You");
							}
							NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "gotredonyou", false);
							break;
					}
					
				}
				
				if (Social.localUser.authenticated) {
				
					switch(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)) {
						case 1:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_1_TROPHY_ID", 100.0f, TrophyCallback);
							break;
						case 2:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_2_TROPHY_ID", 100.0f, TrophyCallback);
							break;
						case 3:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_3_TROPHY_ID", 100.0f, TrophyCallback);
							break;
						case 4:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_4_TROPHY_ID", 100.0f, TrophyCallback);
							break;
						case 5:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_5_TROPHY_ID", 100.0f, TrophyCallback);
							break;
						case 6:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_6_TROPHY_ID", 100.0f, TrophyCallback);
							break;
					}
					
				} else if(AGSClient.IsServiceReady()) {
					AGSAchievementsClient.UpdateAchievementProgress("chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "trophy", 100, 0);
				}
			}
			
			// Reaching NetworkManager.AdsLevel on a regular level marks the tutorial as done, and
			// the ad manager for the device family is told.
			if (LevelLoader.LevelName >= NetworkManager.AdsLevel && LevelLoader.LevelName < 1000 && PlayerPrefs.GetInt("TutorialFinished",0) != 1) {
				if (SystemInfo.deviceModel.Contains("Amazon")) {
					AmazonAdsManager.tutDone = true;
				} else {
					AdMobManager.tutDone = true;
				}
				PlayerPrefs.SetInt("TutorialFinished", 1);
			}
			
			bestFinal.gameObject.SetActive(true);
			// New best when seconds are lower, or seconds are equal and hundredths are lower, or
			// no best exists yet. A missing key reads as 0, and && binds tighter than ||, so the
			// last test is both stored values <= 0. Example: stored 12.40, run 12.35, so equal
			// seconds and 35 < 40 gives a new best. The float score is seconds + 0.01 *
			// hundredths, here 12.35, and it is formatted "00.00" for the server.
			if (roundedSec < PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds") || (roundedSec == PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds") && roundedMSec < PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestMSeconds")) || PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds") <= 0  && PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestMSeconds") <= 0) {
				PlayerPrefs.SetInt("Level" + LevelLoader.LevelName + "BestSeconds", Mathf.RoundToInt(Timer.totalSeconds));
				PlayerPrefs.SetInt("Level" + LevelLoader.LevelName + "BestMSeconds", Mathf.RoundToInt(Timer.totalMSeconds));
				bestFinal.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_NewBest") + " " + PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds").ToString("00") + "." + PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestMSeconds").ToString("00");
				
				float score = roundedSec + (0.01f * roundedMSec);
				
				if (FB.IsLoggedIn) {
					StartCoroutine(NetworkManager.Instance.UpdateLevelLeaderboard(LevelLoader.LevelName, score));
					StartCoroutine(NetworkManager.Instance.SaveUserInfo("level" + LevelLoader.LevelName + "time", score.ToString("00.00")));
					
					// Chapter and whole-game totals are sent to the server leaderboards only once
					// every level they cover has been completed. Regular and dark (1000 and up)
					// levels use separate totals and leaderboards.
					if (LevelLoader.LevelName < 1000) {
						if (GetLevelMedal.IsChapterFinished(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))) {
							int chapter = GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName);
							float time = GetLevelMedal.GetChapterTotalTime(chapter);
							StartCoroutine(NetworkManager.Instance.UpdateChapterLeaderboard(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName), time));
							StartCoroutine(NetworkManager.Instance.SaveUserInfo("chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "time", time.ToString("00.00")));
						}
					
						if (GetLevelMedal.IsGameComplete()) {
							float time = GetLevelMedal.GetTotalGameTime();
							StartCoroutine(NetworkManager.Instance.UpdateOverallLeaderboard(time));
							StartCoroutine(NetworkManager.Instance.SaveUserInfo("overallTime", time.ToString("00.00")));
						}
					} else {
						if (GetLevelMedal.IsDarkChapterFinished(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))) {
							int chapter = GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName);
							float time = GetLevelMedal.GetDarkChapterTotalTime(chapter);
							StartCoroutine(NetworkManager.Instance.UpdateDarkChapterLeaderboard(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName), time));
							StartCoroutine(NetworkManager.Instance.SaveUserInfo("darkchapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "time", time.ToString("00.00")));
						}
					
						if (GetLevelMedal.IsGameDarkComplete()) {
							float time = GetLevelMedal.GetTotalDarkGameTime();
							StartCoroutine(NetworkManager.Instance.UpdateDarkOverallLeaderboard(time));
							StartCoroutine(NetworkManager.Instance.SaveUserInfo("overallDarkTime", time.ToString("00.00")));
						}
					}
				}

				if (LevelLoader.LevelName >= 1000) {
					if (GetLevelMedal.IsDarkChapterFinished(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))) {
						// XFinishedOnce limits the dark-chapter notification to the first
						// completion. XFinished is set here and can be cleared again by
						// SyncProgress.
						if (PlayerPrefs.GetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "XFinishedOnce", 0) != 1) {
							PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "XFinishedOnce", 1);
							PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "XFinished", 1);
							
							switch(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)) {
								case 1:
									if(GoogleAnalytics.instance != null) {
										GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "DarkBlue");
									}
									NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectblue", true);
									break;
								case 2:
									if(GoogleAnalytics.instance != null) {
										GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "DarkGreen");
									}
									NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectgreen", true);
									break;
								case 3:
									if(GoogleAnalytics.instance != null) {
										GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "DarkPurple");
									}
									NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectpurple", true);
									break;
								case 4:
									if(GoogleAnalytics.instance != null) {
										GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "DarkYellow");
									}
									NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectyellow", true);
									break;
								case 5:
									if(GoogleAnalytics.instance != null) {
										GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "DarkOrange");
									}
									NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectorange", true);
									break;
								case 6:
									if(GoogleAnalytics.instance != null) {
										GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "DarkRed");
									}
									NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "perfectred", true);
									break;
							}
						}
						
						if (Social.localUser.authenticated) {
							switch(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)) {
								case 1:
									GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_1_X_ID", 100.0f, TrophyCallback);
									break;
								case 2:
									GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_2_X_ID", 100.0f, TrophyCallback);
									break;
								case 3:
									GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_3_X_ID", 100.0f, TrophyCallback);
									break;
								case 4:
									GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_4_X_ID", 100.0f, TrophyCallback);
									break;
								case 5:
									GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_5_X_ID", 100.0f, TrophyCallback);
									break;
								case 6:
									GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_CHAPTER_6_X_ID", 100.0f, TrophyCallback);
									break;
							}
							
						} else if(AGSClient.IsServiceReady()) {
							AGSAchievementsClient.UpdateAchievementProgress("chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "trophyx", 100, 0);
						}
					}
				}
				
				// The Whispersync value for the level is only replaced by a lower score, or set
				// when empty, so the synced number keeps the best time.
				if (AGSClient.IsServiceReady()) {
					AGSSyncableNumber curTime = gameDataMap.GetLowestNumber("level" + LevelLoader.LevelName);
					if (curTime.IsSet()) {
						if(score < (float)curTime.AsDouble()) {
							curTime.Set(score);
						}
					} else {
						curTime.Set(score);
					}
				} 

				
			} else {
				// No improvement: the stored best is shown with the plain label.
				bestFinal.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_Best") + " " + PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds").ToString("00") + "." + PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestMSeconds").ToString("00");
			}
		
			timeFinal.text = roundedSec.ToString("00") + "." + roundedMSec.ToString("00");
			timeFinal.color = Color.white;
			timeFinal.alpha = 1f;
			
			nextButton.SetActive(true);
			vipButton.SetActive(false);
			timeButton.SetActive(false);
			shieldButton.SetActive(false);
			
			shareLabel.SetActive(true);
		} else if (isChallenge && !DNF) {
		
			yield return new WaitForSeconds(1f);
			medalStuff.gameObject.SetActive(true);
			medalStuff.Init(LevelLoader.LevelName, roundedSec, roundedMSec);

			if (PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "Done", 0) != 1) {
				PlayerPrefs.SetInt(NetworkManager.ChallengeLBName + "Done", 1);
			}
			
			if (roundedSec < PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestSeconds") || (roundedSec == PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestSeconds") && roundedMSec < PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestMSeconds")) || PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestSeconds") <= 0  && PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestMSeconds") <= 0) {
				PlayerPrefs.SetInt(NetworkManager.ChallengeLBName + "BestSeconds", Mathf.RoundToInt(Timer.totalSeconds));
				PlayerPrefs.SetInt(NetworkManager.ChallengeLBName + "BestMSeconds", Mathf.RoundToInt(Timer.totalMSeconds));
				bestFinal.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_NewBest") + " " + PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestSeconds").ToString("00") + "." + PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestMSeconds").ToString("00");
				
				float score = roundedSec + (0.01f * roundedMSec);
				
				if (FB.IsLoggedIn) {
					StartCoroutine(NetworkManager.Instance.UpdateChallengeLeaderboard(NetworkManager.ChallengeLBName, score));
					StartCoroutine(NetworkManager.Instance.SaveUserInfo(NetworkManager.ChallengeLBName + "time", score.ToString("00.00")));
				}
			} else {
				bestFinal.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_Best") + " " + PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestSeconds").ToString("00") + "." + PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestMSeconds").ToString("00");
			}
		
			timeFinal.text = roundedSec.ToString("00") + "." + roundedMSec.ToString("00");
			timeFinal.color = Color.white;
			timeFinal.alpha = 1f;
			
			nextButton.SetActive(false);
			vipButton.SetActive(false);
			timeButton.SetActive(false);
			shieldButton.SetActive(false);			
			shareLabel.SetActive(true);
		} else {
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("RanOutOfLives", "Life", "Level" + LevelLoader.LevelName);
			}

			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogScreen("DNFScreen");
			}
			FlurryAgent.Instance.logEvent("Life | Level | RanOutOfLives");
			yield return new WaitForSeconds(0.4f);
			
			SkipPressed();
			
			if (PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds") > 0 || PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestMSeconds") > 0) {
				bestFinal.gameObject.SetActive(true);
				bestFinal.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_Best") + " " + PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds").ToString("00") + "." + PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestMSeconds").ToString("00");
			} else {
				bestFinal.gameObject.SetActive(false);
			}

			timeFinal.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_DNF");
			timeFinal.color = Color.black;
			timeFinal.alpha = 0.4f;
			
			medalSprite.SetActive(false);
			medalBG.SetActive(false);
			
			nextButton.SetActive(false);
			
			if (PlayerPrefs.GetInt("VIP",0) != 1) {
				vipButton.SetActive(true);
				
				if (PlayerPrefs.GetInt("TutorialFinished",0) == 0 || PlayerPrefs.GetInt("RemoveAds",0) == 1 || !NetworkManager.ShowAds) {
					vipButton.transform.localPosition = new Vector3(-110f, 80f, 0f);
				} else {
					vipButton.transform.localPosition = new Vector3(-110f, 150f, 0f);
				}
			} else {
				if (PowerupManager.canUseTimeOnThisLevel) {
					int rand = NGUITools.RandomRange(0, 1);
					if (rand == 0) {
						if (PlayerPrefs.GetInt("TutorialFinished",0) == 0 || PlayerPrefs.GetInt("RemoveAds",0) == 1 || !NetworkManager.ShowAds) {
							shieldButton.transform.localPosition = new Vector3(-110f, 80f, 0f);
						} else {
							shieldButton.transform.localPosition = new Vector3(-110f, 150f, 0f);
						}
						shieldButton.SetActive(true);
						timeButton.SetActive(false);
					} else {
						if (PlayerPrefs.GetInt("TutorialFinished",0) == 0 || PlayerPrefs.GetInt("RemoveAds",0) == 1 || !NetworkManager.ShowAds) {
							timeButton.transform.localPosition = new Vector3(-110f, 80f, 0f);
						} else {
							timeButton.transform.localPosition = new Vector3(-110f, 150f, 0f);
						}
						shieldButton.SetActive(false);
						timeButton.SetActive(true);
					}
				} else {
					if (PlayerPrefs.GetInt("TutorialFinished",0) == 0 || PlayerPrefs.GetInt("RemoveAds",0) == 1 || !NetworkManager.ShowAds) {
						shieldButton.transform.localPosition = new Vector3(-110f, 80f, 0f);
					} else {
						shieldButton.transform.localPosition = new Vector3(-110f, 150f, 0f);
					}
					shieldButton.SetActive(true);
					timeButton.SetActive(false);
				}
			}
			
			shareLabel.SetActive(false);

			Kochava.FireEvent("LevelDNF", "Level " + LevelLoader.LevelName);
		}
		
		// The leaderboard panel is reset to invisible and activated. It only becomes visible when
		// SkipTimed calls FadeLB. Without Facebook a connect prompt is shown instead of friend
		// scores.
		yield return new WaitForSeconds(0.5f);
		UITweener[] tweens10 = leaderboardPanel.GetComponents<UITweener>();
		foreach( UITweener tween in tweens10)
		{
			Destroy(tween);
		}
		leaderboardPanel.GetComponent<UIPanel>().alpha=0f;
		leaderboardPanel.SetActive(true);
		
		if (FB.IsLoggedIn) {
			connectObject.SetActive(false);
			if (isChallenge) {
				StartCoroutine(ViewChallengeLeaderboard());
			} else {
				StartCoroutine(ViewFriendLeaderboard());
			}
		} else {
			connectObject.SetActive(true);
		}
		
		// Amazon leaderboard submissions happen only when no Play Games user is signed in. Scores
		// are sent as rounded hundredths, so a total of 123.45 s becomes 12345.
		yield return new WaitForSeconds(1.0f);
		
		if (LevelLoader.LevelName >= 1000) {
			if (!Social.localUser.authenticated && AGSClient.IsServiceReady()) {
				if (GetLevelMedal.IsDarkChapterFinished(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))) {
					AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;
					AGSLeaderboardsClient.SubmitScore("LBChapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "X", Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), 0);
				}
				if (GetLevelMedal.IsGameDarkComplete()) {
					AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;
					AGSLeaderboardsClient.SubmitScore("LBOverallX", Mathf.RoundToInt(GetLevelMedal.GetTotalDarkGameTime()*100), 0);
				}
			}
		} else {
			if (!Social.localUser.authenticated && AGSClient.IsServiceReady()) {
				if (GetLevelMedal.IsChapterFinished(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))) {
					AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;
					AGSLeaderboardsClient.SubmitScore("LBChapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName), Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), 0);
				}
				if (GetLevelMedal.IsGameComplete()) {
					AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;
					AGSLeaderboardsClient.SubmitScore("LBOverall", Mathf.RoundToInt(GetLevelMedal.GetTotalGameTime()*100), 0);
				}
			}
		}
	}
	
	void submitScoreFailed(string leaderboardId, string error) {
		Debug.Log(error);
	}
	
	void FadeLB() {
		TweenAlpha.Begin(leaderboardPanel, 0.3f, 1f);
	}
	
	/// <summary>
	/// Sends a Facebook app request, and only when logged in.
	/// </summary>
	public void NoFriendsPressed() {
		if (FB.IsLoggedIn) {
			Facebook.FacebookDelegate appRequestFinish = appRequestCallback;
			FB.AppRequest("Come play Fast Finger™ and try to beat my times!", null, null, null, null, "invite", "Fast Finger™", appRequestFinish);
		}
	}
	
	/// <summary>
	/// A result is counted as a sent invite when there is no error and the response text does not
	/// contain "cancelled".
	/// </summary>
	void appRequestCallback(FBResult result) {
		
		if (result.Error != null) {
			Debug.Log("Invite Error: " + result.Text);
		} else {
			if (!result.Text.Contains("cancelled")) {
				//fire the event
				
				if(GoogleAnalytics.instance != null) {
					GoogleAnalytics.LogEvent("FriendInvited", "Facebook", "NoFriendsScoreScreen");
				}
				PlayerPrefs.SetInt("InvitedFriend", 1);
			}
		}
	}
	
	/// <summary>
	/// Shrinks the board to 0.75 scale unless the device is a phone with ZoomOn at 2. ReplayChar
	/// applies the same 0.75 factor to ghost coordinates so they line up. Play Games chapter and
	/// overall scores are posted only for normal finishes.
	/// </summary>
	public void SkipPressed() {
		if (Util.isTablet() || (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") < 2)) {
			boardPanel.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		}
		
		if (!DNF && !isChallenge) {
			DelayedChapterPost();
			DelayedOverallPost();
		}
		
		FadeRGB();
		replayText.SetActive(true);
		StartCoroutine(SkipTimed());
	}
	
	/// <summary>
	/// Timeline: the main panel fades in over 0.5 s and scales to 1 over 1 s. At 1 s the
	/// leaderboard fades in and restarting is allowed. At 2 s the first ghost round starts. It
	/// waits longestRun + 1.5 s, then 1 s more, then hands over to the repeating ReplaySpawnGuys.
	/// Example: longestRun 8.2 gives a 9.7 s round.
	/// </summary>
	IEnumerator SkipTimed() {
		mainPanel.SetActive(true);
		TweenAlpha.Begin(mainPanel, 0.5f, 1f);
		iTween.ScaleTo(mainPanel, iTween.Hash("scale", new Vector3(1,1,1), "islocal", true, "easetype", iTween.EaseType.easeInOutExpo, "time", 1.0f));
		
		if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 2) {
			boardPanel.GetComponent<LevelZoomMover>().Return();
		}
		
		yield return new WaitForSeconds(1f);
	
		FadeLB();
		waitToRestart = true;
		
		yield return new WaitForSeconds(1f);
		
		finishEnemyReplay = true;
		SpawnGuys();
		yield return new WaitForSeconds(longestRun+1.5f);
		
		finishEnemyReplay = false;
		
		yield return new WaitForSeconds(1f);

		StartCoroutine(ReplaySpawnGuys());
	}
	
	/// <summary>
	/// Posts the chapter total, in hundredths, to the Play Games leaderboard for the level's
	/// chapter. Dark levels (1000 and up) use separate leaderboards. Nothing is sent unless a Play
	/// Games user is signed in and every level of the chapter is complete.
	/// </summary>
	void DelayedChapterPost() {
		if (Social.localUser.authenticated) {
			if (LevelLoader.LevelName < 1000) {
				if (GetLevelMedal.IsChapterFinished(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))) {
					switch(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)) {
						case 1:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_CHAPTER_1_ID", ScorePostCheck);
							break;
						case 2:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_CHAPTER_2_ID", ScorePostCheck);
							break;
						case 3:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_CHAPTER_3_ID", ScorePostCheck);
							break;
						case 4:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_CHAPTER_4_ID", ScorePostCheck);
							break;
						case 5:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_CHAPTER_5_ID", ScorePostCheck);
							break;
						case 6:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_CHAPTER_6_ID", ScorePostCheck);
							break;
						default:
							break;
					}
				}
			} else {
				if (GetLevelMedal.IsDarkChapterFinished(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))) {
					switch(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)) {
						case 1:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_DARKCHAPTER_1_ID", ScorePostCheck);
							break;
						case 2:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_DARKCHAPTER_2_ID", ScorePostCheck);
							break;
						case 3:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_DARKCHAPTER_3_ID", ScorePostCheck);
							break;
						case 4:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_DARKCHAPTER_4_ID", ScorePostCheck);
							break;
						case 5:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_DARKCHAPTER_5_ID", ScorePostCheck);
							break;
						case 6:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName))*100), "YOUR_LEADERBOARD_DARKCHAPTER_6_ID", ScorePostCheck);
							break;
						default:
							break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same as DelayedChapterPost, for the whole-game total.
	/// </summary>
	void DelayedOverallPost() {
		if (Social.localUser.authenticated) {
			if (LevelLoader.LevelName >= 1000) {
				if (GetLevelMedal.IsGameDarkComplete()) {
					GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetTotalDarkGameTime()*100), "YOUR_LEADERBOARD_DARK_OVERALL_ID", ScorePostCheck);
				}
			} else {
				if (GetLevelMedal.IsGameComplete()) {
					GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetTotalGameTime()*100), "YOUR_LEADERBOARD_OVERALL_ID", ScorePostCheck);
				}
			}
		}
	}
	
	void TrophyCallback(bool result) {
		if (!result) {
			Debug.Log("Failed trophy progress");
		}
	}
	
	void ScorePostCheck(bool result) {
		if (!result) {
			Debug.Log("Failed score post");
		}
	}
	
	/// <summary>
	/// Works in hundredths: timeTaken = seconds * 100 + hundredths. Example with gold 5.00, silver
	/// 7.50 and bronze 10.00 (500, 750, 1000): a run of 6.20 gives 620, which is silver. A time
	/// equal to a threshold earns that medal. The stored rank (4 gold, 3 silver, 2 bronze, 1 none)
	/// is only raised, never lowered. On DNF nothing is stored. The sprite name chosen here is
	/// reused by ReplayChar for the finishing ghost.
	/// </summary>
	void CalculateMedal(int sec, int msec) {
		medal.gameObject.SetActive(true);
		int timeTaken = msec + (sec * 100);
		int goldTime = GoldMSecond + (GoldSecond * 100);
		int silverTime = SilverMSecond + (SilverSecond * 100);
		int bronzeTime = BronzeMSecond +(BronzeSecond * 100);
		
		if (!DNF) {
			if (timeTaken <= goldTime) {
				if	(GoogleAnalytics.instance != null) {
					GoogleAnalytics.LogEvent("Gold", "Medals", "Level" + LevelLoader.LevelName);
				}
				medal.spriteName = "goldmedal";
				if (PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "Medal", 0) < 4) {
					PlayerPrefs.SetInt("Level" + LevelLoader.LevelName + "Medal", 4);
				}
			} else if (timeTaken > goldTime && timeTaken <= silverTime) {
				if	(GoogleAnalytics.instance != null) {
					GoogleAnalytics.LogEvent("Silver", "Medals", "Level" + LevelLoader.LevelName);
				}
				medal.spriteName = "silvermedal";
				if (PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "Medal", 0) < 3) {
					PlayerPrefs.SetInt("Level" + LevelLoader.LevelName + "Medal", 3);
				}
			} else if (timeTaken > silverTime && timeTaken <= bronzeTime) {
				if	(GoogleAnalytics.instance != null) {
					GoogleAnalytics.LogEvent("Bronze", "Medals", "Level" + LevelLoader.LevelName);
				}
				medal.spriteName = "bronzemedal";
				if (PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "Medal", 0) < 2) {
					PlayerPrefs.SetInt("Level" + LevelLoader.LevelName + "Medal", 2);
				}
			} else {
				if	(GoogleAnalytics.instance != null) {
					GoogleAnalytics.LogEvent("NoMedal", "Medals", "Level" + LevelLoader.LevelName);
				}
				medal.spriteName = "nomedal";
				if (PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "Medal", 0) < 1) {
					PlayerPrefs.SetInt("Level" + LevelLoader.LevelName + "Medal", 1);
				}
			}
		} else {
			medal.spriteName = "nomedal";
		}
	}//end medal calcs
	
	/// <summary>
	/// Uses the same bands as CalculateMedal but has no side effects. It returns "empty" for no
	/// medal or DNF and feeds recording metadata and analytics.
	/// </summary>
	string CalculateMedalString(int sec, int msec) {
		int timeTaken = msec + (sec * 100);
		int goldTime = GoldMSecond + (GoldSecond * 100);
		int silverTime = SilverMSecond + (SilverSecond * 100);
		int bronzeTime = BronzeMSecond +(BronzeSecond * 100);
		
		if (!DNF) {
			if (timeTaken <= goldTime) {
				return "Gold";
			} else if (timeTaken > goldTime && timeTaken <= silverTime) {
				return "Silver";
			} else if (timeTaken > silverTime && timeTaken <= bronzeTime) {
				return "Bronze";
			} else {
				return "empty";
			}
		} else {
			return "empty";
		}
	}//end medal calcs
	
	/// <summary>
	/// Repeats ghost rounds for as long as the run is finished. After each wait it checks
	/// menuButtonPressed, so leaving or restarting ends the loop within one step. It continues by
	/// starting a new copy of itself, not by looping.
	/// </summary>
	IEnumerator ReplaySpawnGuys() {
		if (Finish.finished && !menuButtonPressed) {
			if (menuButtonPressed) {
				yield break;
			}
			finishEnemyReplay = true;
			SpawnGuys();
			yield return new WaitForSeconds(longestRun+1.5f);
			if (menuButtonPressed) {
				yield break;
			}
			finishEnemyReplay = false;
			yield return new WaitForSeconds(1f);
			if (menuButtonPressed) {
				yield break;
			}
			StartCoroutine(ReplaySpawnGuys());
		}
	}
	
	void FinishFix() {
	}

	/// <summary>
	/// Keeps the last run that contains 'f' and removes its final character. Example:
	/// "1,2,3,4e5,6,7,8f" gives "5,6,7,8", with a 'z' appended on phones with ZoomOn at 2.
	/// </summary>
	void GetReplayCoords() {
		string[] splitRun = new string[]{string.Empty};
		splitRun = playerCoords.Split(new char[]{'e'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		foreach(string run in splitRun) {
			if (run.Length > 1 && run.Contains("f")) {
				string tempCoords = run.Substring(0, run.Length - 1);
				
				if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 2) {
					finalReplayCoords = tempCoords + "z";
				} else {
					finalReplayCoords = tempCoords;
				}
			}
		}
	}
	
	/// <summary>
	/// Splits the recording on 'e' and starts one ReplayChar per run longer than one character.
	/// Runs containing 'f' have their last character removed and play as the finishing ghost. Other
	/// runs play only on tablets or when ZoomOn is below 2, so a zoomed phone replays only the
	/// finisher.
	/// </summary>
	public void SpawnGuys () {
		
		string[] splitRun = new string[]{string.Empty};
		splitRun = playerCoords.Split(new char[]{'e'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		foreach(string run in splitRun) {
			if (run.Length > 1) {
				if (run.Contains("f")) {
					string tempCoords = run.Substring(0, run.Length - 1);
					StartCoroutine(ReplayChar(tempCoords, true));
				} else {
					if (Util.isTablet() || (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn", 0) < 2)) {
						StartCoroutine(ReplayChar( run, false));
					}
				}
			}
		}
	}

	/// <summary>
	/// The run is read as x,y pairs. The ghost is taken from the "Pool" pool and placed under the
	/// board, scaled to match the zoom mode. It stays hidden until the second pair, so it does not
	/// appear at the start for one frame. Each even index moves it, scaled by 0.75 unless on a
	/// zoomed phone, then waits about one frame. If a menu button is pressed midway, the shared
	/// recording is cleared and the ghost is returned to the pool. At the end a small explosion
	/// plays where it stopped, and the ghost is returned if it is still spawned.
	/// </summary>
	IEnumerator ReplayChar (string run, bool finisher) {
		
		string[] coords = run.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		
		Transform player = null;
		
		if (finisher) {
			player = PathologicalGames.PoolManager.Pools["Pool"].Spawn("ReplayCharacterFinal");
			player.GetComponent<UISprite>().spriteName = medal.spriteName;
			player.tag = "FinishReplayChar";
		} else {
			player = PathologicalGames.PoolManager.Pools["Pool"].Spawn("ReplayCharacter");
		}
		
		player.transform.parent = boardPanel.transform;
		
		if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 2) {
			player.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		} else if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 1) {
			player.localScale = new Vector3(LevelLoader.scaleAmount, LevelLoader.scaleAmount, LevelLoader.scaleAmount);
		} else {
			player.localScale = Vector3.one;
		}
		
		player.gameObject.SetActive(false);
		// Parsing uses the invariant culture so the recorded '.' decimals read the same in every
		// device locale.
		player.position = new Vector3(float.Parse(coords[0], System.Globalization.CultureInfo.InvariantCulture),float.Parse(coords[1], System.Globalization.CultureInfo.InvariantCulture), 0f);
		
		for(int i = 0; i < coords.Length; i++) {
			if (!menuButtonPressed) {
				if (i%2 == 0) {
					
					if (Util.isTablet() || (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") < 2)) {
						player.position = new Vector3(float.Parse(coords[i], System.Globalization.CultureInfo.InvariantCulture)*0.75f,float.Parse(coords[i+1], System.Globalization.CultureInfo.InvariantCulture)*0.75f, 0f);
					} else {
						player.position = new Vector3(float.Parse(coords[i], System.Globalization.CultureInfo.InvariantCulture),float.Parse(coords[i+1], System.Globalization.CultureInfo.InvariantCulture), 0f);
					}
					yield return new WaitForSeconds(0.001f);
				}
				if (i > 1 && !player.gameObject.activeInHierarchy) {
					player.gameObject.SetActive(true);
				}
			} else {
				run = string.Empty;
				playerCoords = string.Empty;
				StopCoroutine("ReplaySpawnGuys");
				finishEnemyReplay = false;
				coords = null;
				
				if (PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(player)) {
					PathologicalGames.PoolManager.Pools["Pool"].Despawn(player);
				}
				break;
			}
		}
		
		if (boardPanel.activeInHierarchy) {
			StartCoroutine(PlayEffect(player.position));
		}
		
		yield return new WaitForSeconds(0.02f);
		
		if (PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(player)) {
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(player);
		}
	}
	
	/// <summary>
	/// Takes a small explosion from the pool, places it at the given position and returns it to the
	/// pool after one second if it is still spawned.
	/// </summary>
	IEnumerator PlayEffect (Vector3 pos) {
		
		Transform explosion = PathologicalGames.PoolManager.Pools["Pool"].Spawn("ExplosionEffectSmall");
		explosion.transform.position = pos;
		
		yield return new WaitForSeconds(1f);
		if (PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(explosion)) {
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(explosion);
		}
	}
	
	/// <summary>
	/// Leaves the summary for the menu. Share panel state is restored, recording is stopped, and
	/// menuButtonPressed is set so the colour and replay loops stop. The transition panel slides in
	/// from x = -3000, and BackAnimation does the reset and the scene load.
	/// </summary>
	public void BackPressed () {
		
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.2f;
			buttonClick.Play();
		}
		
		FadeRGB();
		
		if (sharePanel.activeInHierarchy) {
			sharePanel.SetActive(false);
			
			foreach(GameObject sButton in shareButtons) {
				sButton.SetActive(true);
			}
		}
		
		if (isRecording) {
			isRecording = false;
			Everyplay.StopRecording();
			
			Everyplay.UploadDidStart -= UploadDidStart;
			Everyplay.UploadDidProgress -= UploadDidProgress;
			Everyplay.UploadDidComplete -= UploadDidComplete;
			Everyplay.RecordingStarted -= RecordingStarted;
			Everyplay.RecordingStopped -= RecordingStopped;
		}
		
		fromMenu = false;
		backPressed = true;
		menuButtonPressed = true;
		
		loadingLabel.SetActive(true);
		loadingLabel.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		TweenAlpha.Begin(loadingLabel, 0.3f, 1f);
		
		transitionPanel.GetComponent<UIPanel>().alpha = 1;
		transitionPanel.transform.localPosition = new Vector3(-3000f, 0f, 0);
		transitionPanel.SetActive(true);
		iTween.MoveTo(transitionPanel, iTween.Hash("position",Vector3.zero, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
		StartCoroutine(BackAnimation(true));
	}
	
	/// <summary>
	/// Same as BackPressed, plus it tells the menu to play the chapter-complete animation. Levels
	/// above 1000 are flagged as dark.
	/// </summary>
	public void BackPressedBeatChapter () {
		
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.2f;
			buttonClick.Play();
		}
		
		FadeRGB();
		
		if (isRecording) {
			isRecording = false;
			Everyplay.StopRecording();
			
			Everyplay.UploadDidStart -= UploadDidStart;
			Everyplay.UploadDidProgress -= UploadDidProgress;
			Everyplay.UploadDidComplete -= UploadDidComplete;
			Everyplay.RecordingStarted -= RecordingStarted;
			Everyplay.RecordingStopped -= RecordingStopped;
		}
		
		fromMenu = false;
		backPressed = true;
		menuButtonPressed = true;
		MenuController.beatChapterAnim = true;
		
		if (LevelLoader.LevelName > 1000) {
			MenuController.cameFromLevelDark = true;
		} else {
			MenuController.cameFromLevelDark = false;
		}
		
		loadingLabel.SetActive(true);
		loadingLabel.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		TweenAlpha.Begin(loadingLabel, 0.3f, 1f);
		
		transitionPanel.GetComponent<UIPanel>().alpha = 1;
		transitionPanel.transform.localPosition = new Vector3(-3000f, 0f, 0);
		transitionPanel.SetActive(true);
		iTween.MoveTo(transitionPanel, iTween.Hash("position",Vector3.zero, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
		StartCoroutine(BackAnimation(false));
	}
	
	/// <summary>
	/// Restarts the menu music only when music is enabled and no outside music is playing. Timers
	/// and recordings are cleared before the board slides out and the main panel zooms to 2x. After
	/// 0.7 s the shared run flags are reset and the menu loads asynchronously. The fire flag only
	/// controls whether a LevelQuit event is logged.
	/// </summary>
	IEnumerator BackAnimation (bool fire) {
	
		if (musicPlayer != null && PlayerPrefs.GetInt("Music", 0) == 0 && !OBJCPlugin.IsMusicPlaying()) {
			musicPlayer.FadeNewMusic("menu");
		}

		if (fire) {
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("LevelQuit", "Level", "Level" + LevelLoader.LevelName);
			}
			FlurryAgent.Instance.logEvent("Level | Level | LevelQuit");
		}
		Timer.totalSeconds = 0f;
		Timer.totalMSeconds = 0f;
		Timer.slowTime = false;
		heatmapCoords = string.Empty;
		deathCoords = string.Empty;
		playerCoords = string.Empty;
		
		MenuController.cameFromLevel = LevelLoader.LevelName;

		replayText.SetActive(false);

		Timer.slowTime = false;
		iTween.MoveTo(boardPanel, iTween.Hash("position", new Vector3(2000,0,mainPanel.transform.localPosition.z), "islocal", true, "easetype", iTween.EaseType.easeInOutExpo, "time", 1.0f));
		iTween.ScaleTo(mainPanel, iTween.Hash("scale", new Vector3(2,2,2), "islocal", true, "easetype", iTween.EaseType.easeInOutExpo, "time", 1.0f));
		yield return new WaitForSeconds(0.7f);
		
		menuButtonPressed = false;
		
		mainPanel.SetActive(false);
		finishEnemyReplay = false;
		Finish.finished = false;
		menuMoving = false;
		DNF = false;
		DeathCollide.deathFinal = false;
		Application.LoadLevelAsync("Menu");
	}
	
	/// <summary>
	/// Immediate exit, used outside the summary. Recording is stopped whenever it is supported, not
	/// only when it is running. All shared run state is reset at once, and the menu loads
	/// synchronously 0.3 s later through LoadMenu.
	/// </summary>
	public void BackNow() {
		if (musicPlayer != null && PlayerPrefs.GetInt("Music", 0) == 0 && !OBJCPlugin.IsMusicPlaying()) {
			musicPlayer.StopMusic();
			musicPlayer.FadeNewMusic("menu");
		}
		
		FadeRGB();
		
		if (Everyplay.IsRecordingSupported ()) {
			isRecording = false;
			Everyplay.StopRecording();
			
			Everyplay.UploadDidStart -= UploadDidStart;
			Everyplay.UploadDidProgress -= UploadDidProgress;
			Everyplay.UploadDidComplete -= UploadDidComplete;
			Everyplay.RecordingStarted -= RecordingStarted;
			Everyplay.RecordingStopped -= RecordingStopped;
		}
		
		fromMenu = false;
		backMenuPressed = true;
		
		MenuController.cameFromLevel = LevelLoader.LevelName;
		
		transitionPanel.GetComponent<UIPanel>().alpha = 1;
		transitionPanel.transform.localPosition = new Vector3(-3000f, 0f, 0);
		
		loadingLabel.SetActive(true);
		loadingLabel.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		TweenAlpha.Begin(loadingLabel, 0.3f, 1f);
		
		transitionPanel.SetActive(true);
		iTween.MoveTo(transitionPanel, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
		
		if(GoogleAnalytics.instance != null) {
			GoogleAnalytics.LogEvent("LevelQuit", "Level", "Level" + LevelLoader.LevelName);
		}
		FlurryAgent.Instance.logEvent("Level | Level | LevelQuit");
		
		Timer.totalSeconds = 0f;
		Timer.totalMSeconds = 0f;
		Timer.slowTime = false;
		heatmapCoords = string.Empty;
		deathCoords = string.Empty;
		playerCoords = string.Empty;
		
		Timer.slowTime = false;
		menuButtonPressed = false;
		
		mainPanel.SetActive(false);
		finishEnemyReplay = false;
		Finish.finished = false;
		menuMoving = false;
		DeathCollide.deathFinal = false;
		DeathCollide.died = false;
		DNF = false;
		Invoke("LoadMenu",0.3f);
	}

	void LoadMenu() {
		Application.LoadLevel("Menu");
	}
	
	/// <summary>
	/// Every 20th level ends a chapter, so for example level 40 returns to the menu with the
	/// chapter animation while level 41 loads the next level. Challenge runs only stop recording
	/// here and go nowhere.
	/// </summary>
	public void NextButtonPressed () {
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		
		fromMenu = false;
		
		menuButtonPressed = true;
		replayText.SetActive(false);
		
		FadeRGB();
		
		if (sharePanel.activeInHierarchy) {
			sharePanel.SetActive(false);
			
			foreach(GameObject sButton in shareButtons) {
				sButton.SetActive(true);
			}
		}
		
		if (isRecording) {
			isRecording = false;
			Everyplay.StopRecording();
			
			Everyplay.UploadDidStart -= UploadDidStart;
			Everyplay.UploadDidProgress -= UploadDidProgress;
			Everyplay.UploadDidComplete -= UploadDidComplete;
			Everyplay.RecordingStarted -= RecordingStarted;
			Everyplay.RecordingStopped -= RecordingStopped;
		}
		
		if (!isChallenge) {
		
			if (LevelLoader.LevelName % 20 == 0) {
				BackPressedBeatChapter();
			} else {
				StartCoroutine(NextAnimate());
			}
		}
	}

	/// <summary>
	/// Cancels the colour loop and fades back to the base colour. It clears the timers, recordings
	/// and power-up flags, then slides the board out. After 0.8 s it starts loading the game scene
	/// and increments the level number for the new scene to read.
	/// </summary>
	IEnumerator NextAnimate () {

		CancelInvoke("changeColor");
		StartCoroutine(StartColorFade());
		Timer.totalSeconds = 0f;
		Timer.totalMSeconds = 0f;
		longestRun = 0f;
		heatmapCoords = string.Empty;
		deathCoords = string.Empty;
		playerCoords = string.Empty;
		startDelay = true;
		finishEnemyReplay = false;
		StartPress.pressed = false;
		PowerupManager.shieldActive = false;
		PowerupManager.timeActive = false;
		Timer.slowTime = false;
		
		iTween.MoveTo(boardPanel, iTween.Hash("position", new Vector3(2000,0,mainPanel.transform.localPosition.z), "islocal", true, "easetype", iTween.EaseType.easeInOutExpo, "time", 1.0f));
		iTween.ScaleTo(mainPanel, iTween.Hash("scale", new Vector3(2,2,2), "islocal", true, "easetype", iTween.EaseType.easeInOutExpo, "time", 1.0f));
		yield return new WaitForSeconds(0.8f);

		Application.LoadLevelAsync("Game");
		LevelLoader.LevelName++;
		isChallenge = false;
		mainPanel.SetActive(false);
		Finish.finished = false;
		menuMoving = false;
		DeathCollide.deathFinal = false;
		DeathCollide.died = false;
	}
	
	/// <summary>
	/// Hides the summary and dims the board to 0.1. Then it opens one of three panels on the shared
	/// backer: a username prompt if logged in without a username, the level leaderboard if a
	/// username is set (levels above 1000 pass the dark flag), or a Facebook sign-in panel if not
	/// logged in. The backer is widened to 1.165 only for the leaderboard.
	/// </summary>
	public void InfoButtonPressed () {
		
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}

		mainPanel.SetActive(false);
		boardPanel.GetComponent<UIPanel>().alpha = 0.1f;
		
		replayText.SetActive(false);
		
		FadeRGB();
		
		if (sharePanel.activeInHierarchy) {
			sharePanel.SetActive(false);
			
			foreach(GameObject sButton in shareButtons) {
				sButton.SetActive(true);
			}
		}
		
		if (DNF) {
			lifePanel.SetActive(false);
		}
		
		if (GoogleAnalytics.instance != null) {
			GoogleAnalytics.LogScreen("LeaderboardsLevel");
		}
		
		iTween.Stop(menuBacker);
		menuBacker.transform.localRotation = Quaternion.Euler(0f,0f,0f);
		menuBacker.transform.localPosition = new Vector3(0f, 1500f, 0f);
		menuBacker.SetActive(true);
		if (FB.IsLoggedIn) {
			if (PlayerPrefs.GetInt("UsernameSet", 0) == 0) {
				menuBacker.transform.localScale = new Vector3(1f, 1f, 1f);
				iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
				GameObject VIPPanel = (GameObject)Instantiate(Resources.Load("Prefabs/UsernamePanel"));
				VIPPanel.transform.parent = UICamera.currentCamera.transform;
				VIPPanel.transform.localScale = Vector3.one;
				VIPPanel.transform.localPosition = new Vector3(0, 0, 600f);
			} else {
				menuBacker.transform.localScale = new Vector3(1.165f, 1f, 1f);
				iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
				GameObject LBPanel = (GameObject)Instantiate(Resources.Load("Prefabs/LeaderboardPanel"));
				LBPanel.transform.parent = UICamera.currentCamera.transform;
				LBPanel.transform.localScale = Vector3.one;
				LBPanel.transform.localPosition = new Vector3(0, 0, 600f);
				if (LevelLoader.LevelName > 1000) {
					LBPanel.GetComponent<LeaderboardPreloadController>().Init(LevelLoader.LevelName, false, false, true);
				} else {
					LBPanel.GetComponent<LeaderboardPreloadController>().Init(LevelLoader.LevelName, false, false, false);
				}
			}
		} else {
			GameObject FBSIGNInPanel = (GameObject)Instantiate(Resources.Load("Prefabs/FacebookSignInPanel"));
			FBSIGNInPanel.transform.parent = UICamera.currentCamera.transform;
			FBSIGNInPanel.transform.localScale = Vector3.one;
			FBSIGNInPanel.transform.localPosition = new Vector3(0, 20f, 600f);
		}
			
	}
	
	/// <summary>
	/// Clears cameFromLife so VIPClosed knows the VIP panel was opened from here. On DNF the board,
	/// life panel and summary are hidden. During a pause the pause panel and its leaderboard are
	/// hidden, and the backer slides down to -1500 and is parked after 0.2 s.
	/// </summary>
	public void VIPButtonPressed () {
		
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		
		FadeRGB();
		
		VIPMenuController.cameFromLife = false;
		
		if (DNF) {
			boardPanel.GetComponent<UIPanel>().alpha = 0f;
			lifePanel.SetActive(false);
			mainPanel.SetActive(false);
		} else {
			if (PauseManager.pauseIsUp) {
				pausePanel.SetActive(false);
				pausePanel.GetComponent<PauseManager>().leaderboardPanel.GetComponent<UIPanel>().alpha = 0f;
				iTween.Stop(menuBacker);
				iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500f, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
				Invoke("HideBacker", 0.2f);
			}
		}
		
		
		GameObject VIPPanel = (GameObject)Instantiate(Resources.Load("Prefabs/VIPPanel"));
		VIPPanel.transform.parent = UICamera.currentCamera.transform;
		VIPPanel.transform.localScale = Vector3.one;
		VIPPanel.transform.localPosition = new Vector3(0, 0, 600f);
	}
	
	/// <summary>
	/// Undoes VIPButtonPressed according to where the panel came from. A DNF opened from the
	/// summary restores the summary, and restarts at once if lives are now full. A DNF opened from
	/// the life menu goes back through LifeReturnDNF when no lives are left; otherwise it resets
	/// the run as if it were fresh and returns to play. Outside DNF, pauseIsUp is cleared first
	/// because PauseButtonPressed refuses to open while it is set.
	/// </summary>
	public void VIPClosed () {

		FadeRGB();
		if (DNF) {
			if (!VIPMenuController.cameFromLife) {
				if (PlayerPrefs.GetInt("TutorialFinished",0) == 0 || PlayerPrefs.GetInt("RemoveAds",0) == 1  || !NetworkManager.ShowAds) {
					foreach(GameObject obj in bottomButtons) {
						obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 80f, obj.transform.localPosition.z);
					}
				} else {
					foreach(GameObject obj in bottomButtons) {
						obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 150f, obj.transform.localPosition.z);
					}
				}
				
				boardPanel.GetComponent<UIPanel>().alpha = 1f;
				lifePanel.SetActive(true);
				mainPanel.SetActive(true);
				if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) >= Constants.MaxLives) {
					waitToRestart = true;
					RestartButtonPressed();
				}
			} else {
				if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) <= 0) {
				
					LifeReturnDNF();
				} else {
					Finish.finished = false;
					DNF = false;
					Timer.totalSeconds = 0f;
					Timer.totalMSeconds = 0f;
					
					longestRun = 0f;
					heatmapCoords = string.Empty;
					deathCoords = string.Empty;
					playerCoords = string.Empty;
				
					finishEnemyReplay = false;
					startDelay = false;
					menuMoving = false;
					waitToRestart = false;
					DeathCollide.deathFinal = false;
					
					menuButtonPressed = false;
				
					lifePanel.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
					lifePanel.transform.localPosition = new Vector3(-60f, -60f, 0f);
				
					LifeReturn();
					
					iTween.MoveTo(lifePanel, iTween.Hash("delay", 1.1f,"islocal", true, "position", new Vector3(-60f, lifePanel.GetComponent<LifeLabelUpdater>().animYCord, 0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
				}
			}
		} else {
			if (PauseManager.pauseIsUp) {
				PauseManager.pauseIsUp = false;
				PauseButtonPressed();
			} else {
				LifeReturn();
			}
		}
	}
	
	/// <summary>
	/// Ignored while the life counter is animating. It sets the flags that block pausing and
	/// Escape, hides the whole HUD behind the backer, and opens the life menu prefab next to the
	/// main panel at z = -300.
	/// </summary>
	public void LifeButtonPressed () {
		
		if (LifeLabelUpdater.animating) {
			return;
		}
		
		lifeVisible = true;
		
		FadeRGB();

		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		
		lifeMenuOpen = true;
		
		if (isChallenge) {
			challengeSprite.SetActive(false);
		}
		
		iTween.Stop(menuBacker);
		menuBacker.transform.localRotation = Quaternion.Euler(0f,0f,0f);
		menuBacker.transform.localPosition = new Vector3(0f, 1500f, 0f);
		menuBacker.transform.localScale = Vector3.one;
		menuBacker.SetActive(true);
		iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.15f, "easetype", iTween.EaseType.linear));
		replayText.SetActive(false);
		
		pauseSprite.gameObject.SetActive(false);
		pauseButton.SetActive(false);
		boardPanel.GetComponent<UIPanel>().alpha = 0;
		lifePanel.SetActive(false);
		timerSec.SetActive(false);
		timerMil.SetActive(false);
		
		if (GoogleAnalytics.instance != null) {
			GoogleAnalytics.LogScreen("LifeGame");
		}
		
		if (powerupPanel.GetComponent<PowerupManager>().tutPanel != null && powerupPanel.GetComponent<PowerupManager>().tutPanel.activeInHierarchy) {
			powerupPanel.GetComponent<PowerupManager>().tutPanel.SetActive(false);
		}		
		powerupPanel.GetComponent<PowerupManager>().powerupPanel.SetActive(false);
		powerupPanel.SetActive(false);
		zoomButton.SetActive(false);
		if (DNF) {
			mainPanel.SetActive(false);
		}
		
		GameObject LBPanel = (GameObject)Instantiate(Resources.Load("Prefabs/LifeMenuGame"));
		LBPanel.transform.parent = mainPanel.transform.parent;
		LBPanel.transform.localScale = Vector3.one;
		LBPanel.transform.localPosition = new Vector3(0, 0, -300f);
	}
	
	/// <summary>
	/// Parks the shared backer at y = 1500 with its transform reset, and deactivates it. Callers
	/// invoke it after the same delay as their slide-out tween, so it runs once the slide has
	/// finished.
	/// </summary>
	void HideBacker() {
		menuBacker.transform.localPosition = new Vector3(0f, 1500f, 0f);
		menuBacker.transform.localRotation = Quaternion.Euler(0f,0f,0f);
		menuBacker.transform.localScale = Vector3.one;
		menuBacker.SetActive(false);
	}

	/// <summary>
	/// Friend leaderboard on the summary. Rows are built from LevelFRLBObject, the invite row from
	/// InviteFriendsObject, and connectObject and noFriends are the empty-state prompts.
	/// </summary>
	public UIGrid lbGrid;
	public UIScrollView lbView;
	public GameObject LevelFRLBObject;
	public GameObject InviteFriendsObject;

	public GameObject connectObject;
	public GameObject noFriends;

	public GameObject leaderboardPanel;
	
	/// <summary>
	/// Clears the grid; Destroy takes effect at the end of the frame. It then asks the server for
	/// each Facebook friend marked as installed, one request at a time, each waited for before the
	/// next is sent. Friends with a level time get a row named after their score. An empty stored
	/// value still gives a row with 0. The player's own row is added only if they have a medal on
	/// this level. ReSort runs 0.2 s later.
	/// </summary>
	public IEnumerator ViewFriendLeaderboard() {
		if (lbGrid == null) {
			yield break;
		}
		
		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}

		lbView.ResetPosition();
		
		string authString = "YOUR_SERVER_USER:YOUR_SERVER_PASSWORD";
		var authEncoding = new System.Text.UTF8Encoding();
		byte[] authByte = authEncoding.GetBytes(authString);
		string authbase64 = System.Convert.ToBase64String(authByte);
		
		Dictionary<string, string> headerLB = new Dictionary<string, string>();
		headerLB["Authorization"] = "Basic " + authbase64;

		for(int i = 0; i < MenuController.friends.Count; i++) {

			Dictionary<string, string> aFriend = Util.GetFriend(MenuController.friends, i);
			
			if (aFriend["installed"].Contains("true")) {
				
				WWWForm udidS = new WWWForm();
				udidS.AddField("type", "getuserdata");
				udidS.AddField("username", "FB" + aFriend["id"]);
				udidS.AddField("token", Constants.serverToken);
				
				WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headerLB);
				
				yield return wwwLB;
				
				if (wwwLB.error != null) {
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
						string fbID = aFriend["id"];
						string friendName = aFriend["first_name"];
						int rank = i+1;
						
						if (jsonUserData[0]["level" + LevelLoader.LevelName + "time"] != null) {
							string test = jsonUserData[0]["level" + LevelLoader.LevelName + "time"].Value;
							
							if (test != null && test.Length > 0) {
								thisScore = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
							}
							
							GameObject LBItem = (GameObject) Instantiate(LevelFRLBObject);
							LBItem.transform.parent = lbGrid.transform;
							LBItem.transform.localScale = Vector3.one;
							LBItem.transform.localPosition = Vector3.zero;
							LBItem.transform.name = thisScore.ToString();
							
							LBItem.GetComponent<LevelFriendLBObject>().Init(0, friendName, fbID, thisScore);
						}
						
						
					}
				}// end www else
				
				lbView.ResetPosition();
				lbGrid.Reposition();
						
				wwwLB.Dispose();
				
			}
		}
		
		if (GetLevelMedal.GetMedalOnLevel(LevelLoader.LevelName) > 0) {
			int seconds = PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestSeconds");
			int mseconds = PlayerPrefs.GetInt("Level" + LevelLoader.LevelName + "BestMSeconds");
			float myScore = seconds + (0.01f * mseconds);
			
			GameObject LBItem = (GameObject) Instantiate(LevelFRLBObject);
			LBItem.transform.parent = lbGrid.transform;
			LBItem.transform.localScale = Vector3.one;
			LBItem.transform.localPosition = Vector3.zero;
			LBItem.transform.name = myScore.ToString();
			
			LBItem.GetComponent<LevelFriendLBObject>().Init(0, MenuController.profile["first_name"], FB.UserId, myScore);
		}

		lbView.ResetPosition();
		lbGrid.Reposition();
		Invoke("ReSort", 0.2f);
	}
	
	/// <summary>
	/// Same flow as ViewFriendLeaderboard, using the challenge leaderboard name to build the score
	/// key and to decide whether to add the player's own row.
	/// </summary>
	public IEnumerator ViewChallengeLeaderboard() {
		if (lbGrid == null) {
			yield break;
		}
		
		foreach(Transform child in lbGrid.transform) {
			Destroy(child.gameObject);
		}

		lbView.ResetPosition();
		
		string authString = "YOUR_SERVER_USER:YOUR_SERVER_PASSWORD";
		var authEncoding = new System.Text.UTF8Encoding();
		byte[] authByte = authEncoding.GetBytes(authString);
		string authbase64 = System.Convert.ToBase64String(authByte);
		
		Dictionary<string, string> headerLB = new Dictionary<string, string>();
		headerLB["Authorization"] = "Basic " + authbase64;

		for(int i = 0; i < MenuController.friends.Count; i++) {

			Dictionary<string, string> aFriend = Util.GetFriend(MenuController.friends, i);
			
			if (aFriend["installed"].Contains("true")) {
				
				WWWForm udidS = new WWWForm();
				udidS.AddField("type", "getuserdata");
				udidS.AddField("username", "FB" + aFriend["id"]);
				udidS.AddField("token", Constants.serverToken);
				
				WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headerLB);
				
				yield return wwwLB;
				
				if (wwwLB.error != null) {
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
						string fbID = aFriend["id"];
						string friendName = aFriend["first_name"];
						int rank = i+1;
						
						if (jsonUserData[0][NetworkManager.ChallengeLBName + "time"] != null) {
							string test = jsonUserData[0][NetworkManager.ChallengeLBName + "time"].Value;
							
							if (test != null && test.Length > 0) {
								thisScore = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
							}
							
							GameObject LBItem = (GameObject) Instantiate(LevelFRLBObject);
							LBItem.transform.parent = lbGrid.transform;
							LBItem.transform.localScale = Vector3.one;
							LBItem.transform.localPosition = Vector3.zero;
							LBItem.transform.name = thisScore.ToString();
							
							LBItem.GetComponent<LevelFriendLBObject>().Init(0, friendName, fbID, thisScore);
						}
						
						
					}
				}// end www else
				
				lbView.ResetPosition();
				lbGrid.Reposition();
						
				wwwLB.Dispose();
				
			}
		}

		if (GetLevelMedal.IsChallengePlayed(NetworkManager.ChallengeLBName)) {
			int seconds = PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestSeconds");
			int mseconds = PlayerPrefs.GetInt(NetworkManager.ChallengeLBName + "BestMSeconds");
			float myScore = seconds + (0.01f * mseconds);
			
			GameObject LBItem = (GameObject) Instantiate(LevelFRLBObject);
			LBItem.transform.parent = lbGrid.transform;
			LBItem.transform.localScale = Vector3.one;
			LBItem.transform.localPosition = Vector3.zero;
			LBItem.transform.name = myScore.ToString();
			
			LBItem.GetComponent<LevelFriendLBObject>().Init(0, MenuController.profile["first_name"], FB.UserId, myScore);
		}

		lbView.ResetPosition();
		lbGrid.Reposition();
		Invoke("ReSort", 0.2f);
	}

	/// <summary>
	/// If any rows exist, an invite row is appended and initialised with the child count after it
	/// was added. For example, three score rows give Init(4). With no rows the empty-state message
	/// shows instead. ReSort2 asks the grid to lay out again 0.5 s later.
	/// </summary>
	void ReSort() {
		if (lbGrid.transform.childCount > 0) {
			GameObject LBItem = (GameObject) Instantiate(InviteFriendsObject);
			LBItem.transform.parent = lbGrid.transform;
			LBItem.transform.localScale = Vector3.one;
			LBItem.transform.localPosition = Vector3.zero;
			LBItem.GetComponent<LBInviteObject>().Init(lbGrid.transform.childCount);
			noFriends.SetActive(false);
		} else {
			noFriends.SetActive(true);
		}
		connectObject.SetActive(false);
			
		lbView.ResetPosition();
		lbGrid.Reposition();
		Invoke("ReSort2", 0.5f);
	}
	
	void ReSort2() {
		lbGrid.repositionNow = true;
	}

	/// <summary>
	/// Closes the life menu and restores the HUD that LifeButtonPressed hid. The power-up detail
	/// panel returns only if it was open before. With unlimited lives the board is forced back to
	/// full alpha.
	/// </summary>
	public void LifeReturn() {
		
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.2f;
			buttonClick.Play();
		}
		
		lifeMenuOpen = false;
		
		iTween.Stop(menuBacker);
		iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500f, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
		Invoke("HideBacker", 0.2f);
		
		FadeRGB();
		
		if (isChallenge) {
			challengeSprite.SetActive(true);
		} else {
			challengeSprite.SetActive(false);
		}
		
		pauseSprite.gameObject.SetActive(true);
		pauseButton.SetActive(true);
		boardPanel.GetComponent<UIPanel>().alpha = 1f;
		lifePanel.SetActive(true);
		powerupPanel.SetActive(true);
		
		if (powerupPanel.GetComponent<PowerupManager>().detailOpened) {
			powerupPanel.GetComponent<PowerupManager>().powerupPanel.SetActive(true);
		}
		
		if (!Util.isTablet() && !DNF) {
			zoomButton.SetActive(true);
		}
		
		if (DNF) {
			mainPanel.SetActive(true);
		}
		if (PlayerPrefs.GetInt("UnlimitedLives", 0) == 1) {
			boardPanel.GetComponent<UIPanel>().alpha = 1f;
		}
		lifeVisible = false;
	}
	
	//Used when exiting life menu at game over
	bool showDNFFirst = false;
	
	/// <summary>
	/// Closing the life menu after game over: with at least one life or unlimited lives the level
	/// restarts at once; a missing Lives key counts as full. With none left, the first close builds
	/// the DNF summary and later closes only show it again.
	/// </summary>
	public void LifeReturnDNF() {
		
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.2f;
			buttonClick.Play();
		}
		
		iTween.Stop(menuBacker);
		iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500f, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
		Invoke("HideBacker", 0.2f);
		FadeRGB();
		
		lifeMenuOpen = false;
		
		if (isChallenge) {
			challengeSprite.SetActive(true);
		} else {
			challengeSprite.SetActive(false);
		}
		
		pauseSprite.gameObject.SetActive(true);
		pauseButton.SetActive(true);
		boardPanel.GetComponent<UIPanel>().alpha = 1f;
		lifePanel.SetActive(true);
		powerupPanel.SetActive(true);
		
		if (!Util.isTablet()) {
			zoomButton.SetActive(true);
		}
		
		if (PlayerPrefs.GetInt("Lives",Constants.MaxLives) >= 1 || PlayerPrefs.GetInt("UnlimitedLives", 0) == 1) {
			waitToRestart = true;
			RestartButtonPressed();
		} else {
			
			if (!showDNFFirst) {
				showDNFFirst = true;
				StartCoroutine(ScoreScreen());
			} else {
				mainPanel.SetActive(true);
			}
		}
		
		if (PlayerPrefs.GetInt("UnlimitedLives", 0) == 1) {
			boardPanel.GetComponent<UIPanel>().alpha = 1f;
		}
		
		lifeVisible = false;
	}
	
	/// <summary>
	/// lifeMenuOpen blocks PauseButtonPressed while the life menu is up. Start resets both flags
	/// because they are static.
	/// </summary>
	public static bool lifeMenuOpen;
	public static bool backMenuPressed;
	
	/// <summary>
	/// Closes a leaderboard opened from the summary. The backer slides down in 0.1 s and is parked
	/// when the slide ends, and the summary and board return. On DNF the life panel returns as
	/// well.
	/// </summary>
	public void LBBackPressed () {
		
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.2f;
			buttonClick.Play();
		}
		
		FadeRGB();
		
		iTween.Stop(menuBacker);
		iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500f, 0), "time", 0.1f, "easetype", iTween.EaseType.linear));
		Invoke("HideBacker", 0.1f);
		
		sharePanel.SetActive(false);
		mainPanel.SetActive(true);
		
		
		boardPanel.GetComponent<UIPanel>().alpha = 1f;
		
		if (DNF) {
			lifePanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// Opens Everyplay's sharing dialog for the recorded video when recording is supported, and
	/// logs the view.
	/// </summary>
	public void ReplaySharePressed () {
		FadeRGB();
		if (Everyplay.IsRecordingSupported()) {
			
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogSocial("Everyplay", "ReplayViewed", "Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("ReplayViewed", "Everyplay", "Level" + LevelLoader.LevelName);
			}
			FlurryAgent.Instance.logEvent("Everyplay | ReplayViewed");
			Kochava.FireEvent("VideoReplays", "ViewedRecording");
			Everyplay.ShowSharingModal();
		}
	}
	
	/// <summary>
	/// Toggles the share panel. Opening it hides the regular share buttons and greys the Facebook
	/// button when not logged in. Closing it puts the buttons back, in the same way BackPressed and
	/// RestartButtonPressed do.
	/// </summary>
	public void ScoreSharePressed () {
		
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		
		FadeRGB();
		
		if (sharePanel.activeInHierarchy) {
			sharePanel.SetActive(false);
			
			foreach(GameObject sButton in shareButtons) {
				sButton.SetActive(true);
			}
		} else {
			
			if (FB.IsLoggedIn) {
				fbButton.color = Color.white;
				fbButton.alpha = 1f;
			} else {
				fbButton.color = Color.grey;
				fbButton.alpha = 0.5f;
			}
			
			foreach(GameObject sButton in shareButtons) {
				sButton.SetActive(false);
			}
			
			sharePanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// Builds the share text from the rounded time and the level label (above 1000 shown as "n-X",
	/// for example 1012 as "12-X"). The store link is chosen by device model. The tweet page opens
	/// in the browser, with the text URL-escaped so spaces and symbols survive.
	/// </summary>
	public void TwitterSharePressed () {
		
		if (PlayerPrefs.GetInt("Sound", 0) == 0) {
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		
		FadeRGB();
		
		if(GoogleAnalytics.instance != null) {
			GoogleAnalytics.LogSocial("Twitter", "ScoreShared", "Level" + LevelLoader.LevelName);
			GoogleAnalytics.LogEvent("ScoreShared", "Twitter", "Level" + LevelLoader.LevelName);
		}
		FlurryAgent.Instance.logEvent("Twitter | ScoreShared");
		
		int secTemp = Mathf.RoundToInt(Timer.totalSeconds);
		int msecTemp = Mathf.RoundToInt(Timer.totalMSeconds);
		string levtext = string.Empty;
		
		if (LevelLoader.LevelName > 1000) {
			levtext = (LevelLoader.LevelName - 1000).ToString() + "-X";
		} else {
			levtext = LevelLoader.LevelName.ToString();
		}

		string appLink = string.Empty;
		
		if (SystemInfo.deviceModel.Contains("Amazon")) {
			appLink = "http://links.example/ff-amazon";
		} else {
			appLink = "http://links.example/ff-googleplay";
		}
		
		string shareString = string.Empty;
		
		if (isChallenge) {
 			shareString = "I just beat the Level Challenge with a time of " + secTemp.ToString("00") + "." + msecTemp.ToString("00") + " in Fast Finger™! Can you beat that? " + appLink + " #FastFinger";
		} else {
			shareString = "I just beat level " + levtext + " with a time of " + secTemp.ToString("00") + "." + msecTemp.ToString("00") + " in Fast Finger™! Can you beat that? " + appLink + " #FastFinger";
		}
		
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(shareString) + "&lang=" + WWW.EscapeURL("en"));
	}
	
	/// <summary>
	/// Posts the same share text to the Facebook feed, only when logged in. ShareCallback records
	/// the share.
	/// </summary>
	public void FacebookSharePressed () {
		if (FB.IsLoggedIn) {
			
			if (PlayerPrefs.GetInt("Sound", 0) == 0) {
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			
			FadeRGB();
			
			int secTemp = Mathf.RoundToInt(Timer.totalSeconds);
			int msecTemp = Mathf.RoundToInt(Timer.totalMSeconds);

			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogSocial("Facebook", "ScoreShared", "Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("ScoreShared", "Facebook", "Level" + LevelLoader.LevelName);
			}
			FlurryAgent.Instance.logEvent("Facebook | ScoreShared");
			
			string levtext = string.Empty;
			
			if (LevelLoader.LevelName > 1000) {
				levtext = (LevelLoader.LevelName - 1000).ToString() + "-X";
			} else {
				levtext = LevelLoader.LevelName.ToString();
			}
			
			string shareString = string.Empty;
			
			if (isChallenge) {
				shareString = "I just beat the Level Challenge with a time of " + secTemp.ToString("00") + "." + msecTemp.ToString("00") + " in Fast Finger™! Can you beat that? #FastFinger";
			} else {
				shareString = "I just beat level " + levtext + " with a time of " + secTemp.ToString("00") + "." + msecTemp.ToString("00") + " in Fast Finger™! Can you beat that? #FastFinger";
			}
			
			Facebook.FacebookDelegate del = ShareCallback;
			FB.Feed(string.Empty, "http://apps.facebook.com/" + FB.AppId, shareString, "Fast Finger™", "Fast Finger™", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, del);
		}
	}
	
	/// <summary>
	/// Counts a share only when there is no error and the response text does not contain "cancel".
	/// </summary>
	void ShareCallback(FBResult result) {
		if (result.Error == null && !result.Text.Contains("cancel")) {
			Kochava.FireEvent("ScoreShared", "Facebook");
		}
	}
	
	void LoginCallback(FBResult result) {
		if (FB.IsLoggedIn) {
			if (result.Error == null) {
				OnLoggedIn(); 
				FacebookSharePressed();
			}
		}
	}
	
	/// <summary>
	/// Requests the profile and up to 200 friends, with install status, from the Facebook Graph
	/// API. APICallback stores the result.
	/// </summary>
	public void OnLoggedIn() {
		FB.API ("/me?fields=id,first_name,friends.limit(200).fields(first_name,id,installed),apprequests", Facebook.HttpMethod.GET, APICallback);
	}
	
	/// <summary>
	/// Saves profile and friends for the leaderboards, and refreshes the friend or challenge board
	/// if the summary is visible. It then gives NetworkManager the "FB"-prefixed id and starts a
	/// full progress sync that receives this controller.
	/// </summary>
	void APICallback(FBResult result) {
		if (result.Error == null) {
			
			MenuController.profile = Util.DeserializeJSONProfile(result.Text);
        	MenuController.friends = Util.DeserializeJSONFriends(result.Text);
        	
			if (PlayerPrefs.GetInt("Trail23Unlocked", 0) != 1) {
				PlayerPrefs.SetInt("Trail23Unlocked", 1);
			}
        	
        	if (mainPanel.activeInHierarchy)  {
				connectObject.SetActive(false);
				if (isChallenge) {
					StartCoroutine(ViewChallengeLeaderboard());
				} else {
					StartCoroutine(ViewFriendLeaderboard());
				}
			}

			NetworkManager.Instance.FacebookID = "FB" + FB.UserId;
			StartCoroutine(NetworkManager.Instance.UpdateSequence (null));
			
			PlayerPrefs.SetString("FBID", FB.UserId);
			
			if (GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("LoggedIn", "Facebook", "Game");
			}
			FlurryAgent.Instance.logEvent("Facebook | LoggedIn");
			
			//Refresh all this users stuff.
			StartCoroutine(NetworkManager.Instance.SyncAllProgress(null, this, true));
		}
	}

	/// <summary>
	/// Re-submits finished chapter totals after a login. A chapter counts for the Play Games and
	/// server uploads if its last level (chapter i * 20, for example 60 for chapter 3) has a medal;
	/// the Amazon submission also needs the full chapter. Dark chapters set or clear their
	/// XFinished flag to match the current completion. Reaching the ads level with a medal marks
	/// the tutorial as done.
	/// </summary>
	public void SyncProgress() {
		if (FB.IsLoggedIn) {
			Debug.Log("Refreshing everything...");
			
			if (PauseManager.pauseIsUp) {
				PauseManager.updated = false;
			}
			//chapters
			for	(int i = 1; i <= Constants.totalChapters; i++) {
				// Amazon GameCircle is used when it is ready; otherwise Play Games gets the score,
				// with no callback.
				if (GetLevelMedal.GetMedalOnLevel(i*20) > 0) {
					
					if (AGSClient.IsServiceReady()) {
						if (GetLevelMedal.IsChapterFinished(i)) {
							AGSLeaderboardsClient.SubmitScore("LBChapter" + i, Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), 0);
						}
					} else {
						switch(i) {
							case 1:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_CHAPTER_1_ID", null);
								break;
							case 2:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_CHAPTER_2_ID", null);
								break;
							case 3:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_CHAPTER_3_ID", null);
								break;
							case 4:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_CHAPTER_4_ID", null);
								break;
							case 5:	
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_CHAPTER_5_ID", null);
								break;
							case 6:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_CHAPTER_6_ID", null);
								break;
							default:
								break;
						}
					}
				
					
					StartCoroutine(NetworkManager.Instance.UpdateChapterLeaderboard(i, GetLevelMedal.GetChapterTotalTime(i)));
					StartCoroutine(NetworkManager.Instance.SaveUserInfo("chapter" + i + "time", GetLevelMedal.GetChapterTotalTime(i).ToString("00.00")));
					
					PlayerPrefs.SetInt("Chapter" + i + "Finished",1);
				}
			}//end chapters for
			
			//dark chapters
			for (int i = 1; i <= Constants.totalChapters; i++) {
				if (GetLevelMedal.IsDarkChapterFinished(i)) {
					
					if (AGSClient.IsServiceReady()) {
						AGSLeaderboardsClient.SubmitScore("LBChapter" + i + "X", Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), 0);
					} else {
						switch(i) {
							case 1:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_DARKCHAPTER_1_ID", null);
								break;
							case 2:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_DARKCHAPTER_2_ID", null);
								break;
							case 3:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_DARKCHAPTER_3_ID", null);
								break;
							case 4:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_DARKCHAPTER_4_ID", null);
								break;
							case 5:	
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_DARKCHAPTER_5_ID", null);
								break;
							case 6:
								GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_DARKCHAPTER_6_ID", null);
								break;
							default:
								break;
						}
					}
					
					StartCoroutine(NetworkManager.Instance.UpdateDarkChapterLeaderboard(i, GetLevelMedal.GetDarkChapterTotalTime(i)));
					StartCoroutine(NetworkManager.Instance.SaveUserInfo("darkchapter" + i + "time", GetLevelMedal.GetDarkChapterTotalTime(i).ToString("00.00")));
					
					PlayerPrefs.SetInt("Chapter" + i + "XFinished",1);
				} else {
					if (PlayerPrefs.GetInt("Chapter" + i + "XFinished",0) == 1) {
						PlayerPrefs.SetInt("Chapter" + i + "XFinished",0);
					}
				}
			}//end chapters for
			
			//end tutorial
			if (GetLevelMedal.GetMedalOnLevel(NetworkManager.AdsLevel) > 0 && PlayerPrefs.GetInt("TutorialFinished",0) != 1) {
				PlayerPrefs.SetInt("TutorialFinished", 1);
			}
		}
	}
	
	/// <summary>
	/// Ignored until waitToRestart is set. Share panel and recording state are reset first. With a
	/// stored life (a missing Lives key counts as 0 here) or unlimited lives, menuButtonPressed
	/// stops the replay and colour loops and RestartAnimate runs. On a DNF with limited lives, the
	/// life panel is shrunk so it can animate back. Without lives the life menu opens instead.
	/// </summary>
	public void RestartButtonPressed () {
		
		if (waitToRestart) {
			if (PlayerPrefs.GetInt("Sound", 0) == 0) {
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			
			FadeRGB();
			
			showDNFFirst = false;
			
			PowerupManager.timeActive = false;
			PowerupManager.shieldActive = false;
			
			if (sharePanel.activeInHierarchy) {
				sharePanel.SetActive(false);
				
				foreach(GameObject sButton in shareButtons) {
					sButton.SetActive(true);
				}
			}
			
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("LevelRestart", "Level", "Level" + LevelLoader.LevelName);
			}
			FlurryAgent.Instance.logEvent("Level | LevelRestart");
			Kochava.FireEvent("Restarts", "Level " + LevelLoader.LevelName);
			
			if (isRecording) {
				isRecording = false;
				Everyplay.StopRecording();
				
				Everyplay.UploadDidStart -= UploadDidStart;
				Everyplay.UploadDidProgress -= UploadDidProgress;
				Everyplay.UploadDidComplete -= UploadDidComplete;
				Everyplay.RecordingStarted -= RecordingStarted;
				Everyplay.RecordingStopped -= RecordingStopped;
			}
			
			fromMenu = false;
			
			replayText.SetActive(false);
			if (PlayerPrefs.GetInt("Lives") >= 1 || PlayerPrefs.GetInt("UnlimitedLives", 0) == 1) {
				
				menuButtonPressed = true;
			
				if (DNF) {
					if (PlayerPrefs.GetInt("UnlimitedLives", 0) != 1) {
						lifePanel.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
						lifePanel.transform.localPosition = new Vector3(-60f, -60f, 0f);
					}
				}
				
				StartCoroutine(RestartAnimate());
				
			} else {
				LifeButtonPressed();
			}
		}
	}

	/// <summary>
	/// Timeline: the reset and StartAgainDelay happen at once; effects are skipped because
	/// menuButtonPressed is set, but StartFix and PauseReplay are scheduled for 0.5 s. The board
	/// scale set by SkipPressed goes back to 1 and the summary zooms to 3x. At 0.5 s power-ups and
	/// zoom are reset, and finished and DNF are cleared. At 0.8 s a new recording starts. At 1.0 s
	/// the summary hides and the run flags clear. At 1.2 s menuButtonPressed is cleared.
	/// </summary>
	IEnumerator RestartAnimate () {
		
		CancelInvoke("changeColor");
		StartCoroutine(StartColorFade());
		Timer.totalSeconds = 0f;
		Timer.totalMSeconds = 0f;
		longestRun = 0f;
		heatmapCoords = string.Empty;
		deathCoords = string.Empty;
		playerCoords = string.Empty;
		finishEnemyReplay = false;
		startDelay = true;
		
		StartAgainDelay();
		
		PowerupManager.shieldActive = false;
		PowerupManager.timeActive = false;
		
		CharChange[] chars = FindObjectsOfType(typeof(CharChange)) as CharChange[];
		foreach(CharChange sprite in chars) {
			sprite.Unfinished();
		}
		
		StartColorChange[] schars = FindObjectsOfType(typeof(StartColorChange)) as StartColorChange[];
		foreach(StartColorChange sprites in schars) {
			sprites.Unfinished();
		}
	
		Timer.slowTime = false;
		if (Util.isTablet()  || (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") < 2)) {
			iTween.ScaleTo(boardPanel, iTween.Hash("scale", Vector3.one, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo, "time", 1.0f));
		}
		iTween.ScaleTo(mainPanel, iTween.Hash("scale", new Vector3(3,3,3), "islocal", true, "easetype", iTween.EaseType.easeInOutExpo, "time", 1.0f));
		yield return new WaitForSeconds(0.5f);
		
		// Power-ups are re-armed only after the tutorial is finished, or from level 5 on.
		if (PlayerPrefs.GetInt("TutorialFinished",0) == 1 || LevelLoader.LevelName >= 5) {
			puManager.ShieldInitialize();
			puManager.TimeInitialize();
		}
		if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 2) {
			zoomController.MoveToStart();
		}
		
		if (isChallenge) {
			challengeSprite.SetActive(true);
		} else {
			challengeSprite.SetActive(false);
		}
		
		pauseSprite.gameObject.SetActive(true);
		TweenAlpha.Begin(pauseSprite.gameObject, 0.5f, 1f);
		Finish.finished = false;
		DNF = false;
		
		yield return new WaitForSeconds(0.3f);
		
		if (Everyplay.IsRecordingSupported()) {
			StartCoroutine(StartVideoReplayImmediate());
		}
		
		yield return new WaitForSeconds(0.2f);
		
		if (!Util.isTablet()) {
			zoomButton.SetActive(true);
		}
		
		mainPanel.SetActive(false);
		menuMoving = false;
		waitToRestart = false;
		DeathCollide.deathFinal = false;
		yield return new WaitForSeconds(0.2f);
		menuButtonPressed = false;
	}
	
	/// <summary>
	/// Clears menuMoving after one second, so the summary can open again.
	/// </summary>
	IEnumerator MenuReset() {
		yield return new WaitForSeconds(1f);
		menuMoving = false;
	}
}
