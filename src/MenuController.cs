/*
 * Runs the main menu scene of a level-based game. It builds the chapter carousel and moves between
 * the title, chapter select, level list, level detail, settings, trophies, trails, lives,
 * leaderboard, sign-in and challenge screens. It also applies in-app purchase results to
 * PlayerPrefs. The visible screen is tracked in the string currentMenuShowing, with
 * previousMenuShown as the way back from overlays, and the static menuMoving flag works as a lock:
 * guarded button handlers set it and do nothing while it is set, and transition coroutines or
 * delayed Invoke helpers clear it when their tweens finish. Most persistent state lives in
 * PlayerPrefs keys such as Sound, Music, VIP, RemoveAds and Lives, read again at each decision.
 * Start restores layout from those keys and from statics left by the game scene, then plays the
 * intro or jumps to level select or the challenge panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {
	public static List<object> scores;
	public static List<object> requests;
	/// <summary>
	/// Filled from the Facebook /me response by APICallback; it stays null until a Graph call
	/// succeeds, so readers must allow for null.
	/// </summary>
	public static List<object> friends = null;
	/// <summary>
	/// Profile fields parsed by Util.DeserializeJSONProfile from the same response as friends; it
	/// is replaced on each successful APICallback and null before the first.
	/// </summary>
	public static Dictionary<string, string> profile = null;
	public GameObject titlePanel;
	public GameObject playPanel;
	public GameObject settingsPanel;
	public GameObject levelSelectedPanel;
	public GameObject trailsPanel;
	public GameObject vipPanel;
	public GameObject leaderboardPanel;
	public GameObject transitionPanel;
	public GameObject credits;
	public GameObject loadingLabel;
	public UISprite musicSprite;
	public UISprite soundSprite;
	public UILabel versionNumber;
	public UILabel idNumber;
	/// <summary>
	/// Level the game scene was left from; 0 means a fresh menu open. Values above 1000 denote dark
	/// levels, so ChapterSelected opens the dark list. ChapterSelected sets it back to 0 once the
	/// return transition is done, and the challenge path in Start clears it at once.
	/// </summary>
	public static int cameFromLevel = 0;
	/// <summary>
	/// Read only by ChapterSelected: when true, the beat-chapter sequence (back to chapter select
	/// and scroll to the next page) is skipped even if beatChapterAnim is set.
	/// </summary>
	public static bool cameFromLevelDark = false;
	public GameObject backgroundArrowPanel;
	public GameObject chapterSelectPanel;
	public GameObject chapterSelectScrollview;
	/// <summary>
	/// Lock shared by every menu transition: guarded handlers check it, set it, and leave the
	/// clearing to a coroutine's last step or to MenuResetIntro, MenuFix or MenuReset. Any new path
	/// that sets it needs a matching clear, or every guarded button stays inert until the next
	/// Start.
	/// </summary>
	public static bool menuMoving;
	public static int mostRecentLevel = 0;
	public GameObject challengeButton;
	public GameObject chapterObjectPrefab;
	public UIGrid chapterObjectGrid;
	public GameObject moreLevelsPrefab;
	/// <summary>
	/// Main-screen widgets faded out when another screen opens and faded back in on return.
	/// Elements 7 and 8 get their own layout from Everyplay recording support and the VIP flag, so
	/// the array needs at least nine entries.
	/// </summary>
	public GameObject[] settingsFade;
	/// <summary>
	/// Element 0 is the back button that slides in for sub-screens, and element 1 is hidden after a
	/// chapter unlock purchase. Loops elsewhere pick entries by object name, skipping names
	/// containing Back or UnlockChapter, so renaming those objects changes which buttons move.
	/// </summary>
	public GameObject[] chapterSelectBottomButtons;
	/// <summary>
	/// Totals rebuilt by CalculateAllMedals from normal levels; dark levels only add to
	/// totalNoMedals in these fields, and their medal counts go to separate PlayerPrefs keys.
	/// </summary>
	public int totalAllMedals;
	public int totalNoMedals;
	public int totalBronzeMedals;
	public int totalSilverMedals;
	public int totalGoldMedals;
	public LevelSelectController levelSelector;
	public GameObject levelSelectPanel;
	public GameObject lifePanel;
	public GameObject lifeMenuPanel;
	/// <summary>
	/// Set in Start from device memory and left public for other scripts to read.
	/// </summary>
	public static bool lowMemory = false;
	public GameObject trophyPanel;
	public GameObject[] trophyBottomButtons;
	public UILabel loginoutButtonLabel;
	public UITexture profilePicture;
	private bool syncing = false;
	public UISprite backgroundColor;
	/// <summary>
	/// Background tints indexed by chapter minus one. Start replaces this with a new ten-slot array
	/// and fills entries 0 to 6, so inspector values are discarded and slots 7 to 9 stay at the
	/// default color.
	/// </summary>
	public Color[] colors;
	/// <summary>
	/// Index into colors for the idle background cycle driven by changeColor.
	/// </summary>
	private int count;
	private int chapterSelected;
	private int levelSelected;
	public MusicManager musicPlayer;
	public AudioSource buttonClick;
	public AudioSource menuTrans;
	public GameObject removeAdsButton;
	public Transform centerAnchor;
	/// <summary>
	/// Not set true in this class; when it is true, ChapterSelected goes back to chapter select
	/// after the level list appears, scrolls one page on and then clears it.
	/// </summary>
	public static bool beatChapterAnim = false;
	/// <summary>
	/// True from RestoreButtonPressed until FixRestore runs two seconds after a successful restore.
	/// While true, the purchase handlers grant entitlements but skip sounds, notifications,
	/// analytics and listener removal, so every replayed item is processed quietly.
	/// </summary>
	public bool justRestored = false;
	/// <summary>
	/// Chapter number (2 to 6) that UnlockChapterNowPressed buys; a successful chapter purchase
	/// sets it back to 0. Any other value makes UnlockChapterNowPressed start no purchase.
	/// </summary>
	public static int chapterToBuy;
	/// <summary>
	/// Read at the end of AfterLogin: when true a full SyncAllProgress runs after the login. Start
	/// sets it false for an automatic re-login, and AfterLogin always clears it afterwards.
	/// </summary>
	public bool syncNow = false;
	/// <summary>
	/// Set by VIPPressed; while true, Escape on the main menu does not quit.
	/// </summary>
	public bool vipOpen = false;
	public GameObject[] menuIntroButtons;
	private ChromaticAbberation rgbSplit;
	/// <summary>
	/// Name of the screen on display; BackPressed, Update and LeaderboardsPressed switch on exact
	/// values such as Menu, ChapterSelect, LevelSelect, LevelSelected, Settings, Trophies, Trails,
	/// Life and Challenge. changeColor uses a substring test, so any name containing Select stops
	/// the idle color cycle.
	/// </summary>
	public string currentMenuShowing = "Menu";
	/// <summary>
	/// Screen to go back to from overlays such as the life menu, leaderboards and Facebook sign-in;
	/// it is read by CloseLifePressed, LBBackPressed and LoginCallback.
	/// </summary>
	public string previousMenuShown = "Menu";
	/// <summary>
	/// Chapter background instance now shown; FadeToColor and FadeToChallengeColor fade and destroy
	/// it before creating the next one, and BackToMain destroys it.
	/// </summary>
	private GameObject bg;
	/// <summary>
	/// Chapter whose background is showing, with 0 meaning none. FadeToColor returns early when
	/// asked for the same chapter, and PlayPressed resets it to 0 so the first call after Play
	/// always builds a background.
	/// </summary>
	private int lastChapOn = 0;
	/// <summary>
	/// True while the share row is expanded; openers of other screens call SharePressed first so
	/// the row collapses before they run.
	/// </summary>
	private bool opening;
	public GameObject fbIcon;
	public GameObject twIcon;
	public GameObject openShare;
	public UISprite fbButton;
	public GameObject menuBacker;
	public GameObject menuBackerHoriz;
	/// <summary>
	/// Carousel page dots. FadeToColor moves only element 0 along x, while the layout code sets the
	/// y of every dot to 100 without a banner or 160 with one.
	/// </summary>
	public GameObject[] chapterBottomDots;
	/// <summary>
	/// quitTimer grows by 0.01 per frame while the main menu shows, until it reaches 1 after about
	/// 100 frames (about 1.7 s at 60 fps, 3.3 s at 30 fps). Then quitGameNow arms Escape-to-quit,
	/// so Escape only quits once the menu has been up that long.
	/// </summary>
	private bool quitGameNow;
	private float quitTimer;
	public GameObject statsButtonLabel;
	private AGSGameDataMap gameDataMap = null;
	public GameObject workingPanel;

	void Start()
	{
		// Scene lookups that can return null; music calls and FadeRGB check for null before use.
		musicPlayer = FindObjectOfType(typeof(MusicManager)) as MusicManager;
		rgbSplit = FindObjectOfType(typeof(ChromaticAbberation)) as ChromaticAbberation;
		MenuController.menuMoving = false;
		// A Music key of 0 means music is on, because MusicButtonPressed writes 1 for off. Menu
		// music only starts when OBJCPlugin reports that no music is already playing.
		if(musicPlayer != null && PlayerPrefs.GetInt("Music", 0) == 0 && !OBJCPlugin.IsMusicPlaying())
		{
			musicPlayer.FadeInMusic("menu", true);
		}
		// Frees assets no longer referenced by any object before the menu starts instantiating its
		// own prefabs.
		Resources.UnloadUnusedAssets();
		// A stored MaxLives value overrides the compiled default, which is only used as the
		// fallback when the key is absent.
		Constants.MaxLives = PlayerPrefs.GetInt("MaxLives", Constants.MaxLives);
		// Four-way layout of settingsFade elements 7 and 8 by Everyplay recording support and the
		// VIP flag. Without recording support element 7 is hidden; for a non-VIP player with
		// recording support element 7 takes x 325 and element 8 is hidden; VIP always hides
		// vipPanel. The same table appears again in AdsCallback, the remove-ads purchase branch
		// and SyncProgress, so a change here needs copying there.
		if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
		{
			settingsFade[7].SetActive(false);
			settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
			settingsFade[8].SetActive(true);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
		}
		else if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
		{
			settingsFade[7].SetActive(false);
			settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
			settingsFade[8].SetActive(true);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
			vipPanel.SetActive(false);
		}
		else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
		{
			settingsFade[7].SetActive(true);
			settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
			settingsFade[8].SetActive(true);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
			vipPanel.SetActive(false);
		}
		else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
		{
			settingsFade[7].SetActive(true);
			settingsFade[7].transform.localPosition = new Vector3(325, -80, 0);
			settingsFade[8].SetActive(false);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
		}
		// One-time VIP life bonus: 20 is added to MaxLives and read back into Constants, so a
		// stored 5 becomes 25. VIPLivesAwarded stops the bonus from being added again on later
		// launches.
		if(PlayerPrefs.GetInt("VIP", 0) == 1 && PlayerPrefs.GetInt("VIPLivesAwarded", 0) == 0)
		{
			PlayerPrefs.SetInt("MaxLives", Constants.MaxLives+20);
			Constants.MaxLives = PlayerPrefs.GetInt("MaxLives");
			PlayerPrefs.SetInt("VIPLivesAwarded", 1);
		}
		// The RemoveAllAds cheat writes the same RemoveAds key that a purchase writes, so all
		// ad-dependent layout below follows it.
		if(Cheats.RemoveAllAds)
		{
			PlayerPrefs.SetInt("RemoveAds", 1);
		}
		// With the InstaLife cheat, lives recharge instantly. Otherwise the VIP state is sent to
		// the server on every menu start, but only for a logged-in Facebook user.
		if(!Cheats.InstaLife)
		{
			if(PlayerPrefs.GetInt("VIP", 0) == 1)
			{
				if(FB.IsLoggedIn)
				{
					StartCoroutine(NetworkManager.Instance.SaveUserInfo("vip", "true"));
				}
			}
			else
			{
				if(FB.IsLoggedIn)
				{
					StartCoroutine(NetworkManager.Instance.SaveUserInfo("vip", "false"));
				}
			}
		}
		else
		{
			Constants.LifeRechargeInSeconds = 0;
		}
		//Calculate all medals (so players never lose a medal, ever)
		CalculateAllMedals();
		//Turn on the chapters, start build them
		ChapterInit();
		//Coming back from a level? Skip to the level select
		if(cameFromLevel > 0 && !SummaryController.isChallenge)
		{
			// Challenge returns take the next branch, so a positive cameFromLevel alone does not
			// trigger the jump to level select.
			SkipToLevelSelect();
		}
		else if(SummaryController.isChallenge)
		{
			MenuController.menuMoving = false;
			//Come back from a challenge? Let's skip the menu
			SummaryController.isChallenge = false;
			// Cleared so that the rest of Start, such as the intro tweens guarded by cameFromLevel
			// <= 0, treats this as a fresh open; ChallengePressed then runs 0.5 s later over the
			// transition panel.
			MenuController.cameFromLevel = 0;
			transitionPanel.SetActive(true);
			// Setting Challenge here makes the menuMoving = true step near the end of Start skip,
			// so the invoked ChallengePressed is not blocked by the lock.
			currentMenuShowing = "Challenge";
			Invoke("ChallengePressed", 0.5f);
		}
		//Logged in to Facebook before?
		if(FB.IsLoggedIn)
		{
			// Re-login at launch refreshes the profile through OnLoggedIn without asking
			// AfterLogin for a full progress sync.
			syncNow = false;
			OnLoggedIn();
		}
		// This local count hides the color-cycle field and only staggers the intro buttons. Each
		// visible button starts 0.1 s after the one before, beginning at 1.5 s, so the third
		// starts at 1.7 s; inactive buttons take no slot.
		int count = 0;
		foreach(GameObject go in menuIntroButtons)
		{
			if(go.activeInHierarchy)
			{
				float timer = 1.5f+(count*0.1f);
				//If ads are off, move it back down
				if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
				{
					// When no banner shows (tutorial unfinished, ads removed, or ads off) the
					// buttons rise to y 80; otherwise to y 150, leaving room for the banner. The
					// same three-part test works as the banner layout switch throughout this
					// class.
					iTween.MoveTo(go, iTween.Hash("islocal", true, "position", new Vector3(go.transform.localPosition.x, 80, 0), "delay", timer, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
				}
				else
				{
					iTween.MoveTo(go, iTween.Hash("islocal", true, "position", new Vector3(go.transform.localPosition.x, 150, 0), "delay", timer, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
				}
				count++;
			}
		}
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			// Chapter select starts parked offscreen at x 1500, at the y that matches the banner
			// layout, until PlayAnimation slides it in.
			chapterSelectPanel.transform.localPosition = new Vector3(1500, -10, -50);
		}
		else
		{
			chapterSelectPanel.transform.localPosition = new Vector3(1500, 25, -50);
		}
		// systemMemorySize is in megabytes: 800 or less caps the frame rate at 30, sets lowMemory
		// and tells Everyplay; anything larger runs at 60.
		if(SystemInfo.systemMemorySize <= 800)
		{
			Application.targetFrameRate = 30;
			lowMemory = true;
			Everyplay.SetLowMemoryDevice(true);
		}
		else
		{
			Application.targetFrameRate = 60;
			lowMemory = false;
			Everyplay.SetLowMemoryDevice(false);
		}
		// The device event is sent to Kochava once per install, guarded by the DeviceTypeSent key.
		if(PlayerPrefs.GetInt("DeviceTypeSent", 0) != 1)
		{
			Kochava.FireEvent("Device", "Android");
			PlayerPrefs.SetInt("DeviceTypeSent", 1);
		}
		// Play-time achievement. A signed-in Social user gets full progress on Google Play Games
		// once PlayTime reaches 5*60*60 = 18000. Otherwise, if the AGS client is ready, it gets a
		// percentage, so a PlayTime of 9000 reports 50.
		if(Social.localUser.authenticated)
		{
			if(PlayerPrefs.GetInt("PlayTime", 0) >= (5*60*60))
			{	
				GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_TIMEPLAYED", 100, null);
			}
		}
		else
		{
			if(AGSClient.IsServiceReady())
			{
				AGSAchievementsClient.UpdateAchievementProgress("timeplayed", (PlayerPrefs.GetInt("PlayTime", 0)/(5*60*60.0f))*100.0f, 0);
			}
		}
		colors = new Color[10];
		colors[0] = new Color(0.0f/255.0f, 108.0f/255.0f, 168.0f/255.0f); //Blue
		colors[1] = new Color(32.0f/255.0f, 150.0f/255.0f, 85.0f/255.0f); //Green
		colors[2] = new Color(95.0f/255.0f, 72.0f/255.0f, 147.0f/255.0f); //Purple
		colors[3] = new Color(202.0f/255.0f, 172.0f/255.0f, 24.0f/255.0f, 0.9f); //Yellow
		colors[4] = new Color(224.0f/255.0f, 134.0f/255.0f, 26.0f/255.0f); //Orange
		colors[5] = new Color(217.0f/255.0f, 70.0f/255.0f, 56.0f/255.0f); //Red
		colors[6] = new Color(218.0f/255.0f, 104.0f/255.0f, 157.0f/255.0f); //Pink
		// The background starts on colors[0], which matches count 0, the start of the changeColor
		// cycle.
		backgroundColor.color = colors[0];
		versionNumber.text = Constants.VersionNumber;
		idNumber.text = "ID: "+PlayerPrefs.GetString("UID");
		// Music and Sound store 1 for off. A missing key reads as 0, so a new install shows both
		// as on.
		if(PlayerPrefs.GetInt("Music") == 1)
		{
			musicSprite.spriteName = "musicoff";
		}
		else
		{
			musicSprite.spriteName = "musicon";
		}
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			soundSprite.spriteName = "soundoff";
		}
		else
		{
			soundSprite.spriteName = "soundon";
		}
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			// The music and sound toggle buttons sit 70 units higher when a banner shows;
			// SettingsPressed repeats this placement every time settings opens.
			musicSprite.transform.parent.transform.localPosition = new Vector3(-110, 230, 0);
			soundSprite.transform.parent.transform.localPosition = new Vector3(-110, 80, 0);
		}
		else
		{
			musicSprite.transform.parent.transform.localPosition = new Vector3(-110, 300, 0);
			soundSprite.transform.parent.transform.localPosition = new Vector3(-110, 150, 0);
		}
		// The lock stays on through the intro; MenuResetIntro, invoked below after 2 s, releases
		// it.
		if(currentMenuShowing != "Challenge") MenuController.menuMoving = true;
		// The intro runs for a fresh open, or for a return from level 1 without a medal. That is
		// the same case in which SkipToLevelSelect returns early, so the title screen shows
		// normally.
		if(cameFromLevel <= 0 || (cameFromLevel == 1 && GetLevelMedal.GetMedalOnLevel(1) == 0))
		{
			// The challenge button slides to x 110 only when the server has a challenge level and
			// the device has a network; other code treats a positive x as the button being shown.
			if(NetworkManager.ChallengeLevel > 0 && Application.internetReachability != NetworkReachability.NotReachable)
			{
				iTween.MoveTo(challengeButton, iTween.Hash("islocal", true, "position", new Vector3(110, challengeButton.transform.localPosition.y, 0), "delay", 1.5f, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
			}
			iTween.ScaleTo(playPanel, iTween.Hash("scale", new Vector3(1, 1, 1), "easetype", iTween.EaseType.easeOutElastic, "time", 0.75f, "delay", 0.25f));
			if(currentMenuShowing != "Challenge")
			{
				if(NetworkManager.UseLiveSystem)
				{
					iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 1));
				}
				iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f, "delay", 1));
			}
		}
		// MenuResetIntro frees the lock once the intro tweens (delays of up to 1.5 s plus 0.5 s)
		// are done, and the first background color change starts after 1 s.
		Invoke("MenuResetIntro", 2f);
		Invoke("changeColor", 1.0f);
		// The trail panel is initialised on every menu start, even while it is hidden.
		trailsPanel.GetComponent<TrailPanelController>().Init();
		// Arms a rate prompt for the next launch: after chapter 1 for players not yet reminded, or
		// after chapter 3 for players who were reminded. This class never sets RateNow; ShowRate
		// clears both flags.
		if(PlayerPrefs.GetInt("Chapter1Finished", 0) == 1 && PlayerPrefs.GetInt("RateRemind", 0) != 1)
		{
			if(PlayerPrefs.GetInt("RateNextLaunch", 0) != 1)
			{
				PlayerPrefs.SetInt("RateNextLaunch", 1);
			}
		}
		else if(PlayerPrefs.GetInt("Chapter3Finished", 0) == 1 && PlayerPrefs.GetInt("RateRemind", 0) == 1 && PlayerPrefs.GetInt("RateNextLaunch", 0) != 1)
		{
			PlayerPrefs.SetInt("RateNextLaunch", 1);
		}
		// The rate panel shows 2 s after start, once the intro has begun, and only if RateNow is
		// set and the player has not rated already.
		if(PlayerPrefs.GetInt("RatedAlready", 0) != 1 && PlayerPrefs.GetInt("RateNow", 0) == 1)
		{
			Invoke("ShowRate", 2);
		}
		if(GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogScreen("MainMenu");
		}
		// The stored random name is sent to the server once per install for a logged-in user,
		// guarded by the SentRandomName key.
		if(FB.IsLoggedIn && !PlayerPrefs.HasKey("SentRandomName"))
		{
			PlayerPrefs.SetInt("SentRandomName", 1);
			StartCoroutine(NetworkManager.Instance.SaveUserInfo("randomName", PlayerPrefs.GetString("RandomName")));
		}
		// IAP setup is retried on each menu start until NetworkManager reports it ready; purchase
		// buttons do nothing until then.
		if(!NetworkManager.IAPReady)
		{
			if(NetworkManager.Instance != null)
			{
				NetworkManager.Instance.InitIAP();
			}
		}
	}

	/// <summary>
	/// iTween calls this by name through the onupdate key in FadeRGB, so renaming it silently stops
	/// the effect from animating.
	/// </summary>
	private void updateChargeAmount(float newValue)
    {
        rgbSplit.ChromaticAberration = newValue;
    }

	/// <summary>
	/// Button feedback: sets the chromatic aberration to 0.75 and eases it to 0.15 over 0.5 s. It
	/// is skipped when the effect is missing or disabled, so callers need not check.
	/// </summary>
	public void FadeRGB()
	{
		if(rgbSplit != null && rgbSplit.enabled)
		{
			rgbSplit.ChromaticAberration = 0.75f;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.75f, "to", 0.15f, "time", 0.5f, "onupdate", "updateChargeAmount", "easetype", iTween.EaseType.easeOutExpo));
		}
	}
	
	/// <summary>
	/// Clears both rate flags before showing, so one arming gives one prompt. It hides the main
	/// widgets as other screen openers do and places the RateMePanel prefab under centerAnchor at z
	/// -1.
	/// </summary>
	void ShowRate()
	{
		PlayerPrefs.SetInt("RateNextLaunch", 0);
		PlayerPrefs.SetInt("RateNow", 0);
		Invoke("HideTitle", 0.25f);
		foreach(GameObject go in settingsFade)
		{
			TweenAlpha.Begin(go, 0.25f, 0);
		}
		// A positive x means the challenge button has slid in (Start and BackToMain move it to x
		// 110); only then is it faded, so a hidden button is not touched.
		if(challengeButton.transform.localPosition.x > 0)
		{
			TweenAlpha.Begin(challengeButton, 0.25f, 0);
		}
		// y 80 is the life panel's hidden slot and -80 its shown slot; every opener sends it to 80
		// and every return path brings it back to -80.
		iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
		GameObject go2 = Instantiate(Resources.Load("Prefabs/RateMePanel")) as GameObject;
		go2.transform.parent = centerAnchor;
		go2.transform.localScale = Vector3.one;
		go2.transform.localPosition = new Vector3(0, 0, -1);
	}

	/// <summary>
	/// Called by name through Invoke from many openers, after the main widgets have had time to
	/// fade.
	/// </summary>
	private void HideTitle()
	{
		titlePanel.SetActive(false);
	}
	
	/// <summary>
	/// Idle background cycle. Each call moves count through 1, 2, 3, 4, 5 and back to 0, tweens to
	/// that color over 3 s and schedules itself again, so indices 0 to 5 are used and index 6 is
	/// never reached. It stops on any screen whose name contains Select, and chapter code cancels
	/// it with CancelInvoke before setting its own tint.
	/// </summary>
	void changeColor()
	{
		if(currentMenuShowing.Contains("Select"))
		{
			return;
		}
		count++;
		if(count == 6)
		{
			count = 0;
		}
		TweenColor.Begin(backgroundColor.gameObject, 3.0f, colors[count]);
		Invoke("changeColor", 3.0f);
	}
	
	/// <summary>
	/// Shows the background for carousel page colorIndex, which is chapter colorIndex+1: it moves
	/// the page dot, swaps in the chapter background prefab and tints backgroundColor. The
	/// lastChapOn check makes repeat calls for the same page do nothing.
	/// </summary>
	public IEnumerator FadeToColor(int colorIndex)
	{
		backgroundArrowPanel.SetActive(false);
		int chapter = colorIndex+1;
		if(chapter == lastChapOn)
		{
			yield break;
		}
		lastChapOn = chapter;
		// The dot x is -125 + 50*(chapter-1), so chapter 4 gives 25; chapters outside 1 to 6 fall
		// back to the first slot.
		int dotX = -125;
		switch(chapter)
		{
			case 1:
				dotX = -125;
				break;
			case 2:
				dotX = -75;
				break;
			case 3:
				dotX = -25;
				break;
			case 4:
				dotX = 25;
				break;
			case 5:
				dotX = 75;
				break;
			case 6:
				dotX = 125;
				break;
			default:
				dotX = -125;
				break;
		}
		chapterBottomDots[0].transform.localPosition = new Vector3(dotX, chapterBottomDots[0].transform.localPosition.y, chapterBottomDots[0].transform.localPosition.z);
		// The fade and the destroy both need an old background; the 0.1 s wait between them lets
		// the 0.1 s fade finish before Destroy removes it.
		if(bg != null)
		{
			TweenAlpha.Begin(bg, 0.1f, 0);
		}
		if(bg != null)
		{
			yield return new WaitForSeconds(0.1f);
			Destroy(bg);
		}
		// Loads Prefabs/BGs/CH<chapter>Panel, so each chapter needs a prefab at that path. The new
		// background is parented beside the trails panel.
		GameObject go = Instantiate(Resources.Load("Prefabs/BGs/CH"+chapter+"Panel")) as GameObject;
		go.transform.parent = trailsPanel.transform.parent;
		bg = go;
		// Chapter 2's background alone is turned 12 degrees and scaled by 1.5; all others are
		// reset to no rotation and unit scale.
		if(chapter == 2)
		{
			go.transform.localRotation = Quaternion.Euler(0, 0, 12);
			go.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else
		{
			go.transform.localRotation = Quaternion.Euler(0, 0, 0);
			go.transform.localScale = Vector3.one;
		}
		go.transform.localPosition = new Vector3(0, 0, 600);
		TweenAlpha.Begin(go, 0.2f, 1);
		// Stops the idle cycle and destroys its running color tweens, so an old tween cannot
		// overwrite the chapter tint set below.
		CancelInvoke("changeColor");
		//Old color revert
		UITweener[] tweens = backgroundColor.gameObject.GetComponents<UITweener>();
		foreach(UITweener tween in tweens)
		{
			Destroy(tween);
		}
		yield return new WaitForSeconds(0.1f);
		// Returning from a level the tint is set almost at once (0.01 s); a normal swipe fades it
		// over 0.2 s.
		if(cameFromLevel > 0)
		{
			TweenColor.Begin(backgroundColor.gameObject, 0.01f, colors[colorIndex]);
		}
		else 
		{
			TweenColor.Begin(backgroundColor.gameObject, 0.2f, colors[colorIndex]);
		}
	}

	/// <summary>
	/// Same background swap as FadeToColor, but colorIndex is the chapter number itself: the prefab
	/// is CH&lt;colorIndex&gt; and the color is colors[colorIndex-1]. There is no page dot and no
	/// same-chapter check, and a dark challenge gets a fixed grey 0.2 instead of the chapter color.
	/// </summary>
	public IEnumerator FadeToChallengeColor(int colorIndex, bool dark)
	{
		backgroundArrowPanel.SetActive(false);
		if(bg != null)
		{
			TweenAlpha.Begin(bg, 0.1f, 0);
		}
		if(bg != null)
		{
			yield return new WaitForSeconds(0.1f);
			Destroy(bg);
		}
		GameObject go = Instantiate(Resources.Load("Prefabs/BGs/CH"+colorIndex+"Panel")) as GameObject;
		go.transform.parent = trailsPanel.transform.parent;
		bg = go;
		if(colorIndex == 2)
		{
			go.transform.localRotation = Quaternion.Euler(0, 0, 12);
			go.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else
		{
			go.transform.localRotation = Quaternion.Euler(0, 0, 0);
			go.transform.localScale = Vector3.one;
		}
		go.transform.localPosition = new Vector3(0, 0, 600);
		TweenAlpha.Begin(go, 0.2f, 1);
		CancelInvoke("changeColor");
		//Old color revert
		UITweener[] tweens = backgroundColor.gameObject.GetComponents<UITweener>();
		foreach(UITweener tween in tweens)
		{
			Destroy(tween);
		}
		yield return new WaitForSeconds(0.1f);
		if(!dark)
		{
			TweenColor.Begin(backgroundColor.gameObject, 0.2f, colors[colorIndex-1]);
		}
		else
		{
			TweenColor.Begin(backgroundColor.gameObject, 0.2f, new Color(0.2f, 0.2f, 0.2f));
		}
	}

	/// <summary>
	/// Rebuilds medal totals from GetLevelMedal and writes the gold, silver and bronze totals for
	/// normal and dark levels to PlayerPrefs. Chapter i covers levels (i*20)-19 to i*20, so chapter
	/// 2 is 21 to 40, and its dark levels add 1000, giving 1021 to 1040. A medal value of 0 is
	/// skipped, 1 counts toward totalNoMedals, and 2, 3 and 4 count toward bronze, silver and gold;
	/// other values are ignored.
	/// </summary>
	private void CalculateAllMedals()
	{
		totalAllMedals = 0;
		totalNoMedals = 0;
		totalBronzeMedals = 0;
		totalSilverMedals = 0;
		totalGoldMedals = 0;
		int darkBronze = 0;
		int darkSilver = 0;
		int darkGold = 0;
		for(int i = 1; i <= Constants.totalChapters; i++)
		{
			//Low = Low bound, High = High bound
			int low = (i*20)-19;
			int high = (i*20);
			for(int j = low; j <= high; j++)
			{
				switch(GetLevelMedal.GetMedalOnLevel(j))
				{
				case 0:
					break;
				case 1:
					totalAllMedals++;
					totalNoMedals++;
					break;
				case 2:
					totalAllMedals++;
					totalBronzeMedals++;
					break;
				case 3:
					totalAllMedals++;
					totalSilverMedals++;
					break;
				case 4:
					totalAllMedals++;
					totalGoldMedals++;
					break;
				default:
					break;
				}
			}
			//Dark
			for(int k = 1000+low; k <= 1000+high; k++)
			{
				switch(GetLevelMedal.GetMedalOnLevel(k))
				{
				case 0:
					break;
				case 1:
					totalNoMedals++;
					break;
				case 2:
					darkBronze++;
					break;
				case 3:
					darkSilver++;
					break;
				case 4:
					darkGold++;
					break;
				default:
					break;
				}
			}
		}
		// Only these six totals are persisted; totalAllMedals and totalNoMedals stay in fields,
		// and the log line covers normal levels only.
		PlayerPrefs.SetInt("TotalGold", totalGoldMedals);
		PlayerPrefs.SetInt("TotalSilver", totalSilverMedals);
		PlayerPrefs.SetInt("TotalBronze", totalBronzeMedals);
		PlayerPrefs.SetInt("TotalDarkGold", darkGold);
		PlayerPrefs.SetInt("TotalDarkSilver", darkSilver);
		PlayerPrefs.SetInt("TotalDarkBronze", darkBronze);
		Debug.Log("Medals: "+totalAllMedals+" | Gold: "+totalGoldMedals+" | Silver: "+totalSilverMedals+" | Bronze: "+totalBronzeMedals);
	}
	
	//Make the levels! (Chapters)
	public void ChapterInit()
	{
		// Creates one carousel page per chapter, numbered from 1, and then a trailing more-levels
		// page. Reposition lays them out in the grid, and the panel is hidden until PlayAnimation
		// or SkipToLevelSelect turns it on. Each call adds a full new set of pages.
		for(int i = 1; i <= Constants.totalChapters; i++)
		{
			GameObject chapterObject = Instantiate(chapterObjectPrefab) as GameObject;
			chapterObject.transform.parent = chapterObjectGrid.transform;
			chapterObject.transform.localScale = Vector3.one;
			chapterObject.transform.localPosition = Vector3.zero;
			chapterObject.GetComponent<ChapterObjectController>().chapter = i;
		}
		GameObject chapterMore = Instantiate(moreLevelsPrefab) as GameObject;
		chapterMore.transform.parent = chapterObjectGrid.transform;
		chapterMore.transform.localScale = Vector3.one;
		chapterMore.transform.localPosition = Vector3.zero;
		chapterObjectGrid.Reposition();
		chapterSelectPanel.SetActive(false);
	}
	
	/// <summary>
	/// Used by Start when coming back from a level. It runs PlayPressed to build chapter select
	/// behind the transition panel, then opens the level list for that level's chapter. A return
	/// from level 1 with no medal stays on the title screen instead.
	/// </summary>
	private void SkipToLevelSelect()
	{
		if(cameFromLevel == 1 && GetLevelMedal.GetMedalOnLevel(1) == 0)
		{
			return;
		}
		transitionPanel.SetActive(true);
		// PlayPressed is not blocked here because Start cleared menuMoving at its top.
		PlayPressed();
		chapterSelectPanel.SetActive(true);
		// ChapterSelected runs even though PlayPressed has just set the lock, because its guard
		// also passes whenever cameFromLevel is above 0.
		StartCoroutine(ChapterSelected(GetLevelMedal.GetChapterForLevel(cameFromLevel)));
	}

	public void ReplayPressed()
	{
		// Opens the Everyplay replay feed only on devices that support recording; otherwise the
		// button does nothing.
		if(Everyplay.IsRecordingSupported())
		{
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogSocial("Everyplay", "ViewAllReplays", "Menu");
				GoogleAnalytics.LogEvent("ViewAllReplays", "Everyplay", "Menu");
			}
			FlurryAgent.Instance.logEvent("Everyplay | ViewedAllReplays");
			Everyplay.ShowWithPath("/feed/game");
		}
	}

	/// <summary>
	/// Play button. When level 1 already has a medal it opens chapter select through PlayAnimation;
	/// a first-time player goes straight into level 1 through LoadLevelOne, with the chapter 1
	/// music. lastChapOn is reset so the next FadeToColor call always builds a background.
	/// </summary>
	public void PlayPressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			lastChapOn = 0;
			if(opening)
			{
				SharePressed();
			}
			// The effect and the click are skipped when called from SkipToLevelSelect
			// (cameFromLevel > 0), so the return from a level is silent.
			if(cameFromLevel <= 0)
			{
				FadeRGB();
			}
			if(PlayerPrefs.GetInt("Sound", 0) == 0 && cameFromLevel <= 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			CancelInvoke("changeColor");
			UITweener[] tweens3 = backgroundColor.gameObject.GetComponents<UITweener>();
			foreach(UITweener tween in tweens3)
			{
				Destroy(tween);
			}
			if(GetLevelMedal.GetMedalOnLevel(1) > 0)
			{
				StartCoroutine(PlayAnimation());
			}
			else
			{
				if(musicPlayer != null && PlayerPrefs.GetInt("Music", 0) == 0 && !OBJCPlugin.IsMusicPlaying())
				{
					musicPlayer.FadeNewMusic("ch1");
				}
				StartCoroutine(LoadLevelOne());
			}
		}
	}

	//Load the level! (Levels)
	IEnumerator LoadLevelOne()
	{
		// Stops the idle color cycle, puts the chapter 1 background under the UI camera, fades the
		// main widgets and shows the loading label. After 0.5 s it sets LevelLoader.LevelName to
		// 1, clears the lock and loads the Game scene.
		CancelInvoke("changeColor");
		UITweener[] tweens3 = backgroundColor.gameObject.GetComponents<UITweener>();
		foreach(UITweener tween in tweens3)
		{
			Destroy(tween);
		}
		yield return new WaitForSeconds(0.1f);
		backgroundArrowPanel.SetActive(false);
		GameObject go = Instantiate(Resources.Load("Prefabs/BGs/CH1Panel")) as GameObject;
		go.transform.parent = UICamera.currentCamera.transform;
		go.transform.localPosition = new Vector3(0, 0, 600);
		go.transform.localScale = Vector3.one;
		TweenAlpha.Begin(go, 0.2f, 1);
		if(challengeButton.transform.localPosition.x > 0)
		{
			TweenAlpha.Begin(challengeButton, 0.1f, 0);
		}
		foreach(GameObject go2 in settingsFade)
		{
			TweenAlpha.Begin(go2, 0.25f, 0);
		}
		Invoke("HideTitle", 0.25f);
		TweenColor.Begin(backgroundColor.gameObject, 0.2f, colors[0]);
		iTween.MoveTo(vipPanel, iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.1f));
		iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
		//Show the loading label
		loadingLabel.SetActive(true);
		// The loading label is hidden for the ja, ko, zh-T and zh-S languages and faded in for
		// every other language.
		if(LocalizationController.Instance().SelectedLanguage == "ja" || LocalizationController.Instance().SelectedLanguage == "ko" || LocalizationController.Instance().SelectedLanguage == "zh-T" || LocalizationController.Instance().SelectedLanguage == "zh-S")
		{
			loadingLabel.SetActive(false);
		}
		else
		{
			loadingLabel.SetActive(true);
			TweenAlpha.Begin(loadingLabel, 0.2f, 1);
		}
		// Leaves fromMenu true and isChallenge false on SummaryController for the game scene to
		// read.
		SummaryController.fromMenu = true;
		SummaryController.isChallenge = false;
		LevelLoader.LevelName = 1;
		yield return new WaitForSeconds(0.5f);
		MenuController.menuMoving = false;
		Application.LoadLevel("Game");
	}
	
	/// <summary>
	/// Opens the level list for one chapter. The guard passes when the menu is idle, or on any
	/// return from a level even while locked, because SkipToLevelSelect calls this right after
	/// PlayPressed has set the lock.
	/// </summary>
	public IEnumerator ChapterSelected(int chapter)
	{
		if(!MenuController.menuMoving || cameFromLevel > 0)
		{
			MenuController.menuMoving = true;
			chapterSelected = chapter;
			currentMenuShowing = "LevelSelect";
			if(PlayerPrefs.GetInt("Sound", 0) == 0 && cameFromLevel <= 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			if(cameFromLevel > 0)
			{
				// On a return the carousel springs straight to the chapter page at offset
				// (chapter-1)*-450, so chapter 3 gives -900. On a normal tap the horizontal backer
				// slides out to x 2500 instead and is parked by HideBackerHoriz.
				SpringPanel.Begin(chapterSelectScrollview, new Vector3((chapter-1)*-450, 0, 0), 10);
			}
			else
			{
				iTween.Stop(menuBackerHoriz);
				//Instant close
				if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
				{
					iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
				}
				else
				{
					iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 35, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
				}
				Invoke("HideBackerHoriz", 0.5f);
				FadeRGB();
			}
			TweenAlpha.Begin(chapterSelectPanel, 0.05f, 0);
			CancelInvoke("changeColor");
			UITweener[] tweens3 = backgroundColor.gameObject.GetComponents<UITweener>();
			foreach(UITweener tween in tweens3)
			{
				Destroy(tween);
			}
			yield return new WaitForSeconds(0.1f);
			if(cameFromLevel <= 0)
			{
				TweenColor.Begin(backgroundColor.gameObject, 0.2f, colors[chapter-1]);
			}
			backgroundArrowPanel.SetActive(false);
			iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
			levelSelectPanel.SetActive(true);
			// A cameFromLevel above 1000 means the player came from a dark level, so the dark
			// level list is shown.
			if(cameFromLevel > 1000)
			{
				levelSelector.Init(chapter, true);
			}
			else
			{
				levelSelector.Init(chapter, false);
			}
			yield return new WaitForSeconds(0.2f);
			TweenAlpha.Begin(levelSelectPanel, 0.2f, 1);
			yield return new WaitForSeconds(0.5f);
			// The tint is set again almost at once after the fade-in: the chapter color for a
			// normal return, grey 0.2 for a dark one (1000 and above).
			if(cameFromLevel > 0 && cameFromLevel < 1000)
			{
				TweenColor.Begin(backgroundColor.gameObject, 0.01f, colors[chapter-1]);
			}
			else if(cameFromLevel >= 1000)
			{
				TweenColor.Begin(backgroundColor.gameObject, 0.01f, new Color(0.2f, 0.2f, 0.2f));
			}
			// The transition panel fades now unless the beat-chapter sequence below still needs
			// it, in which case that sequence fades it.
			if(cameFromLevel > 0 && !MenuController.beatChapterAnim)
			{
				TweenAlpha.Begin(transitionPanel, 0.2f, 0);
			}
			// Cleared before the beat-chapter branch, so BackPressed and later guarded calls take
			// their normal, non-return paths.
			cameFromLevel = 0;
			// After finishing a normal chapter the view goes back to chapter select, the
			// transition panel fades, and unless this was the last chapter the carousel scrolls
			// one page on. The offset is chapter*-450 because the next chapter is page chapter+1,
			// so after chapter 2 it is -900.
			if(MenuController.beatChapterAnim && !MenuController.cameFromLevelDark)
			{
				BackPressed();
				yield return new WaitForSeconds(0.5f);
				TweenAlpha.Begin(transitionPanel, 0.2f, 0);
				if(chapter < Constants.totalChapters)
				{
					yield return new WaitForSeconds(1.0f);
					SpringPanel.Begin(chapterSelectScrollview, new Vector3((chapter)*-450, 0, 0), 10);
				}
				MenuController.beatChapterAnim = false;
				yield return new WaitForSeconds(0.5f);
			}
			MenuController.menuMoving = false;
			yield return new WaitForSeconds(0.3f);
			// The transition panel is switched off 0.3 s after the lock is released, once its fade
			// has finished.
			transitionPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the detail panel for one level. The vertical backer drops in from y 1500, the
	/// leaderboard and life panels slide to their shown slots, and the bottom buttons other than
	/// Back leave. After the fades those buttons and the level list are switched off. levelSelected
	/// is kept so LBBackPressed, CloseLifePressed and SyncProgress can Init the panel again.
	/// </summary>
	public IEnumerator LevelSelected(int level)
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			levelSelected = level;
			currentMenuShowing = "LevelSelected";
			iTween.Stop(menuBacker);
			menuBacker.transform.localRotation = Quaternion.Euler(0, 0, 0);
			menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
			menuBacker.SetActive(true);
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			FadeRGB();
			iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
			if(NetworkManager.UseLiveSystem)
			{
				iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
			}
			TweenAlpha.Begin(levelSelectPanel, 0.1f, 0);
			foreach(GameObject go in chapterSelectBottomButtons)
			{
				if(!go.transform.name.Contains("Back"))
				{
					TweenPosition.Begin(go, 0.1f, new Vector3(go.transform.localPosition.x, -80, go.transform.localPosition.z));
				}
			}
			levelSelectedPanel.SetActive(true);
			levelSelectedPanel.GetComponent<LevelSelectedController>().Init(level);
			yield return new WaitForSeconds(0.3f);
			TweenAlpha.Begin(levelSelectedPanel, 0.2f, 1);
			yield return new WaitForSeconds(0.2f);
			foreach(GameObject go in chapterSelectBottomButtons)
			{
				if(!go.transform.name.Contains("Back"))
				{
					go.SetActive(false);
				}
			}
			levelSelectPanel.SetActive(false);
			StartCoroutine(MenuReset(true));
			MenuController.menuMoving = false;
		}
	}

	/// <summary>
	/// Starts a level when the player has at least one life or unlimited lives; otherwise it opens
	/// the life menu. Lives are checked here but not spent. The music changes to "ch" plus the
	/// level's chapter number when music is on and OBJCPlugin reports none playing.
	/// </summary>
	public IEnumerator PlayLevelPressed(int level)
	{
		if(PlayerPrefs.GetInt("Lives", 0) >= 1 || PlayerPrefs.GetInt("UnlimitedLives", 0) == 1)
		{
			if(!MenuController.menuMoving)
			{
				MenuController.menuMoving = true;
				currentMenuShowing = "Menu";
				if(musicPlayer != null && PlayerPrefs.GetInt("Music", 0) == 0 && !OBJCPlugin.IsMusicPlaying())
				{
					musicPlayer.FadeNewMusic("ch"+GetLevelMedal.GetChapterForLevel(level));
				}
				if(PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					buttonClick.pitch = 1.5f;
					buttonClick.Play();
				}
				FadeRGB();
				//Show the loading label
				if(LocalizationController.Instance().SelectedLanguage == "ja" || LocalizationController.Instance().SelectedLanguage == "ko" || LocalizationController.Instance().SelectedLanguage == "zh-T" || LocalizationController.Instance().SelectedLanguage == "zh-S")
				{
					loadingLabel.SetActive(false);
				}
				else
				{
					loadingLabel.SetActive(true);
					TweenAlpha.Begin(loadingLabel, 0.2f, 1);
				}
				iTween.Stop(menuBacker);
				iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
				iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				UITweener[] tweens3 = backgroundColor.gameObject.GetComponents<UITweener>();
				foreach(UITweener tween in tweens3)
				{
					Destroy(tween);
				}
				iTween.ScaleTo(levelSelectedPanel, iTween.Hash("scale", Vector3.zero, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				// After 0.3 s the detail panel is switched off, the lock is cleared and
				// LevelLoader.LevelName is set before the Game scene loads.
				yield return new WaitForSeconds(0.3f);
				levelSelectedPanel.SetActive(false);
				MenuController.menuMoving = false;
				SummaryController.fromMenu = true;
				SummaryController.isChallenge = false;
				LevelLoader.LevelName = level;
				Application.LoadLevel("Game");
			}
		}
		else
		{
			LifeButtonPressed();
		}
	}
	
	/// <summary>
	/// Builds chapter select after Play. It fades the main widgets except the one named
	/// Leaderboards, parks the panel offscreen and, on a fresh open, scrolls to the chapter after
	/// the highest level beaten and slides the horizontal backer in. The panel then slides to its
	/// on-screen y, and the lock clears after about 0.7 s.
	/// </summary>
	IEnumerator PlayAnimation()
	{
		//Everything fade quick
		foreach(GameObject go in settingsFade)
		{
			if(!go.transform.name.Contains("Leaderboards"))
			{
				TweenAlpha.Begin(go, 0.15f, 0);
			}
		}
		Invoke("HideTitle", 0.15f);
		if(challengeButton.transform.localPosition.x > 0)
		{
			TweenAlpha.Begin(challengeButton, 0.1f, 0);
		}
		//Reset the start position (in case of moving away too soon)
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			chapterSelectPanel.transform.localPosition = new Vector3(1500, -10, -50);
		}
		else
		{
			chapterSelectPanel.transform.localPosition = new Vector3(1500, 25, -50);
		}
		if(cameFromLevel <= 0)
		{
			currentMenuShowing = "ChapterSelect";
			chapterSelectPanel.SetActive(true);
			int lastLevel = PlayerPrefs.GetInt("HighestLevelBeat", 1);
			int lastChap = GetLevelMedal.GetChapterForLevel(lastLevel);
			//If you just beat chapter 3 it's 3 and you gotta flip it up by 1
			if((lastLevel)%20 == 0 && lastLevel != Constants.totalLevels)
			{
				// A HighestLevelBeat of 60 is the last level of chapter 3, so the carousel opens
				// on chapter 4 at offset 3*-450 = -1350. At totalLevels there is no next chapter,
				// so no bump is made.
				lastChap++;
			}
			// Chapter 1 is page 0 and needs no scroll.
			if(lastChap > 1)
			{
				SpringPanel.Begin(chapterSelectScrollview, new Vector3((lastChap-1)*-450, 0, 0), 10);
			}
			iTween.Stop(menuBackerHoriz);
			// The horizontal backer enters from x -2500, turned 90 degrees. Its width is 0.85
			// without a banner or 0.7 with one, and it sits 35 units higher when a banner shows.
			menuBackerHoriz.transform.localRotation = Quaternion.Euler(0, 0, 90);
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
			{
				menuBackerHoriz.transform.localPosition = new Vector3(-2500, 0, 0);
				menuBackerHoriz.transform.localScale = new Vector3(0.85f, 1, 1);
			}
			else
			{
				menuBackerHoriz.transform.localPosition = new Vector3(-2500, 35, 0);
				menuBackerHoriz.transform.localScale = new Vector3(0.7f, 1, 1);
			}
			menuBackerHoriz.SetActive(true);
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
			{
				// The page dots sit at y 100 without a banner and at y 160 with one;
				// BackToChapterSelect and SyncProgress use the same values.
				foreach(GameObject dot in chapterBottomDots)
				{
					dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, 100, dot.transform.localPosition.z);
				}
				iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
			}
			else
			{
				foreach(GameObject dot in chapterBottomDots)
				{
					dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, 160, dot.transform.localPosition.z);
				}
				iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(0, 35, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
			}
		}
		yield return new WaitForSeconds(0.2f);
		TweenColor.Begin(backgroundColor.gameObject, 0.2f, colors[0]);
		// The back button is turned on before it slides to y 80 or 150, since BackToMain and
		// HideLife switch it off.
		chapterSelectBottomButtons[0].SetActive(true);
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 80, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		}
		else
		{
			iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 150, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		}
		if(cameFromLevel <= 0)
		{
			TweenAlpha.Begin(chapterSelectPanel, 0.2f, 1);
		}
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			iTween.MoveTo(chapterSelectPanel, iTween.Hash("position", new Vector3(0, -10, -50), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		}
		else
		{
			iTween.MoveTo(chapterSelectPanel, iTween.Hash("position", new Vector3(0, 25, -50), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		}
		yield return new WaitForSeconds(0.5f);
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Scrolls the carousel to a chapter page at (chapterTo-1)*-450, with spring strength 15 where
	/// other scrolls in this class use 10.
	/// </summary>
	public void MoveTo(int chapterTo)
	{
		SpringPanel.Begin(chapterSelectScrollview, new Vector3((chapterTo-1)*-450, 0, 0), 15);
	}

	/// <summary>
	/// Opens settings over the vertical backer, with the back button and the music and sound
	/// toggles placed for the banner layout. The remove-ads button is hidden when ads are already
	/// off or the player is VIP. The login button label follows the Facebook state.
	/// </summary>
	public void SettingsPressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			currentMenuShowing = "Settings";
			if(opening)
			{
				SharePressed();
			}
			iTween.Stop(menuBacker);
			menuBacker.transform.localRotation = Quaternion.Euler(0, 0, 0);
			menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
			menuBacker.SetActive(true);
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
			//Show the back button
			chapterSelectBottomButtons[0].SetActive(true);
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
			{
				iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 80, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
			}
			else
			{
				iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 150, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
			}
			FadeRGB();
			if(challengeButton.transform.localPosition.x > 0)
			{
				TweenAlpha.Begin(challengeButton, 0.1f, 0);
			}
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			foreach(GameObject go in settingsFade)
			{
				TweenAlpha.Begin(go, 0.1f, 0);
			}
			Invoke("HideTitle", 0.1f);
			settingsPanel.SetActive(true);
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
			{
				musicSprite.transform.parent.transform.localPosition = new Vector3(-110, 230, 0);
				soundSprite.transform.parent.transform.localPosition = new Vector3(-110, 80, 0);
			}
			else
			{
				musicSprite.transform.parent.transform.localPosition = new Vector3(-110, 300, 0);
				soundSprite.transform.parent.transform.localPosition = new Vector3(-110, 150, 0);
			}
			if(PlayerPrefs.GetInt("RemoveAds", 0) == 1 || PlayerPrefs.GetInt("VIP", 0) == 1 || !NetworkManager.ShowAds)
			{
				removeAdsButton.SetActive(false);
			}
			// FadeSettings fades the panel in 0.3 s later, after the main widgets have faded out.
			Invoke("FadeSettings", 0.3f);
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
			iTween.ScaleTo(settingsPanel, iTween.Hash("scale", new Vector3(1, 1, 1), "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
			if(FB.IsLoggedIn)
			{
				loginoutButtonLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Logout");
				// WORKDARNYOU writes the Logout label again 0.2 s after it is set here.
				Invoke("WORKDARNYOU", 0.2f);
			}
			else if(!FB.IsLoggedIn)
			{
				loginoutButtonLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Login");
				profilePicture.gameObject.SetActive(false);
			}
			// MenuReset releases the lock after 0.5 s, once the 0.5 s scale-in has ended.
			StartCoroutine(MenuReset(true));
		}
	}

	private void FadeSettings()
	{
		TweenAlpha.Begin(settingsPanel, 0.2f, 1);
	}
	
	/// <summary>
	/// Invoked by name from SettingsPressed; it writes the Logout text again.
	/// </summary>
	private void WORKDARNYOU()
	{
		loginoutButtonLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Logout");
	}
	
	/// <summary>
	/// Guarded opener for the trophy screen. For the ja, ko, zh-T and zh-S languages it hides the
	/// stats label, and it collapses the share row before handing the timed steps to TrophyTimed.
	/// </summary>
	public void TrophyPressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			if(LocalizationController.Instance().SelectedLanguage == "ja" || LocalizationController.Instance().SelectedLanguage == "ko" || LocalizationController.Instance().SelectedLanguage == "zh-T" || LocalizationController.Instance().SelectedLanguage == "zh-S")
			{
				statsButtonLabel.SetActive(false);
			}
			if(opening)
			{
				SharePressed();
			}
			FadeRGB();
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogScreen("Trophies");
			}
			StartCoroutine(TrophyTimed());
		}
	}

	/// <summary>
	/// Hides the main widgets, fades the trophy panel in and raises its bottom buttons to y 80 or
	/// 150 by banner layout. After 0.5 s the main widgets are switched off (BackFromTrophies
	/// switches them on again) and the lock is released.
	/// </summary>
	IEnumerator TrophyTimed()
	{
		currentMenuShowing = "Trophies";
		foreach(GameObject go in settingsFade)
		{
			TweenAlpha.Begin(go, 0.25f, 0);
		}
		Invoke("HideTitle", 0.25f);
		if(challengeButton.transform.localPosition.x > 0)
		{
			TweenAlpha.Begin(challengeButton, 0.1f, 0);
		}
		iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
		yield return new WaitForSeconds(0.1f);
		trophyPanel.SetActive(true);
		TweenAlpha.Begin(trophyPanel, 0.5f, 1);
		foreach(GameObject go in trophyBottomButtons)
		{
			go.SetActive(true);
			iTween.Stop(go);
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
			{
				iTween.MoveTo(go, iTween.Hash("time", 0.5f, "islocal", true, "position", new Vector3(go.transform.localPosition.x, 80, go.transform.localPosition.z)));
			}
			else
			{
				iTween.MoveTo(go, iTween.Hash("time", 0.5f, "islocal", true, "position", new Vector3(go.transform.localPosition.x, 150, go.transform.localPosition.z)));
			}
		}
		yield return new WaitForSeconds(0.5f);
		foreach(GameObject go in settingsFade)
		{
			go.SetActive(false);
		}
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Toggles Sound between 0 (on) and 1 (off). The click plays before the toggle, so turning
	/// sound off still clicks and turning it on is silent.
	/// </summary>
	public void SoundButtonPressed()
	{
		FadeRGB();
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		if(PlayerPrefs.GetInt("Sound") == 0)
		{
			PlayerPrefs.SetInt("Sound", 1);
			soundSprite.spriteName = "soundoff";
		}
		else
		{
			PlayerPrefs.SetInt("Sound", 0);
			soundSprite.spriteName = "soundon";
		}
	}

	public void MusicButtonPressed()
	{
		FadeRGB();
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		// A missing Music key reads as 0 and counts as on. Turning music off stops it and writes
		// 1; turning it on restarts the menu track unless OBJCPlugin reports music already
		// playing, then writes 0.
		if(PlayerPrefs.GetInt("Music") == 0)
		{
			if(musicPlayer != null)
			{
				musicPlayer.StopMusic();
			}
			PlayerPrefs.SetInt("Music", 1);
			musicSprite.spriteName = "musicoff";
		}
		else
		{
			if(musicPlayer != null && !OBJCPlugin.IsMusicPlaying())
			{
				musicPlayer.FadeInMusic("menu", false);
			}
			PlayerPrefs.SetInt("Music", 0);
			musicSprite.spriteName = "musicon";
		}
	}

	/// <summary>
	/// Opens the privacy policy page in the system browser.
	/// </summary>
	public void PrivacyPressed()
	{
		Application.OpenURL("http://www.studio.example/privacypolicy");
	}

	public void SupportPressed()
	{
		string bodyText = WWW.EscapeURL("ID: "+PlayerPrefs.GetString("UID")+"\n\nOS: "+SystemInfo.operatingSystem+"\n\nType of Device: \n\nDescription: ").Replace("+","%20");
		Application.OpenURL("mailto:support@studio.example?subject="+WWW.EscapeURL("Fast Finger Support").Replace("+","%20")+"&body="+bodyText);
	}

	/// <summary>
	/// When logged in, it logs out of Facebook, clears the server FacebookID and hides the picture.
	/// When logged out, it closes whatever screen is up (settings, level detail or trail detail),
	/// stores that screen in previousMenuShown and opens the FacebookSignInPanel prefab. This
	/// method does not check the menuMoving lock.
	/// </summary>
	public void LoginoutButtonPressed()
	{
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		FadeRGB();
		if(FB.IsLoggedIn)
		{
			NetworkManager.Instance.FacebookID = string.Empty;
			FB.Logout();
			profilePicture.gameObject.SetActive(false);
			loginoutButtonLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Login");
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("LoggedOut", "Facebook", "Menu");
			}
			FlurryAgent.Instance.logEvent("Facebook | LoggedOut");
		}
		else
		{
			// hideLeader is true only when coming from settings; it hides the sign-in panel's
			// social sprite.
			bool hideLeader = false;
			iTween.Stop(menuBacker);
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
			Invoke("HideBacker", 0.3f);
			if(currentMenuShowing == "Settings")
			{
				hideLeader = true;
				TweenAlpha.Begin(settingsPanel, 0.1f, 0);
			}
			else if(currentMenuShowing == "LevelSelected")
			{
				hideLeader = false;
				iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				levelSelectedPanel.GetComponent<LevelSelectedController>().leaderboardPanel.GetComponent<UIPanel>().alpha = 0;
				levelSelectedPanel.SetActive(false);
			}
			else if(currentMenuShowing == "TrailDetail")
			{
				hideLeader = false;
				trailsPanel.GetComponent<TrailPanelController>().opened = false;
			}
			previousMenuShown = currentMenuShowing;
			currentMenuShowing = "Facebook";
			// The sign-in panel sits under the UI camera at z 600 and y 20; while
			// currentMenuShowing is Facebook, Escape is ignored.
			GameObject go = Instantiate(Resources.Load("Prefabs/FacebookSignInPanel")) as GameObject;
			if(hideLeader)
			{
				go.GetComponent<FacebookNoticeManager>().socialSprite.gameObject.SetActive(false);
			}
			go.transform.parent = UICamera.currentCamera.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0, 20, 600);
		}
	}
	
	/// <summary>
	/// Handles the result of a login attempt: on success it fetches the profile, and when sign-in
	/// started from Trails it puts the trail panel back into its open list state.
	/// </summary>
	private void LoginCallback(FBResult result) 
	{
		if(FB.IsLoggedIn)
		{
			OnLoggedIn();
		}
		if(previousMenuShown == "Trails")
		{
			trailsPanel.GetComponent<TrailPanelController>().opened = true;
			trailsPanel.GetComponent<TrailPanelController>().detailOpen = false;
		}
	}

	/// <summary>
	/// Asks in one Graph call for the id, first name, up to 200 friends (first name, id and whether
	/// they installed the app) and app requests; APICallback handles the reply.
	/// </summary>
	public void OnLoggedIn() 
	{
		FB.API("/me?fields=id,first_name,friends.limit(200).fields(first_name,id,installed),apprequests", Facebook.HttpMethod.GET, APICallback);
	}

	/// <summary>
	/// On success it stores profile and friends in the statics, sets Trail23Unlocked and continues
	/// with AfterLogin. A reply with an error leaves the earlier values and does nothing else.
	/// </summary>
	void APICallback(FBResult result)
	{
		if (result.Error == null)
		{
			profile = Util.DeserializeJSONProfile(result.Text);
			friends = Util.DeserializeJSONFriends(result.Text);
			if(PlayerPrefs.GetInt("Trail23Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail23Unlocked", 1);
			}
			StartCoroutine(AfterLogin());
		}
	}
	
	/// <summary>
	/// Downloads the profile picture using the user id and access token, then sets the button to
	/// Logout and shows the texture. It gives the server the identity FB plus the user id, starts
	/// NetworkManager.UpdateSequence and stores FBID. A full SyncAllProgress runs only when syncNow
	/// was set before login, and syncNow is cleared either way.
	/// </summary>
	IEnumerator AfterLogin()
	{
		if(FB.IsLoggedIn)
		{
			string url = "https://graph.facebook.com/"+FB.UserId+"/picture";
			url += "?access_token="+FB.AccessToken;
			WWW www = new WWW(url);
			yield return www;
			loginoutButtonLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Logout");
			profilePicture.gameObject.SetActive(true);
			profilePicture.mainTexture = www.texture;
			NetworkManager.Instance.FacebookID = "FB"+FB.UserId;
			StartCoroutine(NetworkManager.Instance.UpdateSequence(null));
			PlayerPrefs.SetString("FBID", FB.UserId);
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("LoggedIn", "Facebook", "Menu");
			}
			FlurryAgent.Instance.logEvent("Facebook | LoggedIn");
			if(syncNow)
			{
				StartCoroutine(NetworkManager.Instance.SyncAllProgress(this, null, true));
			}
			syncNow = false;
		}
	}

	/// <summary>
	/// When logged in it syncs with the server and frees the lock after 3.5 s through MenuFix. When
	/// logged out it sets the lock, schedules its release after 0.5 s and offers login through
	/// LoginoutButtonPressed, which does not check the lock.
	/// </summary>
	public void SyncButtonPressed()
	{
		if(FB.IsLoggedIn)
		{
			if(!MenuController.menuMoving)
			{
				MenuController.menuMoving = true;
				FadeRGB();
				StartCoroutine(NetworkManager.Instance.SyncAllProgress(this, null, true));
				Invoke("MenuFix", 3.5f);
			}
		}
		else
		{
			if(!MenuController.menuMoving)
			{
				MenuController.menuMoving = true;
				Invoke("MenuResetIntro", 0.5f);
				LoginoutButtonPressed();
			}
		}
	}

	/// <summary>
	/// Not guarded by menuMoving. It swaps settings for credits, and BackPressed on Credits asks
	/// CreditsManager to close.
	/// </summary>
	public void CreditsButtonPressed()
	{
		currentMenuShowing = "Credits";
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		FadeRGB();
		if(GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogScreen("Credits");
		}
		settingsPanel.SetActive(false);
		credits.SetActive(true);
		Kochava.FireEvent("SpecialMenuViewed", "Credits");
	}
	
	/// <summary>
	/// Only logs failures; a true result does nothing.
	/// </summary>
	private void TrophyCallback(bool result) 
	{
		if(!result)
		{
			Debug.LogError("Trophy error");
		}
	}

	/// <summary>
	/// Attaches the three purchase listeners and starts a purchase of the item at index 2 of the
	/// Unibiller catalogue. If IAP is not ready, only the Kochava press event is sent.
	/// </summary>
	public void AdsButtonPressed()
	{
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		FadeRGB();
		if(NetworkManager.IAPReady)
		{
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Presented", "IAP", "RemoveAds");
			}
			Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
			Unibiller.onPurchaseFailed += IAPPurchaseFailed;
			Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
			Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[2]);
		}
		Kochava.FireEvent("RemoveAds", "Pressed");
	}
	
	/// <summary>
	/// Applies an approved VIP grant. Powerups are added only when VIP was 0; for instance, with no
	/// ShieldPowerups key stored, shields become 1 plus ShieldsInVIP. It then sets VIP, unlimited
	/// lives and, when NoAdsInVIP is set, RemoveAds, and updates the panels. Any other confirm
	/// value changes nothing but still hides workingPanel.
	/// </summary>
	private void VIPCallback(string confirm)
	{
		if(confirm == "approved")
		{
			if(PlayerPrefs.GetInt("VIP", 0) == 0)
			{
				PlayerPrefs.SetInt("ShieldPowerups", PlayerPrefs.GetInt("ShieldPowerups", 1)+NetworkManager.ShieldsInVIP);
				PlayerPrefs.SetInt("TimePowerups", PlayerPrefs.GetInt("TimePowerups", 1)+NetworkManager.TimeInVIP);
			}
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			PlayerPrefs.SetInt("VIP", 1);
			if(NetworkManager.NoAdsInVIP)
			{
				PlayerPrefs.SetInt("RemoveAds", 1);
			}
			PlayerPrefs.SetInt("UnlimitedLives", 1);
			// UseLiveSystem is a static that only lasts for this run; the UnlimitedLives key
			// written above is what carries over to later launches.
			NetworkManager.UseLiveSystem = false;
			PlayerPrefs.SetInt("VIPLivesAwarded", 1);
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
			settingsFade[7].SetActive(true);
			settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
			settingsFade[8].SetActive(true);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
			vipPanel.SetActive(false);
			vipPanel.transform.localPosition = new Vector3(110, -80, 0);
			// Active intro buttons drop straight to the no-banner y of 80, with no tween.
			foreach(GameObject go in menuIntroButtons)
			{
				if(go.activeInHierarchy)
				{
					go.transform.localPosition = new Vector3(go.transform.localPosition.x, 80, 0);
				}
			}
			if(FB.IsLoggedIn)
			{
				StartCoroutine(NetworkManager.Instance.SaveUserInfo("vip", "true"));
			}
			removeAdsButton.SetActive(false);
		}
		workingPanel.SetActive(false);
	}

	/// <summary>
	/// When approved, it removes ads, tells the ad manager for this device, redoes the settingsFade
	/// layout and lowers the intro buttons; outside a restore it also detaches the listeners and
	/// records the purchase. When not approved it logs a PirateAttempt event, except during a
	/// restore. Either way workingPanel is hidden.
	/// </summary>
	private void AdsCallback(string confirm)
	{
		if(confirm == "approved")
		{
			PlayerPrefs.SetInt("RemoveAds", 1);
			removeAdsButton.SetActive(false);
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			// A device model containing Amazon selects AmazonAdsManager, and any other model
			// AdMobManager; every ad toggle in this class makes the same split.
			if(SystemInfo.deviceModel.Contains("Amazon"))
			{
				AmazonAdsManager.noAds = true;
			}
			else
			{
				AdMobManager.noAds = true;
			}
			if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
			{
				settingsFade[7].SetActive(false);
				settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
				settingsFade[8].SetActive(true);
				settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
			}
			else if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
			{
				settingsFade[7].SetActive(false);
				settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
				settingsFade[8].SetActive(true);
				settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
				vipPanel.SetActive(false);
			}
			else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
			{
				settingsFade[7].SetActive(true);
				settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
				settingsFade[8].SetActive(true);
				settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
				vipPanel.SetActive(false);
			}
			else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
			{
				settingsFade[7].SetActive(true);
				settingsFade[7].transform.localPosition = new Vector3(325, -80, 0);
				settingsFade[8].SetActive(false);
				settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
			}
			foreach(GameObject go in menuIntroButtons)
			{
				if(go.activeInHierarchy)
				{
					go.transform.localPosition = new Vector3(go.transform.localPosition.x, 80, 0);
				}
			}
			if(!justRestored)
			{
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
				{
					menuTrans.Play();
				}
				//Stop listening
				Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
				Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Ads"), "noads", false);
				//Record event
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "RemoveAds");
					GoogleAnalytics.LogTransaction("RemoveAds", 0.99f, "$", "Menu", "removeads", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | RemoveAds | Purchased");
			}
		}
		else
		{
			if(!justRestored)
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "RemoveAds");
				}
			}
		}
		workingPanel.SetActive(false);
	}

	/// <summary>
	/// Approved chapter 2 unlock: sets Chapter2Unlocked, hides the unlock button (bottom button 1),
	/// clears chapterToBuy and runs ChapterPanelInit on every chapter page so the lock display
	/// updates. Outside a restore it also detaches the listeners and records the purchase.
	/// CH3Callback to CH6Callback repeat this for their own chapters.
	/// </summary>
	private void CH2Callback(string confirm)
	{
		if(confirm == "approved")
		{
			PlayerPrefs.SetInt("Chapter2Unlocked", 1);
			chapterSelectBottomButtons[1].SetActive(false);
			chapterToBuy = 0;
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			if(!justRestored)
			{
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
				{
					menuTrans.Play();
				}
				//Stop listening
				Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
				Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
				//Record event
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter2");
					GoogleAnalytics.LogTransaction("UnlockChapter2", 0.99f, "$", "Menu", "unlockchapter2", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | UnlockChapter2 | Purchased");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
			}
			// Children of the grid without a ChapterObjectController are skipped.
			foreach(Transform child in chapterObjectGrid.transform)
			{
				if(child.gameObject.GetComponent<ChapterObjectController>() != null)
				{
					child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
				}
			}
		}
		else
		{
			if(!justRestored)
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "UnlockChapter2");
				}
			}
		}
		workingPanel.SetActive(false);
	}
	
	/// <summary>
	/// Chapter 3 version of CH2Callback, writing Chapter3Unlocked and the UnlockChapter3 events.
	/// </summary>
	private void CH3Callback(string confirm)
	{
		if(confirm == "approved")
		{
			PlayerPrefs.SetInt("Chapter3Unlocked", 1);
			chapterSelectBottomButtons[1].SetActive(false);
			chapterToBuy = 0;
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			if(!justRestored)
			{
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
				{
					menuTrans.Play();
				}
				//Stop listening
				Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
				Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
				//Record event
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter3");
					GoogleAnalytics.LogTransaction("UnlockChapter3", 0.99f, "$", "Menu", "unlockchapter3", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | UnlockChapter3 | Purchased");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
			}
			foreach(Transform child in chapterObjectGrid.transform)
			{
				if(child.gameObject.GetComponent<ChapterObjectController>() != null)
				{
					child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
				}
			}
		}
		else
		{
			if(!justRestored)
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "UnlockChapter3");
				}
			}
		}
		workingPanel.SetActive(false);
	}

	/// <summary>
	/// Chapter 4 version of CH2Callback, writing Chapter4Unlocked and the UnlockChapter4 events.
	/// </summary>
	private void CH4Callback(string confirm)
	{
		if(confirm == "approved")
		{
			PlayerPrefs.SetInt("Chapter4Unlocked", 1);
			chapterSelectBottomButtons[1].SetActive(false);
			chapterToBuy = 0;
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			if(!justRestored)
			{
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
				{
					menuTrans.Play();
				}
				//Stop listening
				Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
				Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
				//Record event
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter4");
					GoogleAnalytics.LogTransaction("UnlockChapter4", 0.99f, "$", "Menu", "unlockchapter4", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | UnlockChapter4 | Purchased");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
			}
			foreach(Transform child in chapterObjectGrid.transform)
			{
				if(child.gameObject.GetComponent<ChapterObjectController>() != null)
				{
					child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
				}
			}
		}
		else
		{
			if(!justRestored)
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "UnlockChapter4");
				}
			}
		}
		workingPanel.SetActive(false);
	}
	
	/// <summary>
	/// Chapter 5 version of CH2Callback, writing Chapter5Unlocked and the UnlockChapter5 events.
	/// </summary>
	private void CH5Callback(string confirm)
	{
		if(confirm == "approved")
		{
			PlayerPrefs.SetInt("Chapter5Unlocked", 1);
			chapterSelectBottomButtons[1].SetActive(false);
			chapterToBuy = 0;
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			if(!justRestored)
			{
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
				{
					menuTrans.Play();
				}
				//Stop listening
				Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
				Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
				//Record event
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter5");
					GoogleAnalytics.LogTransaction("UnlockChapter5", 0.99f, "$", "Menu", "unlockchapter5", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | UnlockChapter5 | Purchased");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
			}
			foreach(Transform child in chapterObjectGrid.transform)
			{
				if(child.gameObject.GetComponent<ChapterObjectController>() != null)
				{
					child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
				}
			}
		}
		else
		{
			if(!justRestored)
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "UnlockChapter5");
				}
			}
		}
		workingPanel.SetActive(false);
	}
	
	/// <summary>
	/// Chapter 6 version of CH2Callback, writing Chapter6Unlocked and the UnlockChapter6 events.
	/// </summary>
	private void CH6Callback(string confirm)
	{
		if(confirm == "approved")
		{
			PlayerPrefs.SetInt("Chapter6Unlocked", 1);
			chapterSelectBottomButtons[1].SetActive(false);
			chapterToBuy = 0;
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			if(!justRestored)
			{
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
				{
					menuTrans.Play();
				}
				//Stop listening
				Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
				Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
				//Record event
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter6");
					GoogleAnalytics.LogTransaction("UnlockChapter6", 0.99f, "$", "Menu", "unlockchapter6", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | UnlockChapter6 | Purchased");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
			}
			foreach(Transform child in chapterObjectGrid.transform)
			{
				if(child.gameObject.GetComponent<ChapterObjectController>() != null)
				{
					child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
				}
			}
		}
		else
		{
			if(!justRestored)
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "UnlockChapter6");
				}
			}
		}
		workingPanel.SetActive(false);
	}
	
	/// <summary>
	/// When approved, it turns the life system off for this run, stores UnlimitedLives and saves
	/// PlayerPrefs at once, shows a notification and slides the life panel away. workingPanel is
	/// hidden in every case.
	/// </summary>
	private void UnlimitedCallback(string confirm)
	{
		if(confirm == "approved")
		{
			if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
			{
				menuTrans.Play();
			}
			NetworkManager.UseLiveSystem = false;
			PlayerPrefs.SetInt("UnlimitedLives", 1);
			PlayerPrefs.Save();
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Unlim"), "life", false);
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		}
		workingPanel.SetActive(false);
	}

	/// <summary>
	/// One handler for every Unibiller purchase and every restored item. It matches the product id
	/// in both its gp_-prefixed and plain forms, applies the entitlement to PlayerPrefs and saves
	/// once at the end. During a restore it runs once per item with justRestored set, so the
	/// branches skip sounds, notifications and analytics. Ids that match no case only reach the
	/// final save.
	/// </summary>
	private void IAPPurchaseComplete(PurchaseEvent purchase)
	{
		switch(purchase.PurchasedItem.Id)
		{
			case "gp_unlimitedlives":
			case "unlimitedlives":
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
				{
					menuTrans.Play();
				}
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				NetworkManager.UseLiveSystem = false;
				PlayerPrefs.SetInt("UnlimitedLives", 1);
				PlayerPrefs.Save();
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Unlim"), "life", false);
				iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
				break;
			case "gp_vippackage":
			case "vippackage":
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
				{
						menuTrans.Play();
				}
				// Powerups are granted only when VIP was not yet set, so restoring an existing VIP
				// purchase does not add them again.
				if(PlayerPrefs.GetInt("VIP", 0) == 0)
				{
					PlayerPrefs.SetInt("ShieldPowerups", PlayerPrefs.GetInt("ShieldPowerups", 1)+NetworkManager.ShieldsInVIP);
					PlayerPrefs.SetInt("TimePowerups", PlayerPrefs.GetInt("TimePowerups", 1)+NetworkManager.TimeInVIP);
				}
				//VIP IAP
				PlayerPrefs.SetInt("VIP", 1);
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				if(NetworkManager.NoAdsInVIP)
				{
					PlayerPrefs.SetInt("RemoveAds", 1);
				}
				PlayerPrefs.SetInt("UnlimitedLives", 1);
				NetworkManager.UseLiveSystem = false;
				PlayerPrefs.SetInt("VIPLivesAwarded", 1);
				iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
				if(SystemInfo.deviceModel.Contains("Amazon"))
				{
					AmazonAdsManager.noAds = true;
				}
				else
				{
					AdMobManager.noAds = true;
				}
				settingsFade[7].SetActive(true);
				settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
				settingsFade[8].SetActive(true);
				settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
				vipPanel.SetActive(false);
				vipPanel.transform.localPosition = new Vector3(110, -80, 0);
				// Active intro buttons are lowered to y 80, matching the ad-free layout that VIP
				// gives when NoAdsInVIP is set.
				foreach(GameObject go in menuIntroButtons)
				{
					if(go.activeInHierarchy)
					{
						go.transform.localPosition = new Vector3(go.transform.localPosition.x, 80, 0);
					}
				}
				if(FB.IsLoggedIn)
				{
					StartCoroutine(NetworkManager.Instance.SaveUserInfo("vip", "true"));
				}
				removeAdsButton.SetActive(false);
				break;
			case "gp_removeads":
			case "removeads":
				PlayerPrefs.SetInt("RemoveAds", 1);
				removeAdsButton.SetActive(false);
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				if(SystemInfo.deviceModel.Contains("Amazon"))
				{
					AmazonAdsManager.noAds = true;
				}
				else
				{
					AdMobManager.noAds = true;
				}
				if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
				{
					settingsFade[7].SetActive(false);
					settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
					settingsFade[8].SetActive(true);
					settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
				}
				else if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
				{
					settingsFade[7].SetActive(false);
					settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
					settingsFade[8].SetActive(true);
					settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
					vipPanel.SetActive(false);
				}
				else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
				{
					settingsFade[7].SetActive(true);
					settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
					settingsFade[8].SetActive(true);
					settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
					vipPanel.SetActive(false);
				}
				else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
				{
					settingsFade[7].SetActive(true);
					settingsFade[7].transform.localPosition = new Vector3(325, -80, 0);
					settingsFade[8].SetActive(false);
					settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
				}
				foreach(GameObject go in menuIntroButtons)
				{
					if(go.activeInHierarchy)
					{
						go.transform.localPosition = new Vector3(go.transform.localPosition.x, 80, 0);
					}
				}
				if(!justRestored)
				{
					if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
					{
						menuTrans.Play();
					}
					//Stop listening
					Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
					Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
					Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Ads"), "noads", false);
					// IsIAPLegit on the receipt only decides which analytics event is logged,
					// Purchased or Pirated; the entitlement above is written in both cases.
					if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
					{	
						//Record event
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "RemoveAds");
							GoogleAnalytics.LogTransaction("RemoveAds", 0.99f, "$", "Menu", "removeads", 1);	
						}
						FlurryAgent.Instance.logEvent("IAP | RemoveAds | Purchased");
					}
					else
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Pirated", "IAP", "RemoveAds");
						}
					}
				}
				break;
			// The chapter branches match the CHnCallback methods, except that they check the
			// receipt with IsIAPLegit to choose the analytics event.
			case "gp_unlockchapter2":
			case "unlockchapter2":
				PlayerPrefs.SetInt("Chapter2Unlocked", 1);
				chapterSelectBottomButtons[1].SetActive(false);
				chapterToBuy = 0;
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				if(!justRestored)
				{
					if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
					{
						menuTrans.Play();
					}
					//Stop listening
					Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
					Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
					Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
					//Record event
					if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
					{	
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter2");
							GoogleAnalytics.LogTransaction("UnlockChapter2", 0.99f, "$", "Menu", "unlockchapter2", 1);
						}
						FlurryAgent.Instance.logEvent("IAP | UnlockChapter2 | Purchased");
					}
					else
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlockChapter2");
						}
					}
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
				}
				foreach(Transform child in chapterObjectGrid.transform)
				{
					if(child.gameObject.GetComponent<ChapterObjectController>() != null)
					{
						child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
					}
				}
				break;
			case "gp_unlockchapter3":
			case "unlockchapter3":
				PlayerPrefs.SetInt("Chapter3Unlocked", 1);
				chapterSelectBottomButtons[1].SetActive(false);
				chapterToBuy = 0;
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				if(!justRestored)
				{
					if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
					{
						menuTrans.Play();
					}
					//Stop listening
					Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
					Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
					Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
					//Record event
					if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
					{	
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter3");
							GoogleAnalytics.LogTransaction("UnlockChapter3", 0.99f, "$", "Menu", "unlockchapter3", 1);
						}
						FlurryAgent.Instance.logEvent("IAP | UnlockChapter3 | Purchased");
					}
					else
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlockChapter3");
						}
					}
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
				}
				foreach(Transform child in chapterObjectGrid.transform)
				{
					if(child.gameObject.GetComponent<ChapterObjectController>() != null)
					{
						child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
					}
				}
				break;
			case "gp_unlockchapter4":
			case "unlockchapter4":
				PlayerPrefs.SetInt("Chapter4Unlocked", 1);
				chapterSelectBottomButtons[1].SetActive(false);
				chapterToBuy = 0;
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				if(!justRestored)
				{
					if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
					{
						menuTrans.Play();
					}
					//Stop listening
					Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
					Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
					Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
					//Record event
					if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
					{	
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter4");
							GoogleAnalytics.LogTransaction("UnlockChapter4", 0.99f, "$", "Menu", "unlockchapter4", 1);
						}
						FlurryAgent.Instance.logEvent("IAP | UnlockChapter4 | Purchased");
					}
					else
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlockChapter4");
						}
					}
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
				}
				foreach(Transform child in chapterObjectGrid.transform)
				{
					if(child.gameObject.GetComponent<ChapterObjectController>() != null)
					{
						child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
					}
				}
				break;
			case "gp_unlockchapter5":
			case "unlockchapter5":
				PlayerPrefs.SetInt("Chapter5Unlocked", 1);
				chapterSelectBottomButtons[1].SetActive(false);
				chapterToBuy = 0;
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				if(!justRestored)
				{
					if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
					{
						menuTrans.Play();
					}
					//Stop listening
					Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
					Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
					Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
					//Record event
					if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
					{	
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter5");
							GoogleAnalytics.LogTransaction("UnlockChapter5", 0.99f, "$", "Menu", "unlockchapter5", 1);
						}
						FlurryAgent.Instance.logEvent("IAP | UnlockChapter5 | Purchased");
					}
					else
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlockChapter5");
						}
					}
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
				}
				foreach(Transform child in chapterObjectGrid.transform)
				{
					if(child.gameObject.GetComponent<ChapterObjectController>() != null)
					{
						child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
					}
				}
				break;
			case "gp_unlockchapter6":
			case "unlockchapter6":
				PlayerPrefs.SetInt("Chapter6Unlocked", 1);
				chapterSelectBottomButtons[1].SetActive(false);
				chapterToBuy = 0;
				PlayerPrefs.SetInt("MadeAnyPurchase", 1);
				if(!justRestored)
				{
					if(PlayerPrefs.GetInt("Sound", 0) == 0 && !justRestored && menuTrans != null)
					{
						menuTrans.Play();
					}
					//Stop listening
					Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
					Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
					Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
					//Record event
					if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
					{	
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockChapter6");
							GoogleAnalytics.LogTransaction("UnlockChapter6", 0.99f, "$", "Menu", "unlockchapter6", 1);
						}
						FlurryAgent.Instance.logEvent("IAP | UnlockChapter6 | Purchased");
					}
					else
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlockChapter6");
						}
					}
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "unlock", false);
				}
				foreach(Transform child in chapterObjectGrid.transform)
				{
					if(child.gameObject.GetComponent<ChapterObjectController>() != null)
					{
						child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
					}
				}
				break;
			//Trails
			case "gp_triangletrail":
			// Trail products only set their TrailNUnlocked flag. The numbers do not follow product
			// order (square is 2 and triangle is 3), and 23 is missing here because APICallback
			// sets it on Facebook login.
			case "triangletrail":
				PlayerPrefs.SetInt("Trail3Unlocked", 1);
				break;
			case "gp_squaretrail":
			case "squaretrail":
				PlayerPrefs.SetInt("Trail2Unlocked", 1);
				break;
			case "gp_tripletrail":
			case "tripletrail":
				PlayerPrefs.SetInt("Trail4Unlocked", 1);
				break;
			case "gp_sparketrail":
			case "sparketrail":
				PlayerPrefs.SetInt("Trail5Unlocked", 1);
				break;
			case "gp_hearttrail":
			case "hearttrail":
				PlayerPrefs.SetInt("Trail6Unlocked", 1);
				break;
			case "gp_rippletrail":
			case "rippletrail":
				PlayerPrefs.SetInt("Trail7Unlocked", 1);
				break;
			case "gp_snowflaketrail":
			case "snowflaketrail":
				PlayerPrefs.SetInt("Trail8Unlocked", 1);
				break;
			case "gp_bronzetrail":
			case "bronzetrail":
				PlayerPrefs.SetInt("Trail9Unlocked", 1);
				break;
			case "gp_silvertrail":
			case "silvertrail":
				PlayerPrefs.SetInt("Trail10Unlocked", 1);
				break;
			case "gp_goldtrail":
			case "goldtrail":
				PlayerPrefs.SetInt("Trail11Unlocked", 1);
				break;
			case "gp_rainbowtrail":
			case "rainbowtrail":
				PlayerPrefs.SetInt("Trail12Unlocked", 1);
				break;
			case "gp_cashtrail":
			case "cashtrail":
				PlayerPrefs.SetInt("Trail13Unlocked", 1);
				break;
			case "gp_bubbletrail":
			case "bubbletrail":
				PlayerPrefs.SetInt("Trail14Unlocked", 1);
				break;
			case "gp_xotrail":
			case "xotrail":
				PlayerPrefs.SetInt("Trail15Unlocked", 1);
				break;
			case "gp_hextrail":
			case "hextrail":
				PlayerPrefs.SetInt("Trail16Unlocked", 1);
				break;
			case "gp_h2otrail":
			case "h2otrail":
				PlayerPrefs.SetInt("Trail17Unlocked", 1);
				break;
			case "gp_magmatrail":
			case "magmatrail":
				PlayerPrefs.SetInt("Trail18Unlocked", 1);
				break;
			case "gp_confettitrail":
			case "confettitrail":
				PlayerPrefs.SetInt("Trail19Unlocked", 1);
				break;
			case "gp_sawtrail":
			case "sawtrail":
				PlayerPrefs.SetInt("Trail20Unlocked", 1);
				break;
			case "gp_bwtrail":
			case "bwtrail":
				PlayerPrefs.SetInt("Trail21Unlocked", 1);
				break;
			case "gp_3dtrail":
			case "3dtrail":
				PlayerPrefs.SetInt("Trail22Unlocked", 1);
				break;
			case "gp_smoketrail":
			case "smoketrail":
				PlayerPrefs.SetInt("Trail24Unlocked", 1);
				break;
			case "gp_inktrail":
			case "inktrail":
				PlayerPrefs.SetInt("Trail25Unlocked", 1);
				break;
			case "gp_pixeltrail":
			case "pixeltrail":
				PlayerPrefs.SetInt("Trail26Unlocked", 1);
				break;
			case "gp_binarytrail":
			case "binarytrail":
				PlayerPrefs.SetInt("Trail27Unlocked", 1);
				break;
			case "gp_bftrail":
			case "bftrail":
				PlayerPrefs.SetInt("Trail28Unlocked", 1);
				break;
			// Sets a single AllTrailsUnlocked flag instead of the individual trail keys.
			case "gp_unlocktrails":
			case "unlocktrails":
				PlayerPrefs.SetInt("AllTrailsUnlocked", 1);
				break;
			default:
				break;
		}
		// A single save covers every branch, including ids that matched no case.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Only detaches the three purchase listeners; nothing is granted or logged.
	/// </summary>
	private void IAPPurchaseFailed(PurchasableItem item)
	{
		//Stop listening
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}

	/// <summary>
	/// Logs a Cancelled event only for remove-ads and chapter products, then detaches the three
	/// purchase listeners for any product.
	/// </summary>
	private void IAPPurchaseCancelled(PurchasableItem item)
	{
		switch(item.Id)
		{
			case "gp_removeads":
			case "removeads":
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "RemoveAds");
				}
				break;
			case "gp_unlockchapter2":
			case "unlockchapter2":
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "UnlockChapter2");
				}
				break;
			case "gp_unlockchapter3":
			case "unlockchapter3":
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "UnlockChapter3");
				}
				break;
			case "gp_unlockchapter4":
			case "unlockchapter4":
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "UnlockChapter4");
				}
				break;
			case "gp_unlockchapter5":
			case "unlockchapter5":
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "UnlockChapter5");
				}
				break;
			case "gp_unlockchapter6":
			case "unlockchapter6":
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "UnlockChapter6");
				}
				break;
			default:
				break;
		}
		//Stop listening
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}

	/// <summary>
	/// Called when Unibiller finishes a restore. On success it detaches all four listeners, shows
	/// the restored notice and clears justRestored 2 s later through FixRestore. On failure nothing
	/// changes.
	/// </summary>
	private void IAPPurchaseRestored(bool successful)
	{
		if(successful)
		{
			Invoke("FixRestore", 2f);
			//Stop listening
			Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
			Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
			Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
			Unibiller.onTransactionsRestored -= IAPPurchaseRestored;
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Restored"), "sync", false);
		}
	}

	/// <summary>
	/// Invoked by name from IAPPurchaseRestored; it ends the quiet restore mode.
	/// </summary>
	private void FixRestore()
	{
		justRestored = false;
	}

	/// <summary>
	/// Sets justRestored before attaching the listeners, so every item that restoreTransactions
	/// replays is applied quietly by IAPPurchaseComplete. The restore listener is attached here
	/// only.
	/// </summary>
	public void RestoreButtonPressed()
	{
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		FadeRGB();
		if(NetworkManager.IAPReady)
		{
			justRestored = true;
			Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
			Unibiller.onPurchaseFailed += IAPPurchaseFailed;
			Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
			Unibiller.onTransactionsRestored += IAPPurchaseRestored;
			Unibiller.restoreTransactions();
		}
	}

	/// <summary>
	/// Attaches the purchase listeners and maps chapterToBuy 2 to 6 onto catalogue entries 29 to 33
	/// in order, so chapter 4 buys entry 31. The Kochava press event is sent even when IAP is not
	/// ready.
	/// </summary>
	public void UnlockChapterNowPressed()
	{
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		FadeRGB();
		if(NetworkManager.IAPReady)
		{
			//Start listening
			Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
			Unibiller.onPurchaseFailed += IAPPurchaseFailed;
			Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
			//Start this up
			switch(chapterToBuy)
			{
				case 2:
					if(GoogleAnalytics.instance != null)
					{
						GoogleAnalytics.LogEvent("Presented", "IAP", "UnlockChapter2");
					}
					Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[29]);
					break;
				case 3:
					if(GoogleAnalytics.instance != null)
					{
						GoogleAnalytics.LogEvent("Presented", "IAP", "UnlockChapter3");
					}
					Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[30]);
					break;
				case 4:
					if(GoogleAnalytics.instance != null)
					{
						GoogleAnalytics.LogEvent("Presented", "IAP", "UnlockChapter4");
					}
					Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[31]);
					break;
				case 5:
					if(GoogleAnalytics.instance != null)
					{
						GoogleAnalytics.LogEvent("Presented", "IAP", "UnlockChapter5");
					}
					Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[32]);
					break;
				case 6:
					if(GoogleAnalytics.instance != null)
					{
						GoogleAnalytics.LogEvent("Presented", "IAP", "UnlockChapter6");
					}
					Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[33]);
					break;
				default:
					break;
			}
		}
		Kochava.FireEvent("UnlockChapterNow", "Pressed");
	}
	
	/// <summary>
	/// Opens the trail list. It stops the color cycle, hides the main widgets, builds the trail
	/// list only when trailObject has no children (BackPressed destroys them on the way out), and
	/// frees the lock after 0.5 s.
	/// </summary>
	public void TrailsPressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			CancelInvoke("changeColor");
			UITweener[] tweens3 = backgroundColor.gameObject.GetComponents<UITweener>();
			foreach(UITweener tween in tweens3)
			{
				Destroy(tween);
			}
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			FadeRGB();
			if(opening)
			{
				SharePressed();
			}
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogScreen("Trails");
			}
			if(challengeButton.transform.localPosition.x > 0)
			{
				TweenAlpha.Begin(challengeButton, 0.1f, 0);
			}
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
			foreach(GameObject go in settingsFade)
			{
				TweenAlpha.Begin(go, 0.1f, 0);
			}
			Invoke("HideTitle", 0.1f);
			currentMenuShowing = "Trails";
			trailsPanel.SetActive(true);
			if(trailsPanel.GetComponent<TrailPanelController>().trailObject.transform.childCount <= 0)
			{
				trailsPanel.GetComponent<TrailPanelController>().TrailUpdated();
			}
			trailsPanel.GetComponent<TrailPanelController>().opened = true;
			TweenAlpha.Begin(trailsPanel, 0.5f, 1);
			Invoke("MenuResetIntro", 0.5f);
		}
	}

	/// <summary>
	/// Runs the quit timer each frame and routes the Escape (Android back) key to the matching
	/// close or back action.
	/// </summary>
	void Update()
	{
		//Quit Timer
		if(currentMenuShowing == "Menu")
		{
			// Counts in frames, not seconds, so the arming delay depends on the frame rate set in
			// Start.
			if(quitTimer <= 1)
			{
				quitTimer += 0.01f;
			}
			if(!quitGameNow && quitTimer >= 1f)
			{
				quitGameNow = true;
			}
		}
		else
		{
			// Leaving the main menu resets the timer only if quitting was already armed; a partial
			// count is kept.
			if(quitGameNow)
			{
				quitTimer = 0;
				quitGameNow = false;
			}
		}
		//If back is pressed
		if(Input.GetKeyDown (KeyCode.Escape) && !(currentMenuShowing == "Leaderboards" || currentMenuShowing == "Facebook"))
		{
			//If life lock is open, close life lock
			if(currentMenuShowing == "Life" || currentMenuShowing == "MaxLives")
			{
				// Escape is ignored while the leaderboard or Facebook screens are up. Life screens
				// close through CloseLifePressed, which itself does nothing on MaxLives.
				CloseLifePressed();
			}
			//If settings is open, close settings
			else if(currentMenuShowing == "Settings")
			{
				CloseSettingsPressed();
			}
			//Quit from the main menu
			else if(currentMenuShowing == "Menu" && !MenuController.menuMoving && !vipOpen && quitGameNow)
			{
				// Quitting needs the main menu, no running transition, no VIP panel and an armed
				// timer; the Flurry session is ended before the app quits.
				FlurryAgent.Instance.onEndSession();
				Application.Quit();
			}
			else if(currentMenuShowing != "Challenge")
			{
				// Every other screen goes through BackPressed, except Challenge, where Escape does
				// nothing here.
				BackPressed();
			}
		}
	}

	/// <summary>
	/// Opens the VIPPanel prefab under the UI camera. From trail detail the backer drops away;
	/// elsewhere the life and leaderboard panels slide to their hidden slots. vipOpen is set, which
	/// blocks Escape from quitting.
	/// </summary>
	public void VIPPressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			if(opening)
			{
				SharePressed();
			}
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			FadeRGB();
			vipOpen = true;
			if(currentMenuShowing == "TrailDetail")
			{
				iTween.Stop(menuBacker);
				iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
				Invoke("HideBacker", 0.5f);
			}
			else
			{
				iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
			}
			if(challengeButton.transform.localPosition.x > 0)
			{
				TweenAlpha.Begin(challengeButton, 0.1f, 0);
			}
			foreach(GameObject go in settingsFade)
			{
				TweenAlpha.Begin(go, 0.1f, 0);
			}
			Invoke("HideTitle", 0.1f);
			Invoke("MenuResetIntro", 0.6f);
			GameObject go2 = Instantiate(Resources.Load("Prefabs/VIPPanel")) as GameObject;
			go2.transform.parent = UICamera.currentCamera.transform;
			go2.transform.localScale = Vector3.one;
			go2.transform.localPosition = new Vector3(0, 0, 600);
		}
	}

	/// <summary>
	/// Way back from the leaderboard panel and Facebook sign-in, chosen by previousMenuShown. It
	/// restores chapter select, the level list, level detail (Init again with levelSelected), the
	/// main menu, settings or trails; any other value falls back to the main menu.
	/// </summary>
	public void LBBackPressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.2f;
				buttonClick.Play();
			}
			FadeRGB();
			switch(previousMenuShown)
			{
				case "ChapterSelect":
					iTween.Stop(menuBacker);
					iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
					Invoke("HideBacker", 0.5f);
					StartCoroutine(BackToChapterSelect());
					break;
				case "LevelSelect":
					StartCoroutine(BackToLevelSelect());
					break;
				case "LevelSelected":
					currentMenuShowing = "LevelSelected";
					// LeaderboardsPressed widened menuBacker to 1.165 on the way in from level
					// detail; this scales it back to 1.
					iTween.ScaleTo(menuBacker, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.2f, "easetype", iTween.EaseType.easeInOutExpo));
					iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.3f));
					levelSelectedPanel.SetActive(true);
					levelSelectedPanel.GetComponent<LevelSelectedController>().Init(levelSelected);
					Invoke("DelaySelectedBack", 0.2f);
					if(NetworkManager.UseLiveSystem)
					{
						iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.3f));
					}
					chapterSelectBottomButtons[0].SetActive(true);
					if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
					{
						iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 80, 0), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
					}
					else
					{
						iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 150, 0), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
					}
					Invoke("MenuResetIntro", 0.5f);
					break;
				case "Menu":
					iTween.Stop(menuBacker);
					iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
					Invoke("HideBacker", 0.5f);
					StartCoroutine(BackToMain());
					break;
				case "Facebook":
					// Sign-in opened from settings returns to settings; the lock is freed at once
					// because no tween runs.
					currentMenuShowing = "Settings";
					settingsPanel.SetActive(true);
					MenuController.menuMoving = false;
					break;
				case "Trails":
					currentMenuShowing = "Trails";
					TweenAlpha.Begin(trailsPanel, 0.3f, 1);
					foreach(GameObject go in trailsPanel.GetComponent<TrailPanelController>().bottomButtons)
					{
						TweenPosition.Begin(go, 0.2f, new Vector3(go.transform.localPosition.x, go.transform.localPosition.y+200, go.transform.localPosition.z));
					}
					foreach(Transform child in trailsPanel.GetComponent<TrailPanelController>().grid.transform)
					{
						TweenAlpha.Begin(child.gameObject, 0.2f, 1);
					}
					// The trail list comes back by fading in and moving its bottom buttons up 200,
					// the reverse of leaving it for the leaderboard.
					MenuController.menuMoving = false;
					break;
				default:
					StartCoroutine(BackToMain());
					break;
			}
		}
	}

	/// <summary>
	/// Opens the ChallengePanel prefab over the backer and hides the main widgets and the
	/// transition panel. When UICamera.currentCamera is null, as can happen when this runs through
	/// Invoke instead of a click, the first UICamera in the scene is found and used as the parent.
	/// </summary>
	public void ChallengePressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			currentMenuShowing = "Challenge";
			if(transitionPanel.activeInHierarchy)
			{
				TweenAlpha.Begin(transitionPanel, 0.2f, 0);
			}
			iTween.Stop(menuBacker);
			menuBacker.transform.localRotation = Quaternion.Euler(0, 0, 0);
			menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
			menuBacker.transform.localScale = new Vector3(1, 1, 1);
			menuBacker.SetActive(true);
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
			iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
			TweenAlpha.Begin(challengeButton, 0.1f, 0);
			foreach(GameObject go in settingsFade)
			{
				TweenAlpha.Begin(go, 0.1f, 0);
			}
			Invoke("HideTitle", 0.1f);
			Invoke("HideTransition", 0.2f);
			UICamera currentUI = null;
			if(UICamera.currentCamera == null)
			{
				currentUI = FindObjectOfType(typeof(UICamera)) as UICamera;
			}
			GameObject go2 = Instantiate(Resources.Load("Prefabs/ChallengePanel")) as GameObject;
			if(UICamera.currentCamera == null)
			{
				go2.transform.parent = currentUI.transform;
			}
			else
			{
				go2.transform.parent = UICamera.currentCamera.transform;
			}
			go2.transform.localScale = Vector3.one;
			go2.transform.localPosition = new Vector3(0, 0, 600);
			Invoke("MenuResetIntro", 0.5f);
		}
	}

	/// <summary>
	/// Invoked by name from ChallengePressed, after the transition panel's 0.2 s fade.
	/// </summary>
	private void HideTransition()
	{
		transitionPanel.SetActive(false);
	}

	/// <summary>
	/// When logged into Facebook, it clears the current screen, stores it in previousMenuShown and
	/// shows the UsernamePanel (when UsernameSet is not 1) or the LeaderboardPanel. When logged
	/// out, it clears the screen the same way and shows Facebook sign-in instead. The lock is freed
	/// by MenuResetIntro 0.5 s later in both cases.
	/// </summary>
	public void LeaderboardsPressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			FadeRGB();
			if(opening)
			{
				SharePressed();
			}
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogScreen("Leaderboards");
			}
			if(FB.IsLoggedIn)
			{
				Kochava.FireEvent("SpecialMenuViewed", "Leaderboards");
				switch(currentMenuShowing)
				{
					case "ChapterSelect":
						iTween.Stop(menuBackerHoriz);
						iTween.Stop(menuBacker);
						menuBacker.SetActive(true);
						if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
						{
							iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
						}
						else
						{
							iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 35, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
						}
						Invoke("HideBackerHoriz", 0.5f);
						// The vertical backer slides in 0.2 s later through DelayBacker, after the
						// horizontal backer has started to leave.
						Invoke("DelayBacker", 0.2f);
						//Move bottom buttons
						foreach(GameObject go in chapterSelectBottomButtons)
						{
							TweenPosition.Begin(go, 0.1f, new Vector3(go.transform.localPosition.x, -80, go.transform.localPosition.z));
						}
						iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						TweenAlpha.Begin(chapterSelectPanel, 0.1f, 0);
						break;
					case "LevelSelect":
						TweenAlpha.Begin(levelSelectPanel, 0.1f, 0);
						//Move bottom buttons
						foreach(GameObject go in chapterSelectBottomButtons)
						{
							TweenPosition.Begin(go, 0.1f, new Vector3(go.transform.localPosition.x, -80, go.transform.localPosition.z));
						}
						break;
					case "LevelSelected":
						//Move bottom buttons
						foreach(GameObject go in chapterSelectBottomButtons)
						{
							TweenPosition.Begin(go, 0.1f, new Vector3(go.transform.localPosition.x, -80, go.transform.localPosition.z));
						}
						iTween.Stop(leaderboardPanel);
						iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						TweenAlpha.Begin(levelSelectedPanel, 0.1f, 0);
						Invoke("HideSelect", 0.1f);
						break;
					case "Menu":
						iTween.Stop(menuBacker);
						menuBacker.transform.localRotation = Quaternion.Euler(0, 0, 0);
						menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
						menuBacker.transform.localScale = Vector3.one;
						menuBacker.SetActive(true);
						iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
						if(challengeButton.transform.localPosition.x > 0)
						{
							TweenAlpha.Begin(challengeButton, 0.1f, 0);
						}
						iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						foreach(GameObject go in settingsFade)
						{
							TweenAlpha.Begin(go, 0.1f, 0);
						}
						Invoke("HideTitle", 0.1f);
						break;
					default:
						iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						foreach(GameObject go in settingsFade)
						{
							TweenAlpha.Begin(go, 0.1f, 0);
						}
						Invoke("HideTitle", 0.1f);
						break;
				}
				previousMenuShown = currentMenuShowing;
				currentMenuShowing = "Leaderboards";
				Invoke("MenuResetIntro", 0.5f);
				//Show username panel
				if(PlayerPrefs.GetInt("UsernameSet", 0) != 1)
				{
					GameObject go2 = Instantiate(Resources.Load("Prefabs/UsernamePanel")) as GameObject;
					go2.transform.parent = UICamera.currentCamera.transform;
					go2.transform.localScale = Vector3.one;
					go2.transform.localPosition = new Vector3(0, 0, 600);
				}
				else
				{
					GameObject go2 = Instantiate(Resources.Load("Prefabs/LeaderboardPanel")) as GameObject;
					go2.transform.parent = UICamera.currentCamera.transform;
					go2.transform.localScale = Vector3.one;
					go2.transform.localPosition = new Vector3(0, 0, 600);
					//Send out for the leaderboard friends call
					switch(previousMenuShown)
					{
						case "LevelSelect":
							// The second argument to Init is true only for the chapter board
							// reached from the level list; the fourth is true only for a level
							// above 1000, that is a dark level.
							go2.GetComponent<LeaderboardPreloadController>().Init(chapterSelected, true, false, false);
							break;
						case "LevelSelected":
							// The backer is widened to 1.165 while the leaderboard shows over
							// level detail; LBBackPressed scales it back.
							iTween.ScaleTo(menuBacker, iTween.Hash("scale", new Vector3(1.165f, 1, 1), "time", 0.2f, "easetype", iTween.EaseType.easeInOutExpo));
							if(levelSelected > 1000)
							{
								go2.GetComponent<LeaderboardPreloadController>().Init(levelSelected, false, false, true);
							}
							else
							{
								go2.GetComponent<LeaderboardPreloadController>().Init(levelSelected, false, false, false);
							}
							break;
						default:
							break;
					}
				}
			}
			else
			{
				switch(currentMenuShowing)
				{
					case "ChapterSelect":
						// Logged-out path from chapter select: the backer and panels leave the
						// same way as in the logged-in path, except that only the back button
						// moves off.
						iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						iTween.Stop(menuBackerHoriz);
						iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
						Invoke("HideBackerHoriz", 0.5f);
						TweenAlpha.Begin(chapterSelectPanel, 0.1f, 0);
						iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.05f));
						break;
					case "LevelSelect":
						TweenAlpha.Begin(levelSelectPanel, 0.1f, 0);
						//Move bottom buttons
						foreach(GameObject go in chapterSelectBottomButtons)
						{
							TweenPosition.Begin(go, 0.1f, new Vector3(go.transform.localPosition.x, -80, go.transform.localPosition.z));
						}
						break;
					case "LevelSelected":
						iTween.Stop(leaderboardPanel);
						iTween.Stop(menuBacker);
						iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
						Invoke("HideBacker", 0.3f);
						iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						//Move bottom buttons
						iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						levelSelectedPanel.GetComponent<UIPanel>().alpha = 0;
						levelSelectedPanel.SetActive(false);
						break;
					case "Menu":
						if(challengeButton.transform.localPosition.x > 0)
						{
							TweenAlpha.Begin(challengeButton, 0.1f, 0);
						}
						iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						foreach(GameObject go in settingsFade)
						{
							TweenAlpha.Begin(go, 0.1f, 0);
						}
						Invoke("HideTitle", 0.1f);
						break;
					default:
						iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
						foreach(GameObject go in settingsFade)
						{
							TweenAlpha.Begin(go, 0.1f, 0);
						}
						Invoke("HideTitle", 0.1f);
						break;
				}
				previousMenuShown = currentMenuShowing;
				currentMenuShowing = "Facebook";
				Invoke("MenuResetIntro", 0.5f);
				GameObject go2 = Instantiate(Resources.Load("Prefabs/FacebookSignInPanel")) as GameObject;
				go2.transform.parent = UICamera.currentCamera.transform;
				go2.transform.localScale = Vector3.one;
				go2.transform.localPosition = new Vector3(0, 20, 600);
			}
		}
	}

	/// <summary>
	/// Invoked by name from LeaderboardsPressed after the detail panel's 0.1 s fade.
	/// </summary>
	private void HideSelect()
	{
		levelSelectedPanel.SetActive(false);
	}

	/// <summary>
	/// Slides the vertical backer into place; invoked by name with a 0.2 s delay.
	/// </summary>
	private void DelayBacker()
	{
		iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.2f, "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// Guarded opener for the life menu; it collapses the share row and logs the screen before
	/// LifeButtonTimed does the timed steps.
	/// </summary>
	public void LifeButtonPressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			if(opening)
			{
				SharePressed();
			}
			FadeRGB();
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogScreen("LifeMenu");
			}
			StartCoroutine(LifeButtonTimed());
		}
	}

	/// <summary>
	/// Opens the life menu from any screen and stores that screen in previousMenuShown for
	/// CloseLifePressed. The backer is reset above the screen unless level detail is up, where it
	/// is already in place. From chapter select it only slides in 0.2 s later, after the horizontal
	/// backer starts leaving.
	/// </summary>
	IEnumerator LifeButtonTimed()
	{
		if(currentMenuShowing != "LevelSelected")
		{
			iTween.Stop(menuBacker);
			menuBacker.transform.localRotation = Quaternion.Euler(0, 0, 0);
			menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
			menuBacker.SetActive(true);
		}
		if(currentMenuShowing != "ChapterSelect" && currentMenuShowing != "LevelSelected")
		{
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
		}
		iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
		if(challengeButton.transform.localPosition.x > 0)
		{
			TweenAlpha.Begin(challengeButton, 0.1f, 0);
		}
		chapterSelectBottomButtons[0].SetActive(true);
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 80, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		}
		else
		{
			iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 150, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		}
		previousMenuShown = currentMenuShowing;
		currentMenuShowing = "Life";
		switch(previousMenuShown)
		{
			case "ChapterSelect":
				iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				iTween.Stop(menuBackerHoriz);
				if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
				{
					iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
				}
				else
				{
					iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 35, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
				}
				Invoke("HideBackerHoriz", 0.5f);
				TweenAlpha.Begin(chapterSelectPanel, 0.1f, 0);
				yield return new WaitForSeconds(0.2f);
				iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
				break;
			case "LevelSelect":
				TweenAlpha.Begin(levelSelectPanel, 0.2f, 0);
				foreach(GameObject go in chapterSelectBottomButtons)
				{
					if(!go.transform.name.Contains("Back"))
					{
						TweenPosition.Begin(go, 0.1f, new Vector3(go.transform.localPosition.x, -80, go.transform.localPosition.z));
					}
				}
				break;
			case "LevelSelected":
				iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
				TweenAlpha.Begin(levelSelectedPanel, 0.1f, 0);
				break;
			case "Menu":
				Invoke("HideTitle", 0.1f);
				foreach(GameObject go in settingsFade)
				{
					TweenAlpha.Begin(go, 0.1f, 0);
				}
				break;
			default:
				Invoke("HideTitle", 0.1f);
				foreach(GameObject go in settingsFade)
				{
					TweenAlpha.Begin(go, 0.1f, 0);
				}
				break;
		}
		lifeMenuPanel.SetActive(true);
		Invoke("FadeLife", 0.3f);
		// After 0.5 s both level panels are switched off whatever the origin, and the lock is
		// released.
		yield return new WaitForSeconds(0.5f);
		levelSelectPanel.SetActive(false);
		levelSelectedPanel.SetActive(false);
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Invoked by name 0.3 s after the life menu is turned on, so it fades in after the screen
	/// behind has faded out.
	/// </summary>
	private void FadeLife()
	{
		TweenAlpha.Begin(lifeMenuPanel, 0.2f, 1);
	}

	/// <summary>
	/// Target of the back button and the Escape key. It steps back one screen according to
	/// currentMenuShowing, handing each case to a Back* coroutine or a panel controller's close
	/// method. MenuFix clears the lock 0.6 s later in every case, which also releases cases that
	/// start no coroutine, such as Stats and the detail screens.
	/// </summary>
	public void BackPressed()
	{
		if(!MenuController.menuMoving)
		{
			MenuController.menuMoving = true;
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.2f;
				buttonClick.Play();
			}
			FadeRGB();
			switch(currentMenuShowing)
			{
				case "ChapterSelect":
					StartCoroutine(BackToMain());
					break;
				case "LevelSelect":
					// The chapter is forgotten when leaving its level list; SyncProgress uses
					// chapterSelected to rebuild that list.
					chapterSelected = 0;
					StartCoroutine(BackToChapterSelect());
					break;
				case "LevelSelected":
					levelSelected = 0;
					StartCoroutine(BackToLevelSelect());
					break;
				case "Trophies":
					StartCoroutine(BackFromTrophies());
					break;
				case "Trails":
					// Destroys the built trail entries so TrailsPressed rebuilds them next time.
					// changeColor restarts the idle cycle, which runs because the name Trails does
					// not contain Select.
					foreach(Transform child in trailsPanel.GetComponent<TrailPanelController>().trailObject.transform)
					{
						Destroy(child.gameObject);
					}
					trailsPanel.GetComponent<TrailPanelController>().opened = false;
					trailsPanel.GetComponent<TrailPanelController>().backButton.GetComponent<UISprite>().alpha = 0;
					trailsPanel.GetComponent<TrailPanelController>().unlockButton.GetComponent<UISprite>().alpha = 0;
					changeColor();
					TweenAlpha.Begin(trailsPanel, 0.15f, 0);
					Invoke("HideTrails", 0.2f);
					StartCoroutine(BackToMain());
					break;
				case "Settings":
					CloseSettingsPressed();
					break;
				case "Credits":
					credits.GetComponent<CreditsManager>().ClosePressed();
					MenuController.menuMoving = false;
					break;
				case "Life":
					CloseLifePressed();
					break;
				// Going back from the VIP screen returns to the life menu, with the backer brought
				// down again and the life menu faded in by DelayVIPBack.
				case "VIP":
					currentMenuShowing = "Life";
					if(GoogleAnalytics.instance != null)
					{
						GoogleAnalytics.LogScreen("LifeMenu");
					}
					iTween.Stop(menuBacker);
					menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
					menuBacker.SetActive(true);
					iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
					Invoke("DelayVIPBack", 0.2f);
					break;
				// Going back from the life bundles returns to the life menu. HideBackerHoriz then
				// fades the life menu in and switches the bundle panel off.
				case "LifeBundles":
					currentMenuShowing = "Life";
					if(GoogleAnalytics.instance != null)
					{
						GoogleAnalytics.LogScreen("LifeMenu");
					}
					TweenAlpha.Begin(lifeMenuPanel.GetComponent<LifeMenuController>().lifeBundlePanel, 0.1f, 0);
					menuBacker.SetActive(true);
					iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
					iTween.Stop(menuBackerHoriz);
					menuBackerHoriz.transform.localScale = new Vector3(1, 1, 1);
					if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
					{
						iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 40, 0), "time", 0.15f, "easetype", iTween.EaseType.linear));
					}
					else
					{
						iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 90, 0), "time", 0.15f, "easetype", iTween.EaseType.linear));
					}
					Invoke("HideBackerHoriz", 0.3f);
					break;
				case "Stats":
					iTween.Stop(menuBacker);
					iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
					Invoke("HideBacker", 0.5f);
					trophyPanel.GetComponent<TrophyPanelController>().StatsClosed();
					break;
				case "Challenge":
					iTween.Stop(menuBacker);
					iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
					Invoke("HideBacker", 0.5f);
					StartCoroutine(BackToMain());
					break;
				case "TrophyDetail":
					iTween.Stop(menuBacker);
					iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
					Invoke("HideBacker", 0.5f);
					trophyPanel.GetComponent<TrophyPanelController>().DetailClosed();
					break;
				case "TrailDetail":
					iTween.Stop(menuBacker);
					iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
					Invoke("HideBacker", 0.5f);
					trailsPanel.GetComponent<TrailPanelController>().DetailClosed();
					break;
				case "TrailDetailU":
					iTween.Stop(menuBacker);
					iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
					Invoke("HideBacker", 0.5f);
					trailsPanel.GetComponent<TrailPanelController>().UnlockClosed();
					break;
				default:
					StartCoroutine(BackToMain());
					break;
			}
			Invoke("MenuFix", 0.6f);
		}
	}

	/// <summary>
	/// Invoked by name from BackPressed's VIP case.
	/// </summary>
	private void DelayVIPBack()
	{
		TweenAlpha.Begin(lifeMenuPanel, 0.2f, 1);
	}

	/// <summary>
	/// Public way for other panels to drop the vertical backer and park it with HideBacker.
	/// </summary>
	public void HideUBack()
	{
		iTween.Stop(menuBacker);
		iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
		Invoke("HideBacker", 0.5f);
	}

	private void HideTrails()
	{
		trailsPanel.SetActive(false);
	}
	
	/// <summary>
	/// Invoked by name after fixed delays so that the lock is released even when no coroutine
	/// clears it.
	/// </summary>
	private void MenuFix()
	{
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Restores chapter select from the level list. The horizontal backer slides in, the dots and
	/// panel are placed for the banner layout, and the leaderboard and life panels return. When the
	/// dark list was showing, LevelSelectController.Return resets it. After 0.5 s the level list is
	/// switched off and the lock released.
	/// </summary>
	public IEnumerator BackToChapterSelect()
	{
		currentMenuShowing = "ChapterSelect";
		iTween.Stop(menuBackerHoriz);
		menuBackerHoriz.transform.localRotation = Quaternion.Euler(0, 0, 90);
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			menuBackerHoriz.transform.localPosition = new Vector3(-2500, 0, 0);
			menuBackerHoriz.transform.localScale = new Vector3(0.85f, 1, 1);
		}
		else
		{
			menuBackerHoriz.transform.localPosition = new Vector3(-2500, 35, 0);
			menuBackerHoriz.transform.localScale = new Vector3(0.7f, 1, 1);
		}
		menuBackerHoriz.SetActive(true);
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			foreach(GameObject dot in chapterBottomDots)
			{
				dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, 100, dot.transform.localPosition.z);
			}
			iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
		}
		else
		{
			foreach(GameObject dot in chapterBottomDots)
			{
				dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, 160, dot.transform.localPosition.z);
			}
			iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(0, 35, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
		}
		iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		if(NetworkManager.UseLiveSystem)
		{
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		}
		if(levelSelectPanel.GetComponent<LevelSelectController>().darkLevels)
		{
			levelSelectPanel.GetComponent<LevelSelectController>().Return();
		}
		TweenAlpha.Begin(levelSelectPanel, 0.1f, 0);
		chapterSelectPanel.SetActive(true);
		chapterSelectBottomButtons[0].SetActive(true);
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			chapterSelectPanel.transform.localPosition = new Vector3(0, -10, -50);
			iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 80, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		}
		else
		{
			chapterSelectPanel.transform.localPosition = new Vector3(0, 25, -50);
			iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 150, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		}
		yield return new WaitForSeconds(0.3f);
		TweenAlpha.Begin(chapterSelectPanel, 0.1f, 1);
		yield return new WaitForSeconds(0.2f);
		levelSelectPanel.SetActive(false);
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Drops the backer, destroys the level detail leaderboard rows, tells LevelSelectedController
	/// to go back and fades the level list in; after 0.5 s the detail panel is switched off and the
	/// lock released.
	/// </summary>
	public IEnumerator BackToLevelSelect()
	{
		currentMenuShowing = "LevelSelect";
		iTween.Stop(menuBacker);
		iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
		Invoke("HideBacker", 0.5f);
		TweenAlpha.Begin(levelSelectedPanel, 0.1f, 0);
		foreach(Transform child in levelSelectedPanel.GetComponent<LevelSelectedController>().lbGrid.transform)
		{
			Destroy(child.gameObject);
		}
		levelSelectedPanel.GetComponent<LevelSelectedController>().BackPressed();
		iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
		iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeInExpo, "time", 0.1f));
		levelSelectPanel.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		TweenAlpha.Begin(levelSelectPanel, 0.2f, 1);
		yield return new WaitForSeconds(0.2f);
		levelSelectedPanel.SetActive(false);
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Closes the trophy screen. It lowers its buttons to y -80, then switches the panel and
	/// buttons off, brings back the main widgets and the challenge button, and releases the lock
	/// after 0.7 s in all.
	/// </summary>
	public IEnumerator BackFromTrophies()
	{
		currentMenuShowing = "Menu";
		TweenAlpha.Begin(trophyPanel, 0.2f, 0);
		foreach(GameObject go in trophyBottomButtons)
		{
			iTween.MoveTo(go, iTween.Hash("time", 0.2f, "islocal", true, "position", new Vector3(go.transform.localPosition.x, -80, go.transform.localPosition.z)));
		}
		yield return new WaitForSeconds(0.2f);
		trophyPanel.SetActive(false);
		foreach(GameObject go in trophyBottomButtons)
		{
			go.SetActive(false);
		}
		if(challengeButton.transform.localPosition.x > 0)
		{
			TweenAlpha.Begin(challengeButton, 0.25f, 1);
		}
		if(NetworkManager.UseLiveSystem)
		{
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		}
		foreach(GameObject go in settingsFade)
		{
			go.SetActive(true);
			TweenAlpha.Begin(go, 0.25f, 1);
		}
		iTween.ScaleTo(playPanel, iTween.Hash("scale", new Vector3(1, 1, 1), "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
		yield return new WaitForSeconds(0.5f);
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Returns to the title screen from chapter select or any overlay. It hides chapter select and
	/// its bottom buttons, restarts the color cycle, removes the chapter background and lays out
	/// settingsFade elements 7 and 8 again. Here the visible elements get the on-screen y of 80 or
	/// 150 by banner layout, rather than the -80 used by Start and the purchase handlers.
	/// </summary>
	private IEnumerator BackToMain()
	{
		// The MainMenu screen is logged except when coming from chapter select.
		if(GoogleAnalytics.instance != null && currentMenuShowing != "ChapterSelect")
		{
			GoogleAnalytics.LogScreen("MainMenu");
		}
		if(currentMenuShowing == "ChapterSelect")
		{
			iTween.Stop(menuBackerHoriz);
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
			{
				iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
			}
			else
			{
				iTween.MoveTo(menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(2500, 35, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
			}
			Invoke("HideBackerHoriz", 0.5f);
		}
		currentMenuShowing = "Menu";
		TweenAlpha.Begin(chapterSelectPanel, 0.2f, 0);
		iTween.MoveTo(chapterSelectPanel, iTween.Hash("position", new Vector3(1500, 50, -50), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 1));
		foreach(GameObject go in chapterSelectBottomButtons)
		{
			// UnlockChapter buttons are not moved down here, only switched off after the wait.
			if(!go.transform.name.Contains("UnlockChapter"))
			{
				TweenPosition.Begin(go, 0.2f, new Vector3(go.transform.localPosition.x, -80, go.transform.localPosition.z));
			}
		}
		yield return new WaitForSeconds(0.3f);
		chapterSelectPanel.SetActive(false);
		foreach(GameObject go in chapterSelectBottomButtons)
		{
			go.SetActive(false);
		}
		// The idle cycle starts again only after currentMenuShowing became Menu, since changeColor
		// stops on names containing Select.
		changeColor();
		if(bg != null)
		{
			Destroy(bg);
		}
		backgroundArrowPanel.SetActive(true);
		if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
		{
			vipPanel.SetActive(true);
			settingsFade[7].SetActive(false);
			settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
			settingsFade[8].SetActive(true);
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
			{
				settingsFade[8].transform.localPosition = new Vector3(325, 80, 0);
			}
			else
			{
				settingsFade[8].transform.localPosition = new Vector3(325, 150, 0);
			}
		}
		else if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
		{
			settingsFade[7].SetActive(false);
			settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
			settingsFade[8].SetActive(true);
			settingsFade[8].transform.localPosition = new Vector3(325, 80, 0);
			vipPanel.SetActive(false);
		}
		else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
		{
			settingsFade[7].SetActive(true);
			settingsFade[7].transform.localPosition = new Vector3(110, 80, 0);
			settingsFade[8].SetActive(true);
			settingsFade[8].transform.localPosition = new Vector3(325, 80, 0);
			vipPanel.SetActive(false);
		}
		else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
		{
			vipPanel.SetActive(true);
			settingsFade[7].SetActive(true);
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
			{
				settingsFade[7].transform.localPosition = new Vector3(325, 80, 0);
			}
			else
			{
				settingsFade[7].transform.localPosition = new Vector3(325, 150, 0);
			}
			settingsFade[8].SetActive(false);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
		}
		foreach(GameObject go in settingsFade)
		{
			go.SetActive(true);
			TweenAlpha.Begin(go, 0.25f, 1);
		}
		// A challenge button already slid in is only faded back; otherwise it slides in now if a
		// challenge level exists and the network is reachable.
		if(challengeButton.transform.localPosition.x > 0)
		{
			TweenAlpha.Begin(challengeButton, 0.25f, 1);
		}
		else
		{
			if(NetworkManager.ChallengeLevel > 0 && Application.internetReachability != NetworkReachability.NotReachable)
			{
				iTween.MoveTo(challengeButton, iTween.Hash("islocal", true, "position", new Vector3(110, challengeButton.transform.localPosition.y, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
			}
		}
		iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		iTween.ScaleTo(playPanel, iTween.Hash("scale", new Vector3(1, 1, 1), "easetype", iTween.EaseType.easeInOutExpo, "time", 0.5f));
		if(NetworkManager.UseLiveSystem)
		{
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		}
		yield return new WaitForSeconds(0.5f);
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Closes the life menu toward previousMenuShown and restores that screen; it does nothing
	/// while the max-lives panel is up. Like the other close methods it does not check menuMoving,
	/// and MenuResetIntro releases the lock after 0.5 s.
	/// </summary>
	public void CloseLifePressed()
	{
		if(currentMenuShowing == "MaxLives")
		{
			return;
		}
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.2f;
			buttonClick.Play();
		}
		currentMenuShowing = previousMenuShown;
		FadeRGB();
		if(currentMenuShowing != "LevelSelected")
		{
			iTween.Stop(menuBacker);
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
			Invoke("HideBacker", 0.5f);
		}
		TweenAlpha.Begin(lifeMenuPanel, 0.1f, 0);
		Invoke("MenuResetIntro", 0.5f);
		switch(previousMenuShown)
		{
			// The chapter select is rebuilt 0.2 s later by DelayChapterBack, once the life menu
			// fade has started.
			case "ChapterSelect":
				Invoke("DelayChapterBack", 0.2f);
				break;
			case "LevelSelect":
				StartCoroutine(BackToLevelSelect());
				break;
			case "LevelSelected":
				//Gotta move it back into place before it appears
				menuBacker.transform.localRotation = Quaternion.Euler(0, 0, 0);
				// The backer is put back above the screen so it can slide down again for level
				// detail.
				menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
				menuBacker.transform.localScale = new Vector3(1, 1, 1);
				menuBacker.SetActive(true);
				iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
				iTween.MoveTo(leaderboardPanel, iTween.Hash("position", new Vector3(110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.3f));
				if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
				{
					iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("position", new Vector3(110, 80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.3f));
				}
				else
				{
					iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("position", new Vector3(110, 150, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.3f));
				}
				levelSelectedPanel.SetActive(true);
				levelSelectedPanel.GetComponent<LevelSelectedController>().Init(levelSelected);
				Invoke("DelaySelectedBack", 0.2f);
				if(NetworkManager.UseLiveSystem)
				{
					iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.3f));
				}
				break;
			case "Menu":
				// Back to the title: the back button leaves, and HideLife restores the main
				// widgets after 0.3 s.
				iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, -80, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
				Invoke("HideLife", 0.3f);
				break;
			case "Settings":
				// Back to settings: the back button is moved off at once, and the main widgets
				// return through DelaySettingsFade.
				chapterSelectBottomButtons[0].transform.localPosition = new Vector3(110, -80, 0);
				if(NetworkManager.UseLiveSystem)
				{
					iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.3f));
				}
				Invoke("DelaySettingsFade", 0.3f);
				break;
			default:
				foreach(GameObject go in settingsFade)
				{
					go.SetActive(true);
					TweenAlpha.Begin(go, 0.5f, 1);
				}
				if(challengeButton.transform.localPosition.x > 0)
				{
					TweenAlpha.Begin(challengeButton, 0.5f, 1);
				}
				break;
		}
	}

	/// <summary>
	/// Toggles the share row. Opening it greys out the Facebook button at half alpha for logged-out
	/// users and swaps the two icons for the open row; closing reverses this without a click sound.
	/// </summary>
	public void SharePressed()
	{
		if(opening)
		{
			opening = false;
			fbIcon.SetActive(true);
			twIcon.SetActive(true);
			openShare.gameObject.SetActive(false);
		}
		else
		{
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			opening = true;
			if(FB.IsLoggedIn)
			{
				fbButton.color = Color.white;
				fbButton.alpha = 1;
			}
			else
			{
				fbButton.color = Color.grey;
				fbButton.alpha = 0.5f;
			}
			fbIcon.SetActive(false);
			twIcon.SetActive(false);
			openShare.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Posts a feed story that links to the app's Facebook page, with a fixed text. Logged-out
	/// users get nothing, and SharePressed shows them a greyed button.
	/// </summary>
	public void FBSharePressed()
	{
		if(FB.IsLoggedIn)
		{
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogSocial("Facebook", "MenuShare", "Game");
				GoogleAnalytics.LogEvent("MenuShare", "Facebook", "Menu");
			}
			FlurryAgent.Instance.logEvent("Facebook | MenuShare");
			string shareText = "Come play Fast Finger™ and try to beat my times! #FastFinger";
			FB.Feed(
				string.Empty,
				"http://apps.facebook.com/"+FB.AppId,
				shareText,
				"Fast Finger™",
				"Fast Finger™",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				null,
				null
			);
		}
	}

	/// <summary>
	/// Counts a share for Kochava only when there is no error and the reply text contains no
	/// "cancel".
	/// </summary>
	private void ShareCallback(FBResult result)
	{
		if(result.Error == null && !result.Text.Contains("cancel"))
		{
			Kochava.FireEvent("ScoreShared", "Facebook");
		}
	}

	/// <summary>
	/// Opens a tweet in the browser. The store link in the text is chosen by whether the device
	/// model contains Amazon, and the text is URL-escaped before it goes into the query.
	/// </summary>
	public void TwitterSharePressed()
	{
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.5f;
			buttonClick.Play();
		}
		if(GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogSocial("Twitter", "MenuShare", "Game");
			GoogleAnalytics.LogEvent("MenuShare", "Twitter", "Menu");
		}
		FlurryAgent.Instance.logEvent("Twitter | MenuShare");
		string url = string.Empty;
		if(SystemInfo.deviceModel.Contains("Amazon"))
		{
			url = "http://bit.ly/FastFingerAmzn";
		}
		else
		{
			url = "http://bit.ly/FastFinger_GP";
		}
		string shareText = "Come play Fast Finger™ and try to beat my times! "+url+" #FastFinger";
		Application.OpenURL("http://twitter.com/intent/tweet?text="+WWW.EscapeURL(shareText)+"&lang="+WWW.EscapeURL("en"));
	}

	/// <summary>
	/// Invoked by name from CloseLifePressed; it switches on and fades in every main widget.
	/// </summary>
	private void DelaySettingsFade()
	{
		foreach(GameObject go in settingsFade)
		{
			go.SetActive(true);
			TweenAlpha.Begin(go, 0.5f, 1);
		}
	}

	/// <summary>
	/// Invoked by name 0.2 s after the detail panel is Init again, so it fades in once the backer
	/// arrives.
	/// </summary>
	private void DelaySelectedBack()
	{
		TweenAlpha.Begin(levelSelectedPanel, 0.3f, 1);
	}

	/// <summary>
	/// Invoked by name so BackToChapterSelect starts after a delay.
	/// </summary>
	private void DelayChapterBack()
	{
		StartCoroutine(BackToChapterSelect());
	}

	/// <summary>
	/// Last step of closing the life menu back to the title. It brings back the life panel and main
	/// widgets, switches the back button off, and turns off the life menu along with its max-lives
	/// panel.
	/// </summary>
	private void HideLife()
	{
		if(NetworkManager.UseLiveSystem)
		{
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		}
		chapterSelectBottomButtons[0].SetActive(false);
		foreach(GameObject go in settingsFade)
		{
			go.SetActive(true);
			TweenAlpha.Begin(go, 0.15f, 1);
		}
		if(challengeButton.transform.localPosition.x > 0)
		{
			TweenAlpha.Begin(challengeButton, 0.15f, 1);
		}
		lifeMenuPanel.SetActive(false);
		lifeMenuPanel.GetComponent<LifeMenuController>().maxLivesPanel.SetActive(false);
	}

	/// <summary>
	/// Parks the vertical backer at y 1500 with no rotation and unit scale, then switches it off.
	/// Openers rely on this position when they slide it down to 0.
	/// </summary>
	private void HideBacker()
	{
		menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
		menuBacker.transform.localRotation = Quaternion.Euler(0, 0, 0);
		menuBacker.transform.localScale = Vector3.one;
		menuBacker.SetActive(false);
	}

	/// <summary>
	/// Also finishes a LifeBundles close: if the bundle panel is still active, it fades the life
	/// menu back in and switches the bundles off. It then parks the horizontal backer at x -2500,
	/// turned 90 degrees, at unit scale, and switches it off; openers set their own scale again.
	/// </summary>
	private void HideBackerHoriz()
	{
		if(lifeMenuPanel.GetComponent<LifeMenuController>().lifeBundlePanel.activeInHierarchy)
		{
			TweenAlpha.Begin(lifeMenuPanel, 0.2f, 1);
			lifeMenuPanel.GetComponent<LifeMenuController>().lifeBundlePanel.SetActive(false);
		}
		menuBackerHoriz.transform.localPosition = new Vector3(-2500, 0, 0);
		menuBackerHoriz.transform.localRotation = Quaternion.Euler(0, 0, 90);
		menuBackerHoriz.transform.localScale = Vector3.one;
		menuBackerHoriz.SetActive(false);
	}

	/// <summary>
	/// Closes settings back to the title. It is not guarded by menuMoving; HideSettings restores
	/// the main widgets after 0.3 s, and MenuResetIntro releases the lock after 0.45 s.
	/// </summary>
	public void CloseSettingsPressed()
	{
		currentMenuShowing = "Menu";
		iTween.Stop(menuBacker);
		iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0, -1500, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
		Invoke("HideBacker", 0.5f);
		iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, -80, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			buttonClick.pitch = 1.2f;
			buttonClick.Play();
		}
		FadeRGB();
		TweenAlpha.Begin(settingsPanel, 0.1f, 0);
		Invoke("HideSettings", 0.3f);
		Invoke("MenuResetIntro", 0.45f);
	}
	
	/// <summary>
	/// Invoked by name after a fixed delay by many openers to release the lock.
	/// </summary>
	private void MenuResetIntro()
	{
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Invoked by name from CloseSettingsPressed once the settings fade has run; it restores the
	/// main widgets and switches settings off.
	/// </summary>
	private void HideSettings()
	{
		if(NetworkManager.UseLiveSystem)
		{
			iTween.MoveTo(lifePanel, iTween.Hash("position", new Vector3(-110, -80, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		}
		chapterSelectBottomButtons[0].SetActive(false);
		foreach(GameObject go in settingsFade)
		{
			go.SetActive(true);
			TweenAlpha.Begin(go, 0.15f, 1);
		}
		if(challengeButton.transform.localPosition.x > 0)
		{
			TweenAlpha.Begin(challengeButton, 0.15f, 1);
		}
		settingsPanel.SetActive(false);
	}

	/// <summary>
	/// Releases the lock 0.5 s after it is started; the open argument is not read.
	/// </summary>
	IEnumerator MenuReset(bool open)
	{
		yield return new WaitForSeconds(0.5f);
		MenuController.menuMoving = false;
	}

	/// <summary>
	/// Recomputes everything after progress may have changed, for example after a server sync. It
	/// redoes medal totals, the settingsFade layout and every chapter page, then submits finished
	/// chapter times, adjusts ad layout and tutorial state, and refreshes the visible level or
	/// chapter screen.
	/// </summary>
	public void SyncProgress()
	{
		Debug.Log("Refreshing everything...");
		CalculateAllMedals();
		if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
		{
			settingsFade[7].SetActive(false);
			settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
			settingsFade[8].SetActive(true);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
		}
		else if(!Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
		{
			settingsFade[7].SetActive(false);
			settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
			settingsFade[8].SetActive(true);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
			vipPanel.SetActive(false);
		}
		else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) == 1)
		{
			settingsFade[7].SetActive(true);
			settingsFade[7].transform.localPosition = new Vector3(110, -80, 0);
			settingsFade[8].SetActive(true);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
			vipPanel.SetActive(false);
		}
		else if(Everyplay.IsRecordingSupported() && PlayerPrefs.GetInt("VIP", 0) != 1)
		{
			settingsFade[7].SetActive(true);
			settingsFade[7].transform.localPosition = new Vector3(325, -80, 0);
			settingsFade[8].SetActive(false);
			settingsFade[8].transform.localPosition = new Vector3(325, -80, 0);
		}
		foreach(Transform child in chapterObjectGrid.transform)
		{
			if(child.gameObject.GetComponent<ChapterObjectController>() != null)
			{
				child.gameObject.GetComponent<ChapterObjectController>().ChapterPanelInit();
			}
		}
		for(int i = 1; i <= Constants.totalChapters; i++)
		{
			// A medal on level i*20, the chapter's last level, counts as that chapter being
			// finished.
			if(GetLevelMedal.GetMedalOnLevel(i*20) > 0)
			{
				//Banked, Okay to send up scores
				if(AGSClient.IsServiceReady())
				{
					// Times go to the leaderboards in hundredths, so a total of 123.456 s is sent
					// as 12346. The AGS client is used when it is ready, otherwise Google Play
					// Games.
					AGSLeaderboardsClient.SubmitScore("LBChapter"+i, Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100));
				}
				else
				{
					switch(i)
					{
						case 1:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER1", (bool success) => {});
							break;
						case 2:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER2", (bool success) => {});
							break;
						case 3:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER3", (bool success) => {});
							break;
						case 4:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER4", (bool success) => {});
							break;
						case 5:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER5", (bool success) => {});
							break;
						case 6:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER6", (bool success) => {});
							break;
						default:
							break;
					}
				}
				StartCoroutine(NetworkManager.Instance.UpdateChapterLeaderboard(i, GetLevelMedal.GetChapterTotalTime(i)));
				// Times are saved as text in the format 00.00, so 5.1 becomes "05.10";
				// Chapter<i>Finished is set for other code to read.
				StartCoroutine(NetworkManager.Instance.SaveUserInfo("chapter"+i+"time", GetLevelMedal.GetChapterTotalTime(i).ToString("00.00")));
				PlayerPrefs.SetInt("Chapter"+i+"Finished", 1);
			}
		}
		for(int i = 1; i <= Constants.totalChapters; i++)
		{
			if(GetLevelMedal.IsDarkChapterFinished(i))
			{
				//Banked, Okay to send up scores
				if(AGSClient.IsServiceReady())
				{
					AGSLeaderboardsClient.SubmitScore("LBChapter"+i+"X", Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100));
				}
				else
				{
					switch(i)
					{
						case 1:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER1X", (bool success) => {});
							break;
						case 2:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER2X", (bool success) => {});
							break;
						case 3:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER3X", (bool success) => {});
							break;
						case 4:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER4X", (bool success) => {});
							break;
						case 5:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER5X", (bool success) => {});
							break;
						case 6:
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore((int)Mathf.RoundToInt(GetLevelMedal.GetDarkChapterTotalTime(i)*100), "YOUR_LEADERBOARD_ID_CHAPTER6X", (bool success) => {});
							break;
						default:
							break;
					}
				}
				StartCoroutine(NetworkManager.Instance.UpdateDarkChapterLeaderboard(i, GetLevelMedal.GetDarkChapterTotalTime(i)));
				StartCoroutine(NetworkManager.Instance.SaveUserInfo("darkchapter"+i+"time", GetLevelMedal.GetDarkChapterTotalTime(i).ToString("00.00")));
				PlayerPrefs.SetInt("Chapter"+i+"XFinished", 1);
			}
			else
			{
				// A dark chapter that no longer counts as finished has its XFinished flag cleared,
				// so the flag follows the current medal data.
				if(PlayerPrefs.GetInt("Chapter"+i+"XFinished", 0) == 1)
				{
					PlayerPrefs.SetInt("Chapter"+i+"XFinished", 0);
				}
			}
		}
		// Ad layout changes only once the AdsLevel has a medal. On non-Amazon models the intro
		// buttons move at once; on Amazon models DelayedSyncThing moves them after 2 s.
		if(GetLevelMedal.GetMedalOnLevel(NetworkManager.AdsLevel) > 0)
		{
			if(!SystemInfo.deviceModel.Contains("Amazon"))
			{
				//Verify ads are off
				if(PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
				{
					//No ads
					foreach(GameObject go in menuIntroButtons)
					{
						if(go.activeInHierarchy)
						{
							go.transform.localPosition = new Vector3(go.transform.localPosition.x, 80, 0);
						}
					}
				}
				else
				{
					//Ads showing, leave room for the banner
					foreach(GameObject go in menuIntroButtons)
					{
						if(go.activeInHierarchy)
						{
							go.transform.localPosition = new Vector3(go.transform.localPosition.x, 150, 0);
						}
					}
				}
			}
			else
			{
				//Reposition after a short delay
				Invoke("DelayedSyncThing", 2f);
			}
			// Beating the AdsLevel marks the tutorial as finished once and tells the ad manager
			// for this device.
			if(PlayerPrefs.GetInt("TutorialFinished", 0) != 1)
			{
				PlayerPrefs.SetInt("TutorialFinished", 1);
				if(SystemInfo.deviceModel.Contains("Amazon"))
				{
					AmazonAdsManager.tutDone = true;
				}
				else
				{
					AdMobManager.tutDone = true;
				}
			}
		}
		// Rebuilds whatever level screen is showing from chapterSelected and levelSelected, so
		// those fields must still hold the open chapter and level.
		if(currentMenuShowing == "LevelSelect")
		{
			MoveBackButton();
			levelSelector.Init(chapterSelected, false);
		}
		else if(currentMenuShowing == "LevelSelected")
		{
			MoveBackButton();
			levelSelector.Init(chapterSelected, false);
			levelSelectedPanel.GetComponent<LevelSelectedController>().Init(levelSelected);
		}
		else if(currentMenuShowing == "ChapterSelect")
		{
			MoveBackButton();
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
			{
				menuBackerHoriz.transform.localPosition = new Vector3(0, 0, 0);
				menuBackerHoriz.transform.localScale = new Vector3(0.85f, 1, 1);
				chapterSelectPanel.transform.localPosition = new Vector3(0, -10, -50);
				foreach(GameObject dot in chapterBottomDots)
				{
					dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, 100, dot.transform.localPosition.z);
				}
			}
			else
			{
				menuBackerHoriz.transform.localPosition = new Vector3(0, 35, 0);
				menuBackerHoriz.transform.localScale = new Vector3(0.7f, 1, 1);
				chapterSelectPanel.transform.localPosition = new Vector3(0, 25, -50);
				foreach(GameObject dot in chapterBottomDots)
				{
					dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, 160, dot.transform.localPosition.z);
				}
			}
		}
	}

	/// <summary>
	/// Invoked by name from SyncProgress; it sets the intro buttons to y 80 with ads off or y 150
	/// with a banner, the same rule as the non-Amazon branch there.
	/// </summary>
	private void DelayedSyncThing()
	{
		//Verify ads are off
		if(PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			//No ads
			foreach(GameObject go in menuIntroButtons)
			{
				if(go.activeInHierarchy)
				{
					go.transform.localPosition = new Vector3(go.transform.localPosition.x, 80, 0);
				}
			}
		}
		else
		{
			//Ads showing, leave room for the banner
			foreach(GameObject go in menuIntroButtons)
			{
				if(go.activeInHierarchy)
				{
					go.transform.localPosition = new Vector3(go.transform.localPosition.x, 150, 0);
				}
			}
		}
	}

	/// <summary>
	/// Public helper that slides the back button to y 80 or 150 according to the banner layout test
	/// used throughout this class.
	/// </summary>
	public void MoveBackButton()
	{
		//Move bottom buttons according to tutorial revealing ads or not
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 80, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		}
		else
		{
			iTween.MoveTo(chapterSelectBottomButtons[0], iTween.Hash("islocal", true, "position", new Vector3(110, 150, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		}
	}
}
