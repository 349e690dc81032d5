/*
 * Runs the level clock, cheat checks and two trophies. Each frame it writes the static time
 * counters into labels, advances them only while StartPress.pressed is set, and flags big pointer
 * jumps between frames. When play stops it turns on four extra colliders from StartPress. A
 * self-repeating Invoke adds a second of play time to PlayerPrefs each second. Trophies are
 * reported to Google Play Games, or to Amazon's games service when that is ready instead.
 */
using UnityEngine;
using GooglePlayGames;
using GoogleMobileAds.Api;

public class Timer
	: MonoBehaviour
{
	public UILabel timerSec;
	public UILabel timerMil;
	public static float totalSeconds;
	public static float totalMSeconds;
	public static float totalBarTime = 1000;
	bool dead;
	public static bool slowTime;
	public static int totalMissiles;
	bool missileTrophyUnlocked;
	bool scaleFinish = true;
	bool setOnce;
	public Vector3 oldPos = Vector3.zero;
	public static bool cheatMove;
	public static bool almostCheat;
	StartPress start;

	void Start()
	{
		totalMissiles = 0;
		cheatMove = false;
		almostCheat = false;
		start = FindObjectOfType (typeof(StartPress)) as StartPress;

		if (!MenuController.lowMemory)
			Application.targetFrameRate = 60;
		else
			Application.targetFrameRate = 30;

		// Missile trophy unlocked already?
		if (PlayerPrefs.GetInt ("MissileChase4", 0) == 1)
		{
			// GPG
			if (Social.localUser.authenticated)
			{
				PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, null);
			}
			// Amazon
			else if (AGSClient.IsServiceReady()) 
			{
				AGSAchievementsClient.UpdateAchievementProgress ("missiles4once", 100f, 0);
			}	
			
			// A trophy already saved is reported again at each Start, and the flag keeps Update
			// from unlocking it a second time.
			missileTrophyUnlocked = true;
		}
		else
		{
			missileTrophyUnlocked = false;
		}

		// Super glued
		Invoke ("PlayTimeCounter", 1);
	}

	void PlayTimeCounter()
	{
		// Runs once a second; 18000 seconds is five hours, and the PlayTimeDone key keeps the
		// notice from showing more than once.
		PlayerPrefs.SetInt ("PlayTime", PlayerPrefs.GetInt ("PlayTime") +1);

		if (PlayerPrefs.GetInt ("PlayTime", 0) >= 18000 && PlayerPrefs.GetInt ("PlayTimeDone", 0) != 1)
		{
			PlayerPrefs.SetInt ("PlayTimeDone", 1);

			if (GoogleAnalytics.instance != null)
				GoogleAnalytics.LogEvent ("TrophyUnlocked", "Trophies", "Glued");
			NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_TrophyUnlocked"), "glued");
		}

		Invoke ("PlayTimeCounter", 1);
	}

	void Update()
	{
		timerSec.text = totalSeconds.ToString ("00");
		timerMil.text = totalMSeconds.ToString ("00");

		if (StartPress.pressed)
		{
			if (!setOnce)
			{
				setOnce = true;
				oldPos = Input.mousePosition;
			}

			// At 60 frames per second each frame adds about 1.39, so the counter reaches 99 after
			// about 72 frames, roughly 1.2 real seconds per shown second; any overshoot past 99 is
			// dropped by the reset to 0.
			totalMSeconds += 83.1f * Time.deltaTime;
			
			if (totalMSeconds >= 99)
			{
				totalSeconds = Mathf.Floor (totalSeconds + 1);
				totalMSeconds = 0;
			}


			// Cheat
			if (LevelLoader.LevelName > 1)
			{
				// The distance is from last frame's pointer to this frame's, so a 200-unit jump in
				// one frame sets almostCheat and 300 sets cheatMove; levels 0 and 1 are not
				// checked.
				if (Input.mousePosition != oldPos)
				{
					if (Vector3.Distance (oldPos, Input.mousePosition) >= 200)
						almostCheat = true;

					if (Vector3.Distance (oldPos, Input.mousePosition) >= 300)
						cheatMove = true;
				}
			}

			oldPos = Input.mousePosition;
		}
		else
		{
			// The cheat flags are cleared only when play stops, so once set they hold until the
			// end of that run.
			if (setOnce)
			{
				setOnce = false;

				// Extra colliders on
				start.outerColl1.SetActive (true);
				start.outerColl2.SetActive (true);
				start.outerColl3.SetActive (true);
				start.outerColl4.SetActive (true);
			}

			if (cheatMove)
			{
				cheatMove = false;
			}

			if (almostCheat)
			{
				almostCheat = false;
			}
		}
		
		//////////// TROPHIES
		if (!missileTrophyUnlocked)
		{
			// totalMissiles is reset in Start, so the fourth missile counted since this scene
			// began unlocks the trophy.
			if (totalMissiles >= 4)
			{
				missileTrophyUnlocked = true;
				PlayerPrefs.SetInt ("MissileChase4", 1);

				if (GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent ("TrophyUnlocked", "Trophies", "Cant_Catch_Me");
				NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_TrophyUnlocked"), "cantcatchme");

					
				// GPG
				if (Social.localUser.authenticated)
				{
					PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, null);
				}
				// Amazon
				else if (AGSClient.IsServiceReady()) 
				{
					AGSAchievementsClient.UpdateAchievementProgress ("missiles4once", 100f, 0);
				}	
			}
		}
	}
}
