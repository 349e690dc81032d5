/*
 * Drives a charging laser cannon hazard. Start picks a bar color from the difficulty and an
 * orientation from the rotation. Update starts a charge when a run begins (or an enemy replay
 * finishes) and tears everything down when the run stops. The firing cycle is a chain of Invoke
 * calls by method name: FireInstantly calls FireForReals, which spawns pooled beam segments and
 * schedules LowerCharge, SweetRelease and Fire, and Fire recharges and schedules FireForReals
 * again. ResetNow cancels that chain by the same names, so renaming any of those methods breaks
 * the reset.
 */
using UnityEngine;
using System.Collections;

public class LaserCannonEnemy : MonoBehaviour 
{
	public GameObject laserOrigin;
	public GameObject laserGlow;
	public GameObject hitParticle;
	public AudioSource laserFire;
	public AudioSource laserLoop;
	public GameObject mainSprite;
	/// <summary>
	/// Seconds of recharge between shots. Update sets it to 3 while the time powerup is active and
	/// to 1.5 otherwise, and Fire scales its tweens and timing by it.
	/// </summary>
	private float chargeTime=1.5f;
	/// <summary>
	/// Latch that lets DiedAnimation do its stat and analytics bookkeeping once; it reopens 0.1 s
	/// after the death.
	/// </summary>
	private bool removeLifeOnce = false;
	public UISprite chargeSprite;
	/// <summary>
	/// Orientation code set in Start; FireForReals positions spawned beam segments only when it is
	/// 4.
	/// </summary>
	private int direction = 1;
	/// <summary>
	/// Difficulty color for the charge bar, restored whenever the time powerup ends.
	/// </summary>
	private Color origColor;
	public int spawnAmount;
	/// <summary>
	/// Delay of the first shot in tenths of a second: 10 gives a 1 s first charge.
	/// </summary>
	public int delay;
	/// <summary>
	/// Together with fireSequenceOnce and reset, keeps Update from restarting the first charge
	/// every frame; all three flip once when a run starts or stops.
	/// </summary>
	bool fired;
	private int laserRot;
	private bool fireSequenceOnce=false;
	bool reset;
	/// <summary>
	/// Edge latch so a menu press triggers SweetRelease once, cleared when the press ends.
	/// </summary>
	private bool mapReset=false;
	public UISprite burnSprite;
	public UISprite burnSprite2;

	void Start()
	{
		switch(LevelLoader.difficulty)
		{
			case "Very Easy":
			{
				origColor = new Color(0,108.0f/255.0f,168.0f/255.0f);
				break;
			}
			case "Easy":
			{
				origColor = new Color(32.0f/255.0f,150.0f/255.0f,85.0f/255.0f);
				break;
			}
			case "Moderate":
			{
				origColor = new Color(95.0f/255.0f,72.0f/255.0f,147.0f/255.0f);
				break;
			}
			case "Hard":
			{
				origColor = new Color(212.0f/255.0f,183.0f/255.0f,41.0f/255.0f);
				break;
			}
			case "Very Hard":
			{
				origColor = new Color(224.0f/255.0f,134.0f/255.0f,26.0f/255.0f);
				break;
			}
			case "Super Hard":
			{
				origColor = new Color(217.0f/255.0f,70.0f/255.0f,56.0f/255.0f);
				break;
			}
			case "Gems":
			{
				origColor = new Color(218.0f/255.0f,104.0f/255.0f,157.0f/255.0f);
				break;
			}
			default:
			{
				origColor = new Color(0,108.0f/255.0f,168.0f/255.0f);
				break;
			}
		}
		chargeSprite.color = origColor;
		// The rounded z component of the rotation selects the orientation; any value not listed
		// falls back to direction 4 with no beam rotation.
		int rot = Mathf.RoundToInt(transform.rotation.z);
		switch(rot)
		{
			case 180:
			{
				direction=2;
				laserRot=0;
				break;
			}
			case -90:
			{
				direction=1;
				laserRot=90;
				break;
			}
			case 90:
			{
				direction=3;
				laserRot=90;
				break;
			}
			case 0:
			{
				direction=4;
				laserRot=0;
				break;
			}
			default:
			{
				direction=4;
				laserRot=0;
				break;
			}
		}
		// Each beam segment counts 130 wide for the burn marks, so spawnAmount 4 gives a width of
		// 520.
		burnSprite.width = spawnAmount*130;
		burnSprite2.width = spawnAmount*130;
	}

	public void OnCollisionEnter(Collision collision)
	{
		// Hits before StartPress are ignored; Stay also kills, so a player already touching the
		// cannon when the run starts still dies.
		if(collision.gameObject.tag=="Char" && StartPress.pressed==true)
		{	
			DeathNow(collision.gameObject);
		}
	}

	public void OnCollisionStay(Collision collision)
	{
		if(collision.gameObject.tag=="Char" && StartPress.pressed==true)
		{	
			DeathNow(collision.gameObject);
		}
	}

	/// <summary>
	/// Receives iTween ValueTo updates; while no run is active it forces the bar empty and
	/// inverted, whatever value the tween sends.
	/// </summary>
	void updateChargeAmount (float newValue) 
	{
		if(StartPress.pressed==true)
		{
			chargeSprite.fillAmount = newValue;
		}
		else
		{
			chargeSprite.fillAmount=0;
			chargeSprite.invert=true;
		}
	}

	void Update()
	{
		if(StartPress.pressed==true || SummaryController.finishEnemyReplay)
		{
			// Starts the first charge once per run: the bar fills over delay*0.1 s and
			// FireInstantly fires when it ends, or 0.5 s later during an enemy replay.
			if(fireSequenceOnce==false)
			{
				fireSequenceOnce = true;
				reset = false;
				if(fired == false)
				{
					fired=true;
					chargeSprite.invert=true;
					iTween.ValueTo(this.gameObject, iTween.Hash( "from", 0, "to", 1.0f, "time", delay*0.1f, "onupdate", "updateChargeAmount" )); 
					if(SummaryController.finishEnemyReplay)
						Invoke("FireInstantly",delay*0.1f+0.5f);
					else
						Invoke("FireInstantly",delay*0.1f);
				}
			}
		}
		else if(StartPress.pressed==false && reset==false)
		{
			// Runs once when the run stops: clearing the latches lets the next run charge again,
			// and ResetNow undoes the firing chain.
			reset = true;
			fireSequenceOnce = false;
			fired=false;
			StartCoroutine(ResetNow());
		}

		// On a menu press, drops any pending beam removal and removes the beam at once.
		if(SummaryController.menuButtonPressed)
		{
			if(mapReset==false)
			{
				mapReset = true;
				CancelInvoke("SweetRelease");
				SweetRelease();
			}
		}
		else if(mapReset==true)
		{
			mapReset=false;
		}

		// The time powerup doubles the recharge and grays the bar; the color is written only when
		// it differs.
		if(PowerupManager.timeActive==true)
		{
			chargeTime=3;
			if(chargeSprite.color!=Color.gray)
				chargeSprite.color=Color.gray;
		}
		else
		{
			chargeTime=1.5f;
			if(chargeSprite.color!=origColor)
				chargeSprite.color=origColor;
		}
	}

	/// <summary>
	/// Returns the cannon to idle: stops tweens, puts both sprites back to the rest scale (1, 0.9,
	/// 1), cancels every pending step of the firing chain and hides the glow, then after 0.5 s
	/// returns the beam segments to the pool.
	/// </summary>
	IEnumerator ResetNow()
	{
		iTween.Stop(mainSprite);
		iTween.Stop(chargeSprite.gameObject);
		mainSprite.transform.localScale=new Vector3(1f,0.9f,1f);
		chargeSprite.transform.localScale=new Vector3(1f,0.9f,1f);
		CancelInvoke("SweetRelease");
		CancelInvoke("Fire");
		CancelInvoke("FireForReals");
		CancelInvoke("FireInstantly");
		CancelInvoke("LowerCharge");
		StopLoop();
		iTween.Stop(chargeSprite.gameObject);
		chargeSprite.fillAmount=0;
		chargeSprite.invert=true;
		laserGlow.SetActive(false);
		hitParticle.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		// Walks children from last to first so the indices still to visit stay valid if a despawn
		// detaches a child.
		for (int i = laserOrigin.transform.childCount - 1; i >= 0; i--) 
		{
			Transform trans = laserOrigin.transform.GetChild(i);
			if(PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(trans))
			{
				PathologicalGames.PoolManager.Pools["Pool"].Despawn(trans);
			}
		}
	}

	void FireInstantly()
	{
		// Rechecks the run state because the Invoke can land after the run has ended.
		if(StartPress.pressed==true || SummaryController.finishEnemyReplay)
		{
			FireForReals();
		}
	}

	/// <summary>
	/// Recharge between shots: the sprites squash to (0.9, 1, 1) over 90% of chargeTime, ScaleBack
	/// restores them, and FireForReals fires at chargeTime; with chargeTime 1.5 that is a 1.35 s
	/// squash and a shot at 1.5 s.
	/// </summary>
	void Fire()
	{
		if(StartPress.pressed==true || SummaryController.finishEnemyReplay)
		{
			chargeSprite.invert=true;
			iTween.ScaleTo(mainSprite,iTween.Hash("scale",new Vector3(0.9f,1f,1f),"time",chargeTime*0.9f,"easetype",iTween.EaseType.easeOutExpo)); 
			iTween.ScaleTo(chargeSprite.gameObject,iTween.Hash("scale",new Vector3(0.9f,1f,1f),"time",chargeTime*0.9f,"easetype",iTween.EaseType.easeOutExpo)); 
			// The bar tween lasts chargeTime*1.1, so at 1.5 it runs 1.65 s and is still filling
			// when the shot fires.
			iTween.ValueTo(this.gameObject, iTween.Hash( "from", 0, "to", 1.0f, "time", chargeTime*1.1f, "onupdate", "updateChargeAmount" )); 
			Invoke("ScaleBack",chargeTime*0.9f);
			Invoke("FireForReals",chargeTime);
		}
	}

	void ScaleBack()
	{
		// Restores the rest scale over the last tenth of the charge time.
		iTween.ScaleTo(chargeSprite.gameObject,iTween.Hash("scale",new Vector3(1f,0.9f,1f),"time",chargeTime*0.1f,"easetype",iTween.EaseType.easeOutExpo)); 
		iTween.ScaleTo(mainSprite,iTween.Hash("scale",new Vector3(1f,0.9f,1f),"time",chargeTime*0.1f,"easetype",iTween.EaseType.easeOutExpo)); 
	}

	/// <summary>
	/// Fires a shot: shows the glow and hit effect and plays sounds when the Sound preference is 0.
	/// It then spawns the beam and schedules the next cycle, with LowerCharge at 1 s and beam
	/// removal and the next Fire at 1.5 s.
	/// </summary>
	void FireForReals()
	{
		if(StartPress.pressed==true || SummaryController.finishEnemyReplay)
		{
			fired=false;
			laserGlow.SetActive(true);
			hitParticle.SetActive(true);
			iTween.PunchScale(mainSprite,iTween.Hash("amount",new Vector3(0.1f,0.5f,0.5f),"time",0.2f,"easetype",iTween.EaseType.easeOutExpo)); 
			if(PlayerPrefs.GetInt("Sound",0)==0)
			{
				laserFire.Play();
				laserLoop.Play();
			}
			// Spawns spawnAmount-1 segments 64 units apart along -x: with spawnAmount 4 they sit
			// at x 0, -64 and -128.
			for(int i=0; i<spawnAmount-1; i++)
			{
				Transform newLaser = PathologicalGames.PoolManager.Pools["Pool"].Spawn("Laser");
				newLaser.parent=laserOrigin.transform;
				newLaser.localScale=Vector3.one;
				newLaser.localRotation = Quaternion.Euler(0,0,laserRot);
				// A reused segment whose sprite alpha is 0 or below is made visible again.
				if(newLaser.GetChild(0).GetComponent<UISprite>().alpha<=0)
					newLaser.GetChild(0).GetComponent<UISprite>().alpha=1;
				switch(direction)
				{
					case 4:
					{
						newLaser.localPosition = new Vector3((0-(i*64)),0,0);
						break;
					}
				}
				// Scheduled once per segment; each call hides the glow and despawns every child of
				// laserOrigin.
				Invoke("SweetRelease",1.5f);
			}		
			// Puts the hit effect at the beam's far end: spawnAmount 4 gives -4*64+32 = -224.
			hitParticle.transform.localPosition=new Vector3((-spawnAmount *64) +32 ,0,0);
			Invoke("Fire",1.5f);
			Invoke("LowerCharge",1f);
		}
	}

	/// <summary>
	/// Drains the bar from 1 to 0 over 0.4 s with invert off, then stops the loop sound as the
	/// drain ends.
	/// </summary>
	void LowerCharge()
	{
		chargeSprite.invert=false;
		iTween.ValueTo(this.gameObject, iTween.Hash( "from", 1, "to", 0.0f, "time",0.4f, "onupdate", "updateChargeAmount" )); 
		Invoke("StopLoop",0.4f);
	}

	void StopLoop()
	{
		// Sound preference 0 is the same check that started the loop.
		if(PlayerPrefs.GetInt("Sound",0)==0)
		{
			laserLoop.Stop();
		}
	}

	void RemoveImmediate(Transform tr)
	{
		// A transform the pool no longer counts as spawned is left alone.
		if(PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(tr))
		{
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(tr);
		}
	}

	/// <summary>
	/// Ends a shot: hides the glow and hit effect and returns every child of laserOrigin to the
	/// pool, last child first.
	/// </summary>
	void SweetRelease()
	{
		laserGlow.SetActive(false);
		hitParticle.SetActive(false);
		for (int i = laserOrigin.transform.childCount - 1; i >= 0; i--) 
		{
			Transform trans = laserOrigin.transform.GetChild(i);
			if(PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(trans))
			{
				PathologicalGames.PoolManager.Pools["Pool"].Despawn(trans);
			}
		}
	}

	void DeathNow(GameObject go)
	{
		// The hit kills when no shield is active or the shield is already spent; otherwise it
		// opens the 0.5 s shield-hit window, unless that window is already open.
		if(PowerupManager.shieldActive==false || (PowerupManager.shieldActive==true && Moving.shieldGone==true))
		{
			// Appends an "e" marker to the path record and the death's x,y to the death list, both
			// comma-separated.
			SummaryController.playerCoords+= "e,";		
			SummaryController.deathCoords += string.Empty+go.transform.position.x+","+go.transform.position.y+",";
			// The position is passed by value, so the coroutine still has it after the player is
			// destroyed below.
			StartCoroutine(DiedAnimation(go.transform.position));
			Death.dead=false;
			StartPress.pressed=false;
			StartLeave.hasLeft=false;
			DeathCollide.died=true;
			Destroy(go);
			// Keeps the best run time before the timer is zeroed.
			if(Timer.totalSeconds>=SummaryController.longestRun)
				SummaryController.longestRun=Timer.totalSeconds;
			Timer.totalMSeconds=0;
			Timer.totalSeconds=0;
		}
		else if(Moving.shieldHurt==false)
		{
			ShortInvincibility(go);
		}
	}

	/// <summary>
	/// Shows the shield burst and marks the shield hurt for 0.5 s; FixSelf then marks it gone, so
	/// the next hit kills.
	/// </summary>
	void ShortInvincibility(GameObject go)
	{
		StartCoroutine(ShieldDiedAnimation(go.transform.position));
		Moving.shieldHurt=true;
		Invoke("FixSelf",0.5f);
	}

	void FixSelf()
	{
		Moving.shieldHurt=false;
		Moving.shieldGone=true;
	}

	IEnumerator ShieldDiedAnimation (Vector3 pos)
	{
		Transform ExplosionGo = PathologicalGames.PoolManager.Pools["Pool"].Spawn("ShieldExplosionEffect");
		ExplosionGo.transform.position = pos;
		yield return new WaitForSeconds(1f);
		if(PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(ExplosionGo))
		{
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(ExplosionGo);
		}
	}

	/// <summary>
	/// Does the death bookkeeping once per death through removeLifeOnce, then spawns the hurt words
	/// and explosion and returns the explosion to the pool after 1.1 s.
	/// </summary>
	IEnumerator DiedAnimation (Vector3 pos)
	{
		if(removeLifeOnce==false)
		{
			removeLifeOnce = true;
			if(NetworkManager.UseLiveSystem)
			{
				int lives = PlayerPrefs.GetInt("Lives");
				// When lives are full, stores the current UTC time as LastLifeIncreasedTime before
				// taking one.
				if(lives==Constants.MaxLives)
				{
					PlayerPrefs.SetString("LastLifeIncreasedTime",System.DateTime.UtcNow.ToString());
				}
				lives = lives - 1;
				PlayerPrefs.SetInt("Lives",lives);
				if(lives<=0)
				{
					SummaryController.DNF=true;
				}
			}
			// Clears the chapter's single-run progress and its level list.
			PlayerPrefs.SetInt("Chapter"+GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)+"Single",0);
			PlayerPrefs.SetString("Chapter"+GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)+"SingleLevels",string.Empty);
			PlayerPrefs.SetInt("LaserDeaths", PlayerPrefs.GetInt("LaserDeaths")+1);
			PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths")+1);

			
			// Signed-in players get each achievement once its count is reached; otherwise progress
			// goes to the other service as a percent: 40 laser deaths report 40, and 250 deaths
			// report 25.
			if(Social.localUser.authenticated)
			{
				if(PlayerPrefs.GetInt("LaserDeaths",0)>=100)
				{
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_FEELING_CRISP", 100.0f, null); 
				}
				if(PlayerPrefs.GetInt("Deaths",0)>=1000)
				{
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_WALK_IT_OFF", 100.0f, null); 
				}
			}
			else
			{
				if(AGSClient.IsServiceReady())
				{
					AGSAchievementsClient.UpdateAchievementProgress("laserdeaths100", (100f*((float)PlayerPrefs.GetInt("LaserDeaths",0)/100f)));
					AGSAchievementsClient.UpdateAchievementProgress("totaldeaths",  (100f*((float)PlayerPrefs.GetInt("Deaths",0)/1000f)));
				}
			}

			// The Done flags make each trophy notification appear once.
			if(PlayerPrefs.GetInt("LaserDeaths",0)>=100 && PlayerPrefs.GetInt("LaserDeathsDone",0)!=1)
			{
				PlayerPrefs.SetInt("LaserDeathsDone",1);
				if(GoogleAnalytics.instance!=null)GoogleAnalytics.LogEvent("TrophyUnlocked","Trophies","Feeling_Crisp");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"),"feelingcrisp",false);
			}

			if(PlayerPrefs.GetInt("Deaths",0)>=1000 && PlayerPrefs.GetInt("DeathsDone",0)!=1)
			{
				PlayerPrefs.SetInt("DeathsDone",1);
				if(GoogleAnalytics.instance!=null)GoogleAnalytics.LogEvent("TrophyUnlocked","Trophies","Walk_It_Off");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"),"walkitoff",false);
			}

			Kochava.FireEvent("Deaths","Laser");
			Kochava.FireEvent("DeathsByLevels", "Level "+LevelLoader.LevelName);
			if(GoogleAnalytics.instance!=null)GoogleAnalytics.LogEvent("LevelStart","Level","Level"+LevelLoader.LevelName);
			if(GoogleAnalytics.instance!=null)GoogleAnalytics.LogEvent("LevelDeath","Level","Level"+LevelLoader.LevelName);
			if(GoogleAnalytics.instance!=null)GoogleAnalytics.LogEvent("Laser","DeathReasons","Level"+LevelLoader.LevelName);
			// Levels numbered 1000 and above are logged under one shared name.
			if(LevelLoader.LevelName<1000)
				FlurryAgent.Instance.logEvent("Level | Level "+LevelLoader.LevelName+" | LevelStart");
			else
				FlurryAgent.Instance.logEvent("Level | SomeDarkLevel | LevelStart");
			FlurryAgent.Instance.logEvent("Level | Level | LevelDeath");
		}
		Transform words = PathologicalGames.PoolManager.Pools["Pool"].Spawn("HurtWords",pos,Quaternion.Euler(0,0,0)); 
		words.localScale = Vector3.one;
		words.transform.position=pos;
		Transform explosionGo = PathologicalGames.PoolManager.Pools["Pool"].Spawn("ExplosionEffect",pos,Quaternion.Euler(0,0,0)); 
		// The explosion is enlarged fivefold on non-tablets with zoom on.
		if(!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn")==1)
		{
			explosionGo.localScale = new Vector3(5f,5f,5f);
		}
		else
		{
			explosionGo.localScale = Vector3.one;
		}
		explosionGo.transform.position = pos;
		// Reopens the latch after 0.1 s, so repeated collisions within that window count once.
		yield return new WaitForSeconds(0.1f);
		removeLifeOnce = false;
		yield return new WaitForSeconds(1f);
		if(PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(explosionGo))
		{
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(explosionGo);
		}
	}
}
