/*
 * Kills the player on any contact with a laser beam during a run unless a shield absorbs the hit.
 * DeathNow records the death and ends the run, and DiedAnimation updates lives, stats,
 * achievements and analytics once per death and shows pooled effects. A shielded hit opens a 0.5 s
 * window, after which the shield counts as gone.
 */
using UnityEngine;
using System.Collections;

public class LaserEnemy : MonoBehaviour 
{
	/// <summary>
	/// Latch that limits DiedAnimation's bookkeeping to one pass per death; it reopens 0.1 s later.
	/// </summary>
	private bool removeLifeOnce = false;

	public void OnCollisionEnter(Collision collision)
	{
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
	/// Leaving the beam during a run also counts as a hit.
	/// </summary>
	public void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.tag=="Char" && StartPress.pressed==true)
		{	
			DeathNow(collision.gameObject);
		}
	}

	void DeathNow(GameObject go)
	{	
		// Kills when unshielded or when the shield is spent; otherwise it starts the shield-hit
		// window, unless that window is already open.
		if(PowerupManager.shieldActive==false || (PowerupManager.shieldActive==true && Moving.shieldGone==true))
		{
			// Appends an "e" marker to the path record and the death's comma-separated x,y to the
			// death list.
			SummaryController.playerCoords+= "e,";		
			SummaryController.deathCoords += string.Empty+go.transform.position.x+","+go.transform.position.y+",";

			// The position is copied as a Vector3 value, so the coroutine keeps it after Destroy.
			StartCoroutine(DiedAnimation(go.transform.position));
			Death.dead=false;
			StartPress.pressed=false;
			StartLeave.hasLeft=false;
			DeathCollide.died=true;
			Destroy(go);
			// Saves the best run time before the timer is zeroed.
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
	/// Marks the shield hurt for 0.5 s; FixSelf then marks it gone, so the next hit kills.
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
	/// Bookkeeping runs once per death; the hurt words and explosion always spawn, and the
	/// explosion returns to the pool after 1.1 s.
	/// </summary>
	IEnumerator DiedAnimation (Vector3 pos)
	{
		if(removeLifeOnce==false)
		{
			removeLifeOnce = true;
			if(NetworkManager.UseLiveSystem)
			{
				int lives = PlayerPrefs.GetInt("Lives");
				// Full lives stamp the UTC time into LastLifeIncreasedTime before one is taken;
				// reaching 0 sets DNF.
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
			PlayerPrefs.SetInt("Chapter"+GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)+"Single",0);
			PlayerPrefs.SetString("Chapter"+GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)+"SingleLevels",string.Empty);
			PlayerPrefs.SetInt("LaserDeaths", PlayerPrefs.GetInt("LaserDeaths")+1);
			PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths")+1);

			
			// The non-signed-in path reports percent progress: 40 laser deaths report 40, and 250
			// total deaths report 25.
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

			// The Done flags show each trophy notification once.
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
			// Levels numbered 1000 and above log under one shared name.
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
		if(!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn")==1)
		{
			explosionGo.localScale = new Vector3(5f,5f,5f);
		}
		else
		{
			explosionGo.localScale = Vector3.one;
		}
		explosionGo.transform.position = pos;
		// Reopens the latch after 0.1 s, so collisions within that window count once.
		yield return new WaitForSeconds(0.1f);
		removeLifeOnce = false;
		yield return new WaitForSeconds(1f);
		if(PathologicalGames.PoolManager.Pools["Pool"].IsSpawned(explosionGo))
		{
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(explosionGo);
		}
	}
}
