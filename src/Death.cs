/*
 * Turns the player lifting every finger during a run into a death. Update counts touches that are
 * neither ended nor cancelled, but only while StartPress.pressed is set and Finish.finished is
 * not. When that count is zero it calls loadNew, which appends death markers to
 * SummaryController's coordinate strings, clears the shared start flags, keeps the longest run,
 * zeroes the timer and destroys this object. DiedAnimation then updates lives, death counters and
 * achievements in PlayerPrefs, sends analytics events and shows a pooled explosion; it runs on the
 * pool's component because this object is already gone.
 */
using UnityEngine;
using System.Collections;

public class Death : MonoBehaviour {
	/// <summary>
	/// Static and shared with DeathCollide, which also clears it; Update sets it just before
	/// loadNew, and loadNew clears it again.
	/// </summary>
	public static bool dead = false;
	/// <summary>
	/// Guards the bookkeeping block in DiedAnimation, so a second coroutine started within the 0.1
	/// s window before it is cleared does not take another life or count another death.
	/// </summary>
	private bool removeLifeOnce = false;

	void Update()
	{
		if(StartPress.pressed && !Finish.finished)
		{
			int fingerAmount = 0;
			// Example: two touches, one in phase Ended this frame, gives fingerAmount 1, so no
			// death; with no touches at all the count stays 0.
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				{
					fingerAmount++;
				}
			}
			
			
			// The dead check stops a second loadNew while one is already in progress.
			if(fingerAmount == 0 && !dead)
			{
				dead = true;
				loadNew();
			}
		}
	}

	void loadNew()
	{
		// Appends the "e," token to the path string, then the death position as an "x,y," pair,
		// for example "3.5,2," for x 3.5 and y 2.
		SummaryController.playerCoords = SummaryController.playerCoords + "e,";
		
		string prevValue = SummaryController.deathCoords;
		SummaryController.deathCoords = prevValue + "" + gameObject.transform.position.x + "," + gameObject.transform.position.y + ",";
		
		// Started on the pool's MonoBehaviour because Destroy(gameObject) below would stop any
		// coroutine owned by this object.
		PathologicalGames.PoolManager.Pools["Pool"].StartCoroutine(DiedAnimation(gameObject.transform.position));
		
		dead = false;
		StartPress.pressed = false;
		StartLeave.hasLeft = false;
		
		DeathCollide.died = true;
		
		Destroy(gameObject);
		
		// Uses >=, so a run equal to the record still rewrites it; both timer fields are then
		// zeroed so the next run starts from 0.
		if(Timer.totalSeconds >= SummaryController.longestRun)
			SummaryController.longestRun = Timer.totalSeconds;
		Timer.totalSeconds = 0f;
		Timer.totalMSeconds = 0f;
	}
	
	IEnumerator DiedAnimation(Vector3 pos)
	{
		if(removeLifeOnce == false) {
			removeLifeOnce = true;
			
			if(NetworkManager.UseLiveSystem) {
				
				int lives = PlayerPrefs.GetInt("Lives");
			
				// If lives were full before this loss, the current UTC time is stored under
				// LastLifeIncreasedTime.
				if(lives == Constants.MaxLives)
					PlayerPrefs.SetString("LastLifeIncreasedTime", System.DateTime.UtcNow.ToString());
				
				lives--;
				
				PlayerPrefs.SetInt("Lives", lives);
				
				// Lives at or below zero mark the run as did-not-finish in SummaryController.
				if(lives <= 0) {
					SummaryController.DNF = true;
				}
			}
		
			// A death resets this chapter's single-run progress: the Single value goes to 0 and
			// the SingleLevels list is emptied.
			PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Single", 0);
			PlayerPrefs.SetString("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleLevels", "");
			
			PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths") + 1);
			if(Social.localUser.authenticated) {
				if(PlayerPrefs.GetInt("Deaths", 0) >= 1000) {
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_GPGS_ACHIEVEMENT_WALK_IT_OFF_ID", 100f, null);
				}
			}
			else if(AGSClient.IsServiceReady()) {
				// Progress is a percentage of 1000 deaths; for example 250 deaths sends 25.
				AGSAchievementsClient.UpdateAchievementProgress("totaldeaths", 100f * ((float)PlayerPrefs.GetInt("Deaths", 0) / 1000f), 0);
			}
			// The DeathsDone flag makes the trophy event and notification fire once, even though
			// the count keeps rising.
			if(PlayerPrefs.GetInt("Deaths", 0) >= 1000 && PlayerPrefs.GetInt("DeathsDone", 0) != 1) {
				PlayerPrefs.SetInt("DeathsDone", 1);
				if (GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("TrophyUnlocked","Trophies","Walk_It_Off");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "walkitoff", false);
			}
			
			// Level1Deaths counts deaths on level 1 only and stops at 10; from then on the block
			// below re-reports the achievement on every death.
			if(LevelLoader.LevelName == 1 && PlayerPrefs.GetInt("Level1Deaths") < 10)
				PlayerPrefs.SetInt("Level1Deaths", PlayerPrefs.GetInt("Level1Deaths") + 1);
			if(PlayerPrefs.GetInt("Level1Deaths", 0) >= 10) {
				if(Social.localUser.authenticated) {
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_GPGS_ACHIEVEMENT_FALSE_START_ID", 100f, null);
				}	
				else if(AGSClient.IsServiceReady()) {
					AGSAchievementsClient.UpdateAchievementProgress("level1deaths", 100f, 0);
				}
				if(PlayerPrefs.GetInt("Level1DeathsDone", 0) != 1) {
					PlayerPrefs.SetInt("Level1DeathsDone", 1);
					if (GoogleAnalytics.instance != null)
						GoogleAnalytics.LogEvent("TrophyUnlocked","Trophies","False_Start");
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "falsestart", false);
				}
			}
		
			Kochava.FireEvent("Deaths", "RemovedFinger");
			Kochava.FireEvent("DeathsByLevels", "Level " + LevelLoader.LevelName);

			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("LevelStart","Level","Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("LevelDeath","Level","Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("RemovedFinger","DeathReasons","Level" + LevelLoader.LevelName);
			}
			// Levels numbered 1000 or above are logged under one shared name rather than their
			// number.
			if(LevelLoader.LevelName < 1000)
				FlurryAgent.Instance.logEvent("Level | Level " + LevelLoader.LevelName + " | LevelStart");
			else
				FlurryAgent.Instance.logEvent("Level | SomeDarkLevel | LevelStart");
			FlurryAgent.Instance.logEvent("Level | Level | LevelDeath");
		}
	
		Transform explosion = PathologicalGames.PoolManager.Pools["Pool"].Spawn("ExplosionEffect",pos,Quaternion.Euler(0,0,0));
		// On non-tablet devices with ZoomOn set to 1 the explosion is drawn five times larger.
		if(!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 1) {
			explosion.localScale = new Vector3(5,5,5);	
		}
		else {
			explosion.localScale = Vector3.one;
		}
		explosion.transform.position = pos;
		// The life guard is released after 0.1 s; the explosion is returned to the pool 1 s later,
		// if it is still spawned.
		yield return new WaitForSeconds(0.1f);
		removeLifeOnce = false;
		yield return new WaitForSeconds(1f);
		if (PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(explosion))
		{
        	PathologicalGames.PoolManager.Pools["Pool"].Despawn(explosion);
		}
	}
}
