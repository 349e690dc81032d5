/*
 * Drives the player marker during a run: each physics step, while StartPress.pressed is set, it
 * raycasts from the UI camera through the pointer and moves the marker to the hit point, minus
 * StartPress.difference when the press began on an outer collider. Touching a Wall, an Enemy or,
 * outside zoom mode 2, a Backer collider ends the run through CheatDeathCall. That call records
 * the death, spends a life, updates statistics and achievements, and destroys the marker. Start
 * picks size and tint from the zoom setting, device type and difficulty. Shield state is shared
 * through the static flags, which StartPress clears on a new press and this class sets as the
 * shield is lost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PathologicalGames;
using GooglePlayGames;

public class Moving : MonoBehaviour {
	
	public static Vector3 currentPos = Vector3.zero;
	private bool zoomSetOn;
	private bool postHeat;
	/// <summary>
	/// Latched true when the pointer ray or the marker's own forward ray finds a blocking collider;
	/// once set, the marker stops following the pointer.
	/// </summary>
	private bool wallDone;
	/// <summary>
	/// Makes CheatDeathCall run once, since wallDone stays set over later physics steps.
	/// </summary>
	private bool wallDead;
	
	/// <summary>
	/// While set, FixedUpdate blinks the sprite alpha and changeColor stops cycling.
	/// </summary>
	public static bool shieldHurt = false;
	/// <summary>
	/// Set when a run ends and by CooldownMissile; cleared by StartPress when a run starts with the
	/// shield active.
	/// </summary>
	public static bool shieldGone = false;
	/// <summary>
	/// Starts the 0.5 s CooldownMissile timer in FixedUpdate; cleared when that timer fires.
	/// </summary>
	public static bool hitByMissile = false;
	public static bool wallHit = false;
	private float zoomOffset = 0.15f;
	
	private float alpha;
	private float rotation;
	private UISprite sprite;
	/// <summary>
	/// Keeps a second Invoke from being queued while the 0.5 s cooldown is pending.
	/// </summary>
	private bool missileCooldown;
	/// <summary>
	/// Guards DiedAnimation so a life and the death statistics are counted once per death.
	/// </summary>
	private bool removeLifeOnce;
	private int count;
	
	private bool tablet;
	
	private bool leadPlayer;
	private float aliveCount;
	
	private bool updateStart;
	
	private Color[] colors;
	private bool waitOneFrame;
	
	private void Start () {
		sprite = GetComponent<UISprite>();
		tablet = Util.isTablet();
		
		currentPos = this.transform.position;
		
		//Init SpriteControl Colors
		colors = new Color[10];
		colors[0] = new Color(0f, 0.42352942f, 0.65882355f); //BLUE
		colors[1] = new Color(0.1254902f, 0.5882353f, 0.33333334f); //GREEN
		colors[2] = new Color(0.37254903f, 0.28235295f, 0.5764706f); //PURPLE
		colors[3] = new Color(0.83137256f, 0.7176471f, 0.16078432f); //YELLOW
		colors[4] = new Color(0.8784314f, 0.5254902f, 0.101960786f); //ORANGE
		colors[5] = new Color(0.8509804f, 0.27450982f, 0.21960784f); //RED
		colors[6] = new Color(0.85490197f, 0.2784314f, 0.21960784f); //ALARM
		colors[7] = new Color(0.85490197f, 0.40784314f, 0.6156863f); //PINK
		
		// leadPlayer needs both the LeadOn preference and a level that allows it.
		if(PlayerPrefs.GetInt("LeadOn", 0) == 1 && GetLevelMedal.CanLeadOnThisLevel(LevelLoader.LevelName)){
			
			leadPlayer = true;
		}
		else {
			leadPlayer = false;
		}
		
		// On phones the lines sprite is shown and tinted by difficulty, and unknown difficulty
		// names fall back to the first colour; on tablets the sprite starts hidden.
		if(!Util.isTablet()){
			sprite.enabled = true;
			zoomSetOn = true;
			
			switch(LevelLoader.difficulty){
			case "Very Easy":
				sprite.color = colors[0];
				break;
			case "Easy":
				sprite.color = colors[1];
				break;
			case "Moderate":
				sprite.color = colors[2];
				break;
			case "Hard":
				sprite.color = colors[3];
				break;
			case "Very Hard":
				sprite.color = colors[4];
				break;
			case "Super Hard":
				sprite.color = colors[5];
				break;
			case "Gems":
				sprite.color = colors[7];
				break;
			default:
				sprite.color = colors[0];
				break;	
			}
		}
		else {
			zoomSetOn = false;
			sprite.spriteName = "linesWhite";
			sprite.enabled = false;
			sprite.color = colors[0];
		}
		
		// An active shield shows the sprite as white lines and starts the colour cycle.
		if(PowerupManager.shieldActive){
			sprite.enabled = true;
			sprite.spriteName = "linesWhite";
			sprite.color = colors[0];
			StartCoroutine(changeColor());
		}
		
		// Zoom mode 1 scales by LevelLoader.scaleAmount, so a scale of 1.5 gives zoomOffset 0.3;
		// mode 2 uses a fixed 1.7; tablets and other modes keep scale 1. A tall start then
		// subtracts 0.05, e.g. 0.3 becomes 0.25. StartPress.PressedDir derives its zoomLevel with
		// the same formula.
		if(!tablet && PlayerPrefs.GetInt("ZoomOn") == 1){
			transform.localScale = new Vector3(LevelLoader.scaleAmount, LevelLoader.scaleAmount, LevelLoader.scaleAmount);
			sprite.width = 85;
			sprite.height = 85;
			zoomOffset = 0.2f * LevelLoader.scaleAmount;
		}
		else if(!tablet && PlayerPrefs.GetInt("ZoomOn") == 2){
			transform.localScale = new Vector3(1.7f, 1.7f, 1.7f); 
			sprite.width = 90;
			sprite.height = 90;
			zoomOffset = 0.3f;
		}
		else {
			sprite.width = 100; 
			sprite.height = 100;
			transform.localScale = new Vector3(1f, 1f, 1f);
			zoomOffset = 0.2f;
		}
		
		if(LevelLoader.startTall){
			zoomOffset -= 0.05f;
		}
		
		wallDead = false;
	}
	
	/// <summary>
	/// Re-schedules itself every 0.1 s while the shield is active and neither hurt nor gone. count
	/// is bumped before the wait and wraps from 7 to 0, so the tints run 1, 2, …, 6, 0, 1 and index
	/// 7 is never reached. The flags are checked again after the wait, so a shield lost during the
	/// wait stops the cycle.
	/// </summary>
	private IEnumerator changeColor(){
		if(PowerupManager.shieldActive && !shieldHurt && !shieldGone){
			count++;
			if(count == 7) count = 0;
			
			yield return new WaitForSeconds(0.1f);
			
			if(PowerupManager.shieldActive && !shieldHurt && !shieldGone){
				TweenColor.Begin(sprite.gameObject, 0.1f, colors[count]);
				StartCoroutine(changeColor());
			}
		}
	}
	
	private void FixedUpdate () {
		// Nothing moves until a press on the start pad has set StartPress.pressed.
		if(StartPress.pressed){
			RaycastHit hit;
			Ray ray = UICamera.currentCamera.ScreenPointToRay (Input.mousePosition);
					
			if(Physics.Raycast(ray, out hit)){
				if(!wallDone){
					// Backer blocks only outside zoom mode 2. For a direct press the pointer hit
					// decides; for an outer press the ray from the marker below decides instead,
					// because the pointer sits at an offset from the marker.
					if(hit.transform.tag == "Wall" || hit.transform.tag == "Enemy" || (hit.transform.tag == "Backer" && PlayerPrefs.GetInt("ZoomOn", 0) != 2)) {
						if(!StartPress.outerPressed) wallDone = true;
					}
				}
				
				RaycastHit hit2;
				
				if(StartPress.outerPressed){
					// Casts from the marker along its local forward axis to test what lies under
					// the marker itself.
					if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit2)){
						if(!wallDone){
							if(hit2.transform.tag == "Wall" || hit2.transform.tag == "Enemy" || (hit2.transform.tag == "Backer" && PlayerPrefs.GetInt("ZoomOn", 0) != 2)) {
								wallDone = true;
							}
						}	
					}
				}
				// Timer.cheatMove also stops the following and sends control to the death branch.
				if(!wallDone && !Timer.cheatMove){
					if(StartPress.outerPressed){
						// Subtracting the offset captured at press time keeps the marker where it
						// was relative to the finger: with difference (0, -0.02) and a hit at y
						// 0.5, the marker goes to y 0.52.
						transform.position = new Vector3(hit.point.x - StartPress.difference.x, hit.point.y - StartPress.difference.y, 0f);
					}
					else {
						if(LevelLoader.startTall){
							transform.position = new Vector3(hit.point.x, hit.point.y, 0f);
						}
						else {
							transform.position = new Vector3(hit.point.x, hit.point.y, 0f);
						}
					}
				}
				else {
					// wallDead latches so the death is handled once, though this branch is reached
					// on every later step.
					if(!wallDead){
						wallDead = true;
						CheatDeathCall();
					}
				}
			}
			
			if(!DeathCollide.died && !DeathCollide.deathFinal && !Finish.finished){
				string tmp = SummaryController.playerCoords;
				// Appends "x,y," with invariant number formatting on each step, e.g. "1.5,-2,", so
				// the trail reads the same on any locale.
				SummaryController.playerCoords = tmp + transform.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + transform.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			}
					
			// Spins the visible sprite by 2 degrees per physics step.
			if(sprite.enabled){
				rotation -= 2f;
				transform.localEulerAngles = new Vector3(0, 0, rotation);
			}
			
			if(PowerupManager.shieldActive && !shieldGone){
				if(sprite.alpha < 1f) sprite.alpha = 1f;
			}
			else if(shieldGone){
				if(sprite.alpha > 0f && tablet) sprite.alpha = 0f;
				else if(!tablet && sprite.alpha < 1f){
					sprite.alpha = 1f;
					sprite.color = Color.white;
					switch(LevelLoader.difficulty){
					case "Very Easy":	 
						sprite.spriteName = "linesBlue";
						break;
					case "Easy":	 
						sprite.spriteName = "linesGreen";
						break;
					case "Moderate":
						sprite.spriteName = "linesPurple";
						break;
					case "Hard":
						sprite.spriteName = "linesYellow";
						break;
					case "Very Hard":
						sprite.spriteName = "linesOrange";
						break;
					case "Super Hard":
						sprite.spriteName = "linesRed";
						break;
					case "Gems":
						sprite.spriteName = "linesPink";
						break;
					default:
						sprite.spriteName = "linesBlue";
						break;
					}
				}
			}
			
			if(shieldHurt){
				// PingPong(t * 10, 1) goes from 0 to 1 and back every 0.2 s, which blinks the
				// sprite.
				alpha =  Mathf.PingPong(Time.time * 10, 1);
				sprite.alpha = alpha;
			}
			
			// CooldownMissile ends the shield 0.5 s after a missile hit.
			if(hitByMissile && !missileCooldown){
				missileCooldown = true;
				Invoke("CooldownMissile", 0.5f);
			}
			if(!waitOneFrame){
				waitOneFrame = true;
			}
		}
	}
	
	/// <summary>
	/// Ends the run: appends an "e," marker to the coordinate trail and the death point to
	/// deathCoords, then resets the shared press, leave and death flags for the next attempt.
	/// StartCoroutine runs DiedAnimation up to its first yield at once, so the life and statistics
	/// bookkeeping and the explosion spawn happen before Destroy, which Unity defers to the end of
	/// the frame so the lines after it still run.
	/// </summary>
	private void CheatDeathCall(){
		SummaryController.playerCoords += "e,";
		string tmp = SummaryController.deathCoords;
		SummaryController.deathCoords = tmp += "" + gameObject.transform.position.x + "," + gameObject.transform.position.y + ",";
		
		StartCoroutine(DiedAnimation(gameObject.transform.position));
		
		Death.dead = false;
		
    	StartPress.pressed = false;
    	StartPress.outerPressed = false;
    	StartLeave.hasLeft = false;
    	DeathCollide.died = true;
    	Destroy(gameObject);
    	
    	// Keeps the longest run before the timers are zeroed.
    	if(Timer.totalSeconds >= SummaryController.longestRun) SummaryController.longestRun = Timer.totalSeconds;
    	    	
		Timer.totalMSeconds = 0f;
		Timer.totalSeconds = 0f;
    	
    	shieldHurt = false;
    	shieldGone = true;
	}
	
	private IEnumerator DiedAnimation(Vector3 pos){
		if(!removeLifeOnce){
			removeLifeOnce = true;
			if(NetworkManager.UseLiveSystem)
			{
				int lives = PlayerPrefs.GetInt ("Lives");
				// A timestamp is stored only when lives were full, i.e. when the first life of a
				// full stock is spent.
				if(lives == Constants.MaxLives) PlayerPrefs.SetString("LastLifeIncreasedTime", DateTime.UtcNow.ToString());
				lives--;
				PlayerPrefs.SetInt("Lives", lives);
				// Reaching zero lives marks the run as DNF.
				if(lives <= 0)
				{
					SummaryController.DNF = true;
				}
			}
			
			// A death resets this chapter's single-run flag and its level list.
			PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Single", 0);
			PlayerPrefs.SetString("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleLevels", string.Empty);
			
			PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths") + 1);
			if (Social.localUser.authenticated) {
				if (PlayerPrefs.GetInt("Deaths", 0)>= 1000) {
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_DEATHS", 100, null);
				}
			} else if (AGSClient.IsServiceReady()){
				// Reports progress as a percent of 1000 deaths: 250 deaths gives 100 * (250 /
				// 1000f) = 25.
				AGSAchievementsClient.UpdateAchievementProgress("totaldeaths", 100f*(PlayerPrefs.GetInt("Deaths", 0)/1000f));
			}
			// DeathsDone makes the trophy notification and event fire once.
			if(PlayerPrefs.GetInt("Deaths", 0) >= 1000 && PlayerPrefs.GetInt("DeathsDone", 0) != 1){
				PlayerPrefs.SetInt("DeathsDone", 1);
				if(GoogleAnalytics.instance != null) GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Walk_It_Off");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "walkitoff", false);
			}
			
			// Level1Deaths counts only on level 1 and stops at 10.
			if(LevelLoader.LevelName == 1 && PlayerPrefs.GetInt("Level1Deaths") < 10){
				PlayerPrefs.SetInt("Level1Deaths", PlayerPrefs.GetInt("Level1Deaths") + 1);
			}
			
			if(PlayerPrefs.GetInt("Level1Deaths", 0) >= 10){
				if(Social.localUser.authenticated){
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL1_DEATHS", 100, null);
				} else if (AGSClient.IsServiceReady()){
					AGSAchievementsClient.UpdateAchievementProgress("level1deaths", 100f);
				}
				if(PlayerPrefs.GetInt("Level1DeathsDone", 0) != 1){
					PlayerPrefs.SetInt("Level1DeathsDone", 1);
					if(GoogleAnalytics.instance != null) GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "False_Start");
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "falsestart", false);
				}
			}
			
			Kochava.FireEvent("Deaths", "RemovedFinger");
			Kochava.FireEvent("DeathsByLevels", "Level " + LevelLoader.LevelName);
			
			if(GoogleAnalytics.instance != null){
				GoogleAnalytics.LogEvent("LevelStart", "Level", "Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("LevelDeath", "Level", "Level" + LevelLoader.LevelName);
				GoogleAnalytics.LogEvent("RemovedFinger", "DeathReasons", "Level" + LevelLoader.LevelName);
			}
			// Level numbers of 1000 or more are logged under one shared name.
			if(LevelLoader.LevelName < 1000){
				FlurryAgent.Instance.logEvent("Level | Level " + LevelLoader.LevelName + " | LevelStart");
			}
			else {
				FlurryAgent.Instance.logEvent("Level | SomeDarkLevel | LevelStart");
			}
			FlurryAgent.Instance.logEvent("Level | Level | LevelDeath");
			
		}
		
		Transform explosion = PoolManager.Pools["Pool"].Spawn("ExplosionEffect", pos, Quaternion.Euler(0, 0, 0));
		// Zoom mode 1 on phones uses a fivefold explosion scale.
		if(!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 1){
			explosion.localScale = new Vector3(5f, 5f, 5f);
		}
		else {
			explosion.localScale = new Vector3(1f, 1f, 1f);
		}
		explosion.transform.position = pos;
		yield return new WaitForSeconds(0.1f);
		removeLifeOnce = false;
		yield return new WaitForSeconds(1f);
		// Despawns only if the pool still holds the explosion as spawned.
		if(PoolManager.Pools["Pool"].IsSpawned(explosion)) PoolManager.Pools["Pool"].Despawn(explosion);
	}
	
	/// <summary>
	/// Fired by Invoke; ends the shield and clears the hit so the next missile hit can start a new
	/// cooldown.
	/// </summary>
	private void CooldownMissile(){
		shieldGone = true;
		shieldHurt = false;
		hitByMissile = false;
		missileCooldown = false;
	}
	
	private IEnumerator HeatmapPost(){
		string tmp = SummaryController.heatmapCoords;
		SummaryController.heatmapCoords = tmp + transform.position.x + "," + transform.position.y + ",";
		yield return new WaitForSeconds(0.5f);
		postHeat = false;
	}
}
