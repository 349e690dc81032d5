/*
 * Kills the player when an object tagged "Char" touches this collider after StartLeave.hasLeft is
 * set and before Finish.finished. Entering or leaving contact kills at once, while staying in
 * contact adds up time and kills at 0.5 s. DeathNow checks the shield: without one, or once
 * Moving.shieldGone is set, it records the death as Death.loadNew does, sets the static died flag
 * and destroys the player. With the shield still up it calls ShortInvincibility, which shows a
 * shield effect, sets Moving.shieldHurt and after 0.5 s marks the shield gone, so the next hit is
 * fatal. DiedAnimation matches Death's but also counts wall deaths and spawns "HurtWords".
 */
using UnityEngine;
using System.Collections;

public class DeathCollide : MonoBehaviour {
	
	/// <summary>
	/// Seconds of contact summed across OnCollisionStay calls, starting from zero in Start.
	/// </summary>
	private float touched = 0f;
	public static int deathPenalty = 300;
	public static bool deathFinal = false;
	
	/// <summary>
	/// Position of the last shielded hit, stored by ShortInvincibility.
	/// </summary>
	private Vector3 wallCollisionPos;
	
	private bool cheatDeathCalled = false;
	
	void Start()
	{	
		touched = 0;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Char")
		{
			if(StartLeave.hasLeft && !Finish.finished)
				DeathNow(collision.gameObject);
		}
	}
	
	/// <summary>
	/// Leaving contact is fatal too, so even a brief touch kills on both enter and exit.
	/// </summary>
	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.tag == "Char")
		{
			if(StartLeave.hasLeft && !Finish.finished)
				DeathNow(collision.gameObject);
		}
	}
	
	void OnCollisionStay(Collision collision)
	{
		if(collision.gameObject.tag == "Char")
		{	
			if(StartLeave.hasLeft && !Finish.finished)
			{
				touched += Time.deltaTime;
				
				// Example: at about 0.0167 s per frame, roughly 30 Stay calls reach 0.5.
				if(touched >= 0.5f)
				{
					DeathNow(collision.gameObject);
				}
			}
		}
		else if(collision.gameObject.tag == "Char")
		{	
			if(StartLeave.hasLeft && !Finish.finished)
			{
				if(collider.bounds.Contains(collision.transform.position))
				{
					CheatDeathCall(collision.gameObject);
				}
				else
				{
					DeathNow(collision.gameObject);
				}
			}
		}
	}
	
	void DeathNow(GameObject go)
	{
		// Reduces to no shield or shield already spent; an active, unspent shield goes to the else
		// branch.
		if(!PowerupManager.shieldActive || (PowerupManager.shieldActive && Moving.shieldGone)) {
			SummaryController.playerCoords = SummaryController.playerCoords + "e,";
			
			string prevValue = SummaryController.deathCoords;
			SummaryController.deathCoords = prevValue + "" + go.transform.position.x + "," + go.transform.position.y + ",";
			
			// The coroutine runs on this wall object, not on the player destroyed below, so it is
			// not cut short.
			StartCoroutine(DiedAnimation(go.transform.position));
			
			Death.dead = false;
			StartPress.pressed = false;
			StartLeave.hasLeft = false;
			
			// Static flag shared with Death.loadNew, which sets it as well.
			died = true;
			
			Destroy(go);
			
			if(Timer.totalSeconds >= SummaryController.longestRun)
				SummaryController.longestRun = Timer.totalSeconds;
			Timer.totalMSeconds = 0f;
			Timer.totalSeconds = 0f;
		}
		else {
			// While shieldHurt is true, further hits during the 0.5 s window do nothing.
			if(!Moving.shieldHurt) {
				ShortInvincibility(go, go.transform.position);
			}
		}
	}
	
	/// <summary>
	/// Does the fatal path of DeathNow without the shield check, then also clears shieldHurt and
	/// marks the shield spent.
	/// </summary>
	void CheatDeathCall(GameObject go)
	{
		SummaryController.playerCoords = SummaryController.playerCoords + "e,";
			
		string prevValue = SummaryController.deathCoords;
		SummaryController.deathCoords = prevValue + "" + go.transform.position.x + "," + go.transform.position.y + ",";
		
		StartCoroutine(DiedAnimation(go.transform.position));
		
		Death.dead = false;
		StartPress.pressed = false;
		StartLeave.hasLeft = false;
		
		died = true;
		
		Destroy(go);
		
		if(Timer.totalSeconds >= SummaryController.longestRun)
			SummaryController.longestRun = Timer.totalSeconds;
		Timer.totalMSeconds = 0f;
		Timer.totalSeconds = 0f;
		
		Moving.shieldHurt = false;
		Moving.shieldGone = true;
	}
	
	void ShortInvincibility(GameObject go, Vector3 pos)
	{
		StartCoroutine(ShieldDiedAnimation(go.transform.position));
		
		Moving.shieldHurt = true;
		
		wallCollisionPos = pos;
		
		// Invoke calls by method name, so renaming FixSelf breaks this call; it runs 0.5 s later
		// on this object.
		Invoke("FixSelf", 0.5f);
	}
	
	void FixSelf()
	{
		// Ends the invincibility window; with shieldGone set, DeathNow's next call takes the fatal
		// path.
		Moving.shieldHurt = false;
		Moving.shieldGone = true;
	}
	
	IEnumerator ShieldDiedAnimation(Vector3 pos)
	{
		// Spawned without a position argument and then moved to pos.
		Transform explosion = PathologicalGames.PoolManager.Pools["Pool"].Spawn("ShieldExplosionEffect");
		explosion.transform.position = pos;
		yield return new WaitForSeconds(1f);
		if (PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(explosion))
		{
        	PathologicalGames.PoolManager.Pools["Pool"].Despawn(explosion);
		}
	}
	
	/// <summary>
	/// Set by both death paths in this class and by Death.loadNew.
	/// </summary>
	public static bool died = false;
	private bool removeLifeOnce = false;
	
	IEnumerator DiedAnimation(Vector3 pos)
	{
		if(removeLifeOnce == false) {
			removeLifeOnce = true;
			
			if(NetworkManager.UseLiveSystem) {
				
				int lives = PlayerPrefs.GetInt("Lives");
			
				if(lives == Constants.MaxLives)
					PlayerPrefs.SetString("LastLifeIncreasedTime", System.DateTime.UtcNow.ToString());
				
				lives--;
				
				PlayerPrefs.SetInt("Lives", lives);
				
				if(lives <= 0) {
					SummaryController.DNF = true;
				}
			}
		
			PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Single", 0);
			PlayerPrefs.SetString("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleLevels", "");
		
			// Wall deaths are counted in their own key and also in the total Deaths.
			PlayerPrefs.SetInt("WallDeaths", PlayerPrefs.GetInt("WallDeaths") + 1);
			PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths") + 1);
			if(Social.localUser.authenticated) {
				// The Play Games achievement here fires at 100 wall deaths, while the other
				// service's progress and the local trophy below use 250.
				if(PlayerPrefs.GetInt("WallDeaths", 0) >= 100) {
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_GPGS_ACHIEVEMENT_CRASH_TEST_DUMMY_ID", 100f, null);
				}
				if(PlayerPrefs.GetInt("Deaths", 0) >= 1000) {
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_GPGS_ACHIEVEMENT_WALK_IT_OFF_ID", 100f, null);
				}
			}
			else if(AGSClient.IsServiceReady()) {
				// Example: 100 wall deaths sends 40, that is 100 of 250 as a percentage.
				AGSAchievementsClient.UpdateAchievementProgress("walldeaths250", 100f * ((float)PlayerPrefs.GetInt("WallDeaths", 0) / 250f), 0);
				AGSAchievementsClient.UpdateAchievementProgress("totaldeaths", 100f * ((float)PlayerPrefs.GetInt("Deaths", 0) / 1000f), 0);
			}
			if(PlayerPrefs.GetInt("WallDeaths", 0) >= 250 && PlayerPrefs.GetInt("WallDeathsDone", 0) != 1) {
				PlayerPrefs.SetInt("WallDeathsDone", 1);
				if (GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("TrophyUnlocked","Trophies","Crash_Test_Dummy");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "crashtestdummy", false);
			}
			if(PlayerPrefs.GetInt("Deaths", 0) >= 1000 && PlayerPrefs.GetInt("DeathsDone", 0) != 1) {
				PlayerPrefs.SetInt("DeathsDone", 1);
				if (GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("TrophyUnlocked","Trophies","Walk_It_Off");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "walkitoff", false);
			}
			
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
		
			Kochava.FireEvent("Deaths", "Wall");
			Kochava.FireEvent("DeathsByLevels", "Level " + LevelLoader.LevelName);
			
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("LevelStart","Level","Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("LevelDeath","Level","Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("Wall","DeathReasons","Level" + LevelLoader.LevelName);
			}
			if(LevelLoader.LevelName < 1000)
				FlurryAgent.Instance.logEvent("Level | Level " + LevelLoader.LevelName + " | LevelStart");
			else
				FlurryAgent.Instance.logEvent("Level | SomeDarkLevel | LevelStart");
			FlurryAgent.Instance.logEvent("Level | Level | LevelDeath");
		}
		
		// The "HurtWords" effect is spawned at the death position at normal scale.
		Transform words = PathologicalGames.PoolManager.Pools["Pool"].Spawn("HurtWords",pos,Quaternion.Euler(0,0,0));
		words.localScale = Vector3.one;
		words.transform.position = pos;
		
		Transform explosion = PathologicalGames.PoolManager.Pools["Pool"].Spawn("ExplosionEffect",pos,Quaternion.Euler(0,0,0));
		if(!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 1) {
			explosion.localScale = new Vector3(5,5,5);	
		}
		else {
			explosion.localScale = Vector3.one;
		}
		explosion.transform.position = pos;
		// Same timing as Death: the guard is released after 0.1 s, and the explosion goes back to
		// the pool after a further 1 s.
		yield return new WaitForSeconds(0.1f);
		removeLifeOnce = false;
		yield return new WaitForSeconds(1f);
		if (PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(explosion))
		{
        	PathologicalGames.PoolManager.Pools["Pool"].Despawn(explosion);
		}
	}
}
