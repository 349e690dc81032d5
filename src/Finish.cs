/*
 * Handles the finish tile: it decides when the object tagged "Char" counts as having finished a
 * run, sets the static flags other components read, and records stats and analytics. All three
 * collision callbacks apply the same test. During a valid run (not dead, has left the start, no
 * cheat state) the run finishes through DeadNow once any prism requirement is met. Otherwise,
 * outside prism levels, CheatDeathCall ends it as a death. Update also lets a pointer ray on the
 * finish line finish the run, and keeps the prism counter and tile fade in step with
 * SummaryController; both outcomes clear StartPress.pressed and StartLeave.hasLeft, so a new
 * attempt must start over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class Finish : MonoBehaviour {
	/// <summary>
	/// Static, so every Finish instance shares it; DeadNow sets it, and while it is true Update
	/// leaves the prism display alone.
	/// </summary>
	public static bool finished = false;
	
	public UIPanel board;
	LevelLoader loader;
	Moving player;
	public UILabel prismLabel;
	
	private UISprite thisSprite;
	
	void Start() {
		board = transform.parent.GetComponent<UIPanel>();
		loader = transform.parent.transform.parent.GetComponent<LevelLoader>();
		thisSprite = gameObject.GetComponent<UISprite>();

		// Counter-rotates the prism label so it stays upright on a rotated tile: a tile at 90
		// degrees gives the label 270, summing to 360. Rounding absorbs float noise such as
		// 89.9999, and any angle other than the four right angles leaves the label unchanged.
		switch (Mathf.RoundToInt(transform.localEulerAngles.z))
		{
			case 0:
				prismLabel.transform.localEulerAngles = new Vector3(0, 0, 0);
				break;
			case 90:
				prismLabel.transform.localEulerAngles = new Vector3(0, 0, 270);
				break;
			case 270:
				prismLabel.transform.localEulerAngles = new Vector3(0, 0, 90);
				break;
			case 180:
				prismLabel.transform.localEulerAngles = new Vector3(0, 0, 180);
				break;
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		// Finishing needs a live run that has left the start with no cheat state; on prism levels
		// every prism must also be collected, otherwise the contact is ignored.
		if (collision.gameObject.tag == "Char" && !DeathCollide.died && StartLeave.hasLeft && !Timer.cheatMove && !GetLevelMedal.isCheating())
		{
			if (!SummaryController.isPrismLevel || (SummaryController.isPrismLevel && SummaryController.PrismCount >= SummaryController.PrismTotal))
			{
				DeadNow(collision.gameObject);
			}
		}
		else if (!SummaryController.finishEnemyReplay && collision.gameObject.tag == "Char" && !SummaryController.isPrismLevel)
		{
			// Any other contact by the character, when this is neither a finish-enemy replay nor a
			// prism level, ends the run as a death, for example touching the finish before leaving
			// the start.
			CheatDeathCall(collision.gameObject);
		}
	}
	
	/// <summary>
	/// Same test as OnCollisionEnter, so leaving contact can also finish or end the run.
	/// </summary>
	void OnCollisionExit(Collision collision) {
		if (collision.gameObject.tag == "Char" && !DeathCollide.died && StartLeave.hasLeft && !Timer.cheatMove && !GetLevelMedal.isCheating())
		{
			if (!SummaryController.isPrismLevel || (SummaryController.isPrismLevel && SummaryController.PrismCount >= SummaryController.PrismTotal))
			{
				DeadNow(collision.gameObject);
			}
		}
		else if (!SummaryController.finishEnemyReplay && collision.gameObject.tag == "Char" && !SummaryController.isPrismLevel)
		{
			CheatDeathCall(collision.gameObject);
		}
	}
	
	/// <summary>
	/// Repeats the test every physics step while touching, so a requirement met mid-contact, such
	/// as the last prism, still finishes the run.
	/// </summary>
	void OnCollisionStay(Collision collision) {
		if (collision.gameObject.tag == "Char" && !DeathCollide.died && StartLeave.hasLeft && !Timer.cheatMove && !GetLevelMedal.isCheating())
		{
			if (!SummaryController.isPrismLevel || (SummaryController.isPrismLevel && SummaryController.PrismCount >= SummaryController.PrismTotal))
			{
				DeadNow(collision.gameObject);
			}
		}
		else if (!SummaryController.finishEnemyReplay && collision.gameObject.tag == "Char" && !SummaryController.isPrismLevel)
		{
			CheatDeathCall(collision.gameObject);
		}
	}
	
	void LoadPlayer() {
		// Looked up lazily and cached, because only the pointer-based finish in Update needs the
		// player.
		player = FindObjectOfType(typeof(Moving)) as Moving;
	}
	
	IEnumerator DelayedRemove() {
		yield return new WaitForSeconds(1f);
		board.gameObject.SetActive(false);
	}
	
	void Update () {
		if (!DeathCollide.died && StartPress.pressed) {
			
			///HACK CODE///
			Ray ray = UICamera.currentCamera.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// Casts from the UI camera through the pointer; if the first hit is tagged FinishLine
			// during a run, the player is moved onto that tile and finished without needing a
			// physics contact.
			if (Physics.Raycast(ray, out hit) && hit.transform.tag == "FinishLine" && !StartPress.outerPressed && !Timer.cheatMove && !GetLevelMedal.isCheating()) {
				if (!SummaryController.isPrismLevel || (SummaryController.isPrismLevel && SummaryController.PrismCount >= SummaryController.PrismTotal))
				{
					if (player == null) {
						LoadPlayer();
					}
					player.transform.position = hit.transform.position;
					DeadNow(player.gameObject);
				}
			}
			///HACK CODE END///
			if (SummaryController.isPrismLevel && !finished)
			{
				// Once all prisms are in, the tile turns fully opaque and hides the counter; until
				// then it stays at 0.2 alpha and the label shows progress, so 3 of 5 reads "3/5".
				if (SummaryController.PrismCount >= SummaryController.PrismTotal && thisSprite.alpha < 1) {
					thisSprite.alpha = 1f;
					prismLabel.gameObject.SetActive(false);
				}
				else if (SummaryController.PrismCount < SummaryController.PrismTotal)
				{
					if (thisSprite.alpha > 0.2f) {
					    thisSprite.alpha = 0.2f;
					}
					
					prismLabel.text = SummaryController.PrismCount + "/" + SummaryController.PrismTotal;
				}
			}
		}
		else
		{
			// With no run active, a prism level whose counter was hidden is reset to the
			// uncollected state, unless the level has already finished.
			if (SummaryController.isPrismLevel && !prismLabel.gameObject.activeInHierarchy && !finished)
			{
				SummaryController.PrismCount = 0;
				thisSprite.alpha = 0.2f;
				prismLabel.gameObject.SetActive(true);
				prismLabel.text = "0/" + SummaryController.PrismTotal;
			}
			
			// Prisms gathered in an abandoned attempt are discarded so the next one starts from
			// zero.
			if (SummaryController.PrismCount > 0) {
				SummaryController.PrismCount = 0;
				prismLabel.text = "0/" + SummaryController.PrismTotal;
			}
		}
	}
	
	/// <summary>
	/// Ends the run as a win: fires the Finishes event, starts the win effect at the character,
	/// sets finished and DeathCollide.deathFinal, and clears the run flags.
	/// </summary>
	void DeadNow(GameObject go) {
		Kochava.FireEvent("Finishes", "Level " + LevelLoader.LevelName);
		StartCoroutine(DiedAnimation(go.transform.position));
		Death.dead = false;
		StartPress.pressed = false;
		StartLeave.hasLeft = false;
		finished = true;
		DeathCollide.deathFinal = true;
		// longestRun only grows: a 42 second run replaces a stored 30, while a 20 second one does
		// not.
		if (Timer.totalSeconds >= SummaryController.longestRun) {
			SummaryController.longestRun = Timer.totalSeconds;
		}
		// Appends this tile's position and the marker fe to playerCoords, formatted with invariant
		// culture so decimals always use a dot.
		string temp = SummaryController.playerCoords;
        SummaryController.playerCoords = temp + transform.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + transform.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",fe,";
		
		// The character is destroyed before every CharChange is told the level is finished.
		Destroy (go.gameObject);
		var chars = FindObjectsOfType(typeof(CharChange)) as CharChange[];
		foreach (var ch in chars)
		{
			ch.Finished();
		}
	}
	
	IEnumerator DiedAnimation(Vector3 pos) {
		// Spawns from the pool; on non-tablets with ZoomOn set to 1 the effect is scaled up five
		// times.
		Transform explosion = PoolManager.Pools["Pool"].Spawn("WinEffect", pos, Quaternion.Euler(0, 0, 0));
		
		if(!Util.isTablet() && (PlayerPrefs.GetInt("ZoomOn") == 1))
		{
			explosion.localScale = new Vector3(5f, 5f, 5f);
		}
		else
		{
			explosion.localScale = Vector3.one;
		}
		
		explosion.transform.position = pos;
		yield return new WaitForSeconds(.1f);
		
		// WaitForSeconds runs on scaled time, so at timeScale 0.2 the 0.1 s wait lasts about 0.5 s
		// of real time before normal speed returns.
		Time.timeScale = 0.2f;
		yield return new WaitForSeconds(.1f);
		Time.timeScale = 1;
		
		yield return new WaitForSeconds(3f);
		// The effect goes back to the pool about 3 s later.
		PoolManager.Pools["Pool"].Despawn(explosion);
	}
	
	/// <summary>
	/// Ends the run as a death: adds the marker e and this tile's position to the coordinate logs,
	/// clears the run flags, sets DeathCollide.died and destroys the character. It folds the timer
	/// into longestRun and then resets the timer, so the next attempt times from zero.
	/// </summary>
	void CheatDeathCall(GameObject go) {
		SummaryController.playerCoords += "e,";
		string tempOne = SummaryController.deathCoords;
		SummaryController.deathCoords = tempOne + string.Empty + gameObject.transform.position.x + "," + gameObject.transform.position.y + ",";
		StartCoroutine(CheatDiedAnimation(go.transform.position));
		Death.dead = false;
		
		StartPress.pressed = false;
		StartPress.outerPressed = false;
		StartLeave.hasLeft = false;
		
		DeathCollide.died = true;
		
		Destroy (go);
		if (Timer.totalSeconds >= SummaryController.longestRun) {
			SummaryController.longestRun = Timer.totalSeconds;
		}
		Timer.totalMSeconds = 0;
		Timer.totalSeconds = 0;
		// Resets Moving's shield flags for the next character.
		Moving.shieldHurt = false;
		Moving.shieldGone = true;
	}
	
	/// <summary>
	/// Lets the penalty and stats block in CheatDiedAnimation run once even if several collision
	/// callbacks fire together; it reopens 0.1 s after the effect spawns.
	/// </summary>
	bool removeLifeOnce = false;
	IEnumerator CheatDiedAnimation(Vector3 pos) {
		if (!removeLifeOnce){
			removeLifeOnce = true;
			if (NetworkManager.UseLiveSystem) {
				// With the live system on, one life is spent. Dropping from the maximum stores the
				// current UTC time as LastLifeIncreasedTime, and reaching zero or below marks the
				// level DNF.
				int lives = PlayerPrefs.GetInt("Lives");
				if (lives == Constants.MaxLives) {
					PlayerPrefs.SetString("LastLifeIncreasedTime", System.DateTime.UtcNow.ToString());
				}
				lives--;
				PlayerPrefs.SetInt("Lives", lives);
				if (lives <= 0) {
					SummaryController.DNF = true;
				}
			}
			// A death clears this chapter's Single value and its level list.
			PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Single", 0);
			PlayerPrefs.SetString("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleLevels", string.Empty);
			
			// The death count feeds the 1000-death achievement: Google Play gets it only at 1000,
			// while the AGS client gets percentage progress, so 250 deaths reports 25. DeathsDone
			// keeps the trophy notice and analytics to a single firing.
			PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths") + 1);
			if (Social.localUser.authenticated)
			{
				if (PlayerPrefs.GetInt("Deaths", 0) >= 1000) { GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_WALK_IT_OFF", 100d, null); }
			}
			else if(AGSClient.IsServiceReady())
			{
				AGSAchievementsClient.UpdateAchievementProgress("totaldeaths",  100f * (PlayerPrefs.GetInt("Deaths", 0) / 1000F), 0);
			}
			
			if (PlayerPrefs.GetInt("Deaths", 0) >= 1000 && PlayerPrefs.GetInt("DeathsDone", 0) != 1) {
				PlayerPrefs.SetInt("DeathsDone", 1);
				if(GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Walk_It_Off");
                NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "walkitoff", false);
			}
			
			// Level 1 deaths are counted up to 10. From then on the false-start achievement is
			// reported on every death, but Level1DeathsDone limits the notification to one.
			if (LevelLoader.LevelName == 1 && PlayerPrefs.GetInt("Level1Deaths") < 10)
			{
				PlayerPrefs.SetInt("Level1Deaths", (PlayerPrefs.GetInt("Level1Deaths") + 1));
			}
			
			if (PlayerPrefs.GetInt("Level1Deaths", 0) >= 10) {
				if (Social.localUser.authenticated) {
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_FALSE_START", 100d, null);
				}
				else if(AGSClient.IsServiceReady())
				{
					AGSAchievementsClient.UpdateAchievementProgress("level1deaths",  100f, 0);
				}
				
				if (PlayerPrefs.GetInt("Level1DeathsDone", 0) != 1) {
					PlayerPrefs.SetInt("Level1DeathsDone", 1);
					if(GoogleAnalytics.instance != null)
						GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "False_Start");
                    NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "falsestart", false);
				}
			}
			
			Kochava.FireEvent("Deaths", "RemovedFinger");
			Kochava.FireEvent("DeathsByLevels", "Level " + LevelLoader.LevelName);
			
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("LevelStart", "Level", "Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("LevelDeath", "Level", "Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("RemovedFinger", "DeathReasons", "Level" + LevelLoader.LevelName);
			}
			
			// Levels numbered 1000 or higher are logged under one shared name instead of their
			// number.
			if (LevelLoader.LevelName < 1000) {
				FlurryAgent.Instance.logEvent("Level | Level " + LevelLoader.LevelName + " | LevelStart");
			}
			else {
				FlurryAgent.Instance.logEvent("Level | SomeDarkLevel | LevelStart");
			}
			FlurryAgent.Instance.logEvent("Level | Level | LevelDeath");
		}
		Transform explosion = PoolManager.Pools["Pool"].Spawn("ExplosionEffect", pos, Quaternion.Euler(0, 0, 0));
		
		if(!Util.isTablet() && (PlayerPrefs.GetInt("ZoomOn") == 1))
		{
			explosion.localScale = new Vector3(5f, 5f, 5f);
		}
		else
		{
			explosion.localScale = Vector3.one;
		}
		
		explosion.transform.position = pos;
		yield return new WaitForSeconds(.1f);
		removeLifeOnce = false;
		yield return new WaitForSeconds(1f);
		// Despawns only if the effect is still spawned.
		if (PoolManager.Pools["Pool"].IsSpawned(explosion)) {
			PoolManager.Pools["Pool"].Despawn(explosion);
		}
	}
}
