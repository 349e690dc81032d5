/*
 * Drives a pooled homing missile. Start adds it to the shared Timer.totalMissiles count, tints it
 * by LevelLoader.difficulty and picks its speed. FixedUpdate then flies it along its forward axis
 * and, while a run or the finish replay is live, turns it toward the tagged player by at most
 * torque degrees per physics step. Touching the player in a live run goes through DeathNow, which
 * either ends the run and starts DiedAnimation or, under an intact shield, calls
 * ShortInvincibility; most other contacts just explode and despawn the missile. AliveCount re-arms
 * itself every second and reports the untouchable trophy once the missile has lived five seconds
 * with a target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PathologicalGames;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class MissileEnemy : MonoBehaviour
{	
	/// <summary>
	/// Forward speed applied to the Rigidbody each physics step: 0.4 under the time powerup, 1.7 at
	/// spawn when zoom is on for a non-tablet, otherwise 1.
	/// </summary>
	private float velocity = 1f;			//Makes the missile move
	/// <summary>
	/// Maximum degrees turned toward the target per FixedUpdate, passed to
	/// Quaternion.RotateTowards; at Unity's default 50 steps per second that is 150 degrees per
	/// second.
	/// </summary>
	private float torque = 3f;			//Makes missile rotate
	public UISprite sprite;				//Will be able to change the missiles color
	public UISprite sprite2;			//Will be able to change the other missiles color behind the main missile
	public GameObject smoke;			//Smoke trail behind missile
	
	/// <summary>
	/// Counts FixedUpdate steps; once it reaches 10 the smoke trail is switched on.
	/// </summary>
	private int aliveCount;
	private float turn;
	private float angle;				//Causes blades to rotate
	private bool finishFire;			//Used in the finish replay scene, this will stop the missiles from moving
	/// <summary>
	/// Set while DiedAnimation's bookkeeping runs and cleared 0.1 seconds later, so hits inside
	/// that window spend only one life.
	/// </summary>
	private bool removeLifeOnce;
	public GameObject target;			//Player
	private Color origColor;			//Missiles original color based off of the level difficulty
	private int secondsAlive;			//Seconds alive used for the missile achievement
	private bool removeOnce;			//Remove total missiles only once
	
	void Start()
	{
		// Every spawn adds one here, and removeOnce lets the collision handlers take it back at
		// most once per component.
		Timer.totalMissiles++;
			
		// Difficulty names not listed below fall through to the default color.
		switch( LevelLoader.difficulty )
		{
			case "Very Easy":
						origColor = new Color( 0, 108.0f/255.0f, 168.0f/255.0f );
						break;
			case "Easy":
						origColor = new Color( 32.0f/255.0f, 150.0f/255.0f, 85.0f/255.0f );
						break;
			case "Moderate":
						origColor = new Color( 95.0f/255.0f, 72.0f/255.0f, 147.0f/255.0f );
						break;
			case "Hard":
						origColor = new Color( 212.0f/255.0f, 183.0f/255.0f, 41.0f/255.0f );
						break;
			case "Very Hard":
						origColor = new Color( 224.0f/255.0f, 134.0f/255.0f, 26.0f/255.0f );
						break;
			case "Super Hard":
						origColor = new Color( 217.0f/255.0f, 70.0f/255.0f, 56.0f/255.0f );
						break;
			case "Gems":
						origColor = new Color( 218.0f/255.0f, 104.0f/255.0f, 157.0f/255.0f );
						break;
			default:
						origColor = new Color( 0, 109.0f/255.0f, 169.0f/255.0f );
						break;
		}
		
		// origColor is kept so FixedUpdate can restore it after the time powerup ends; it detects
		// that change by comparing sprite.color against it.
		sprite.color = origColor;
		sprite2.color = origColor;
		
		// The time powerup takes precedence over zoom, so a missile spawned while it is active
		// starts slow and gray whatever the zoom setting.
		if( PowerupManager.timeActive == true )
		{
			velocity = 0.4f;
			sprite.color = Color.gray;
			sprite2.color = Color.gray;
		}
		else if( Util.isTablet() == false && PlayerPrefs.GetInt( "ZoomOn" ) == 1 )
		{
			velocity = 1.7f;
		}
		else
		{
			velocity = 1f;
		}
			
		//Start on life timer
		if( SummaryController.finishEnemyReplay == false )
		{
			// The first tick runs one second after spawn; during the finish replay no timer is
			// started, so replay missiles never reach the trophy check.
			Invoke( "AliveCount", 1f );
		}
	}
	
	/// <summary>
	/// Each call adds one second. Calls at 1 to 4 seconds schedule the next call; the fifth call,
	/// at 5 seconds, reports the trophy and stops the chain. If target is null at that point,
	/// neither branch runs and the chain ends without a report.
	/// </summary>
	void AliveCount()
	{
		secondsAlive++;
		if( this.transform && secondsAlive >= 5 && target != null ) 
		{
			// The PlayerPrefs flag limits the notification and analytics event to the first unlock
			// on this device, while the platform report below is sent every time.
			if( PlayerPrefs.GetInt( "Missile5Seconds", 0 ) != 1 )
			{
				if( GoogleAnalytics.instance != null )
				{
					GoogleAnalytics.LogEvent( "TrophyUnlocked", "Trophies", "Untouchable" );
				}
				NotificationManager.Create( LocalizationController.Instance().LocalizedString( "LOC_KEY_Menu_TrophyUnlocked" ), "untouchable",
										   false );
			    PlayerPrefs.SetInt( "Missile5Seconds", 1 );
			}
			
			// Google Play Games is used when the local user is authenticated; otherwise the AGS
			// client is used if its service is ready.
			if( Social.localUser.authenticated == true )
			{
		        PlayGamesPlatform.Instance.ReportProgress( "ACHIEVEMENT_ID_UNTOUCHABLE", 100.0f, TrophyCallback );
			}
			else if( AGSClient.IsServiceReady() == true )
			{
				AGSAchievementsClient.UpdateAchievementProgress( "missile5seconds", 100.0f );
			}
		}
		else if( this.transform && secondsAlive < 5 && SummaryController.finishEnemyReplay == false )
		{
			Invoke( "AliveCount", 1f );
		}
	}
	
	/// <summary>
	/// Receives the ReportProgress outcome; a failure is only logged.
	/// </summary>
	void TrophyCallback( bool result )
	{
		if( result == false )
		{
			Debug.Log( "Trophy error" );
		}
	}	
	
	/// <summary>
	/// A player contact during a live, unfinished run goes through DeathNow and then explodes the
	/// missile. Any other contact also explodes and despawns it, except contact with
	/// FinishReplayChar, which leaves it flying. Both paths decrement the missile count at most
	/// once.
	/// </summary>
	public void OnCollisionEnter( Collision collision )
	{
		if( collision.gameObject.tag == "Char" && DeathCollide.died == false && Finish.finished == false )
		{
			if( removeOnce == false )
			{
				removeOnce = true;
				Timer.totalMissiles--;
			}
			
			DeathNow( collision.gameObject );
			
			Transform effect = PoolManager.Pools[ "Pool" ].Spawn( "SmokeExplosion", new Vector3( transform.position.x, transform.position.y, -1 ), Quaternion.Euler( 0, 0, 0 ) );	
			effect.transform.position = new Vector3( transform.position.x, transform.position.y, -1 );	
			
			// Resetting the counter and cancelling the pending tick stop a missile that hit
			// something from earning the trophy.
			secondsAlive = 0;
			CancelInvoke( "AliveCount" );
			
			if( collision.gameObject.tag != "FinishReplayChar" )
			{
				// IsSpawned guards Despawn, so it is only called on an instance the pool still
				// counts as spawned.
				if( PoolManager.Pools[ "Pool" ].IsSpawned( transform ) == true )
				{
					PoolManager.Pools[ "Pool" ].Despawn( transform );
				}
			}
		}
		else
		{
			if( removeOnce == false )
			{
				removeOnce = true;
				Timer.totalMissiles--;
			}
		
			// Contact with the replay character neither explodes nor despawns the missile, and its
			// alive timer keeps running.
			if( collision.gameObject.tag != "FinishReplayChar" )
			{
				Transform effect = PoolManager.Pools[ "Pool" ].Spawn( "SmokeExplosion", new Vector3( transform.position.x, transform.position.y, -1 ), Quaternion.Euler( 0, 0, 0 ) );	
				effect.transform.position = new Vector3( transform.position.x, transform.position.y, -1 );	
				
				secondsAlive = 0;
				CancelInvoke( "AliveCount" );
				
				if( PoolManager.Pools[ "Pool" ].IsSpawned( transform ) == true )
				{
					PoolManager.Pools[ "Pool" ].Despawn( transform );
				}
			}
		}
	}
	
	//Exactly the same but for on collision stay, hit us from behind :P
	public void OnCollisionStay( Collision collision )
	{
		// Repeats OnCollisionEnter's rules on every step of an ongoing contact, so a touch that
		// began before the run went live still counts once it does.
		if( collision.gameObject.tag == "Char" && DeathCollide.died == false && Finish.finished == false )
		{
			if( removeOnce == false )
			{
				removeOnce = true;
				Timer.totalMissiles--;
			}
			
			DeathNow( collision.gameObject );
			
			Transform effect = PoolManager.Pools[ "Pool" ].Spawn( "SmokeExplosion", new Vector3( transform.position.x, transform.position.y, -1 ), Quaternion.Euler( 0, 0, 0 ) );	
			effect.transform.position = new Vector3( transform.position.x, transform.position.y, -1 );	
			
			secondsAlive = 0;
			CancelInvoke( "AliveCount" );
			
			if( collision.gameObject.tag != "FinishReplayChar" )
			{
				if( PoolManager.Pools[ "Pool" ].IsSpawned( transform ) == true )
				{
					PoolManager.Pools[ "Pool" ].Despawn( transform );
				}
			}
		}
		else
		{
			if( removeOnce == false )
			{
				removeOnce = true;
				Timer.totalMissiles--;
			}
			
			if( collision.gameObject.tag != "FinishReplayChar" )
			{
				Transform effect = PoolManager.Pools[ "Pool" ].Spawn( "SmokeExplosion", new Vector3( transform.position.x, transform.position.y, -1 ), Quaternion.Euler( 0, 0, 0 ) );	
				effect.transform.position = new Vector3( transform.position.x, transform.position.y, -1 );	
				
				secondsAlive = 0;
				CancelInvoke( "AliveCount" );
				
				if( PoolManager.Pools[ "Pool" ].IsSpawned( transform ) == true )
				{
					PoolManager.Pools[ "Pool" ].Despawn( transform );
				}
			}
		}
	}
	
	/// <summary>
	/// Chooses the replay character during the finish replay and the live player otherwise;
	/// FindGameObjectWithTag returns null when no active object has the tag.
	/// </summary>
	void LoadTarget()
	{
		if( SummaryController.finishEnemyReplay )
		{
		    target = GameObject.FindGameObjectWithTag("FinishReplayChar");
		}
		else
		{
		    target = GameObject.FindGameObjectWithTag("Char");
		}
	}
	
	void FixedUpdate()
	{
		// When the target is lost, for example after DeathNow destroys the player, the alive count
		// restarts and the target is searched for again on each step.
		if( target == null )
		{
			secondsAlive = 0;
			LoadTarget();
		}
		
		aliveCount++;
		// angle grows by 5 per step, spinning the sprite about its x axis at 250 degrees per
		// second at the default 50 steps per second.
		angle += 5;
		sprite.transform.localRotation = Quaternion.Euler( angle, 90+180, 0 );	

		if( StartPress.pressed == true || SummaryController.finishEnemyReplay )
		{
			GetComponent<Rigidbody>().velocity = transform.forward * velocity;
			Quaternion _lookRotation = Quaternion.LookRotation( target.transform.position - transform.position );
			// RotateTowards caps each turn at torque degrees, so facing a target directly behind
			// takes 180 / 3 = 60 steps, about 1.2 seconds.
			GetComponent<Rigidbody>().MoveRotation( Quaternion.RotateTowards( transform.rotation, _lookRotation, torque ) );
		}	
		else //Don't actually turn
		{
			GetComponent<Rigidbody>().velocity = transform.forward * velocity;
		}
		
		// The gray color doubles as the state flag, so speed and tint change only on the step
		// where the powerup starts or ends. When it ends, velocity becomes 1 even for a missile
		// that spawned at 1.7.
		if( PowerupManager.timeActive == true )
		{
			if( sprite.color != Color.gray )
			{
				velocity = 0.4f;
				sprite.color = Color.gray;
				sprite2.color = Color.gray;
			}
		}
        else if ( sprite.color != origColor )
		{
			velocity = 1f;
			sprite.color = origColor;
			sprite2.color = origColor;
		}		

		// When the level finishes outside the replay, each missile running this code explodes
		// once; finishFire blocks repeat spawns on later steps.
		if( Finish.finished == true && SummaryController.finishEnemyReplay == false && finishFire == false )
		{
			finishFire = true;
			Transform effect = PoolManager.Pools[ "Pool" ].Spawn( "SmokeExplosion", new Vector3( transform.position.x, transform.position.y, -1 ), Quaternion.Euler( 0, 0, 0 ) );	
			effect.transform.position = new Vector3( transform.position.x, transform.position.y, -1 );
			if( PoolManager.Pools[ "Pool" ].IsSpawned( transform ) == true )
			{
				PoolManager.Pools[ "Pool" ].Despawn( transform );
			}
		}
		
		//Enable smoke after a bit
		if( aliveCount >= 10 )
		{
			smoke.SetActive( true );
		}
	} 
	
	/// <summary>
	/// Without a shield, or with the shield already spent, the hit is fatal. It logs an "e" marker
	/// and the player's x,y for the summary, starts DiedAnimation, resets the run flags, destroys
	/// the player and keeps the best time. With an intact shield, only a hit while
	/// Moving.shieldHurt is clear starts ShortInvincibility; later hits do nothing here.
	/// </summary>
	void DeathNow( GameObject go )
	{
		if( PowerupManager.shieldActive == false || ( PowerupManager.shieldActive == true && Moving.shieldGone == true ) )
		{
			SummaryController.playerCoords += "e,";
			SummaryController.deathCoords += string.Empty + go.transform.position.x + "," + go.transform.position.y + ",";
			// Run on the pool: the collision despawns this missile next, which would stop its own coroutines.
			PoolManager.Pools[ "Pool" ].StartCoroutine( DiedAnimation( go.transform.position ) );
			Death.dead = false;
			StartPress.pressed = false;
			StartLeave.hasLeft = false;
			DeathCollide.died = true;
			Destroy( go );
			
			// longestRun keeps the largest totalSeconds reached across deaths; the timer is zeroed
			// afterwards for the next run.
			if( Timer.totalSeconds >= SummaryController.longestRun )
			{
				SummaryController.longestRun = Timer.totalSeconds;	
			}
			
			Timer.totalMSeconds = 0;
			Timer.totalSeconds = 0;
		}
		else if( Moving.shieldHurt == false )
		{
			ShortInvincibility( go );
		}
	}
	
	/// <summary>
	/// Sets the Moving flags and plays the shield effect; this class never clears shieldHurt or
	/// hitByMissile itself.
	/// </summary>
	void ShortInvincibility( GameObject go )
	{
		StartCoroutine( ShieldDiedAnimation( go.transform.position ) );
		Moving.shieldHurt = true;
		Moving.hitByMissile = true;
	}
	
	/// <summary>
	/// Shows the shield burst at the hit point for one second, then returns it to the pool if it is
	/// still spawned.
	/// </summary>
	IEnumerator ShieldDiedAnimation( Vector3 pos )
	{		
		Transform explosion = PoolManager.Pools[ "Pool" ].Spawn( "ShieldExplosionEffect" );
		explosion.transform.position = pos;

		yield return new WaitForSeconds( 1f );
		
		if( PoolManager.Pools[ "Pool" ].IsSpawned( explosion ) == true )
		{
			PoolManager.Pools[ "Pool" ].Despawn( explosion );
		}
	}	
		
	/// <summary>
	/// Does the life and stats bookkeeping once per removeLifeOnce window, then shows the hurt text
	/// and explosion at the death point. Under the live system, a death at Constants.MaxLives
	/// stores the current UTC time under LastLifeIncreasedTime before the decrement. A count of 0
	/// or fewer sets DNF.
	/// </summary>
	IEnumerator DiedAnimation( Vector3 pos )
    {
		if( removeLifeOnce == false )
		{
			removeLifeOnce = true;
			
			if( NetworkManager.UseLiveSystem )
			{
				int lives = PlayerPrefs.GetInt( "Lives" );
				if( lives == Constants.MaxLives )
				{
					PlayerPrefs.SetString( "LastLifeIncreasedTime", DateTime.UtcNow.ToString() );
				}
				
				lives--;
				PlayerPrefs.SetInt( "Lives", lives );

				if( lives <= 0 )
				{
					SummaryController.DNF = true;
				}	
			}
			
			//Reset single levels clear if thats on
			PlayerPrefs.SetInt( "Chapter" + GetLevelMedal.GetChapterForLevel( LevelLoader.LevelName ) + "Single", 0 );
			PlayerPrefs.SetString( "Chapter" + GetLevelMedal.GetChapterForLevel( LevelLoader.LevelName ) + "SingleLevels", string.Empty );
			
			//Achievement alert
			PlayerPrefs.SetInt( "MissileDeaths", PlayerPrefs.GetInt( "MissileDeaths" ) + 1 );
			PlayerPrefs.SetInt( "Deaths", PlayerPrefs.GetInt( "Deaths" ) + 1 );
			
			if( Social.localUser.authenticated == true )
			{
				if( PlayerPrefs.GetInt( "MissileDeaths", 0 ) >= 100 )
				{
			        PlayGamesPlatform.Instance.ReportProgress( "ACHIEVEMENT_ID_MOVING_TARGET", 100.0f, null );
				}
				
				if( PlayerPrefs.GetInt( "Deaths", 0 ) >= 1000 )
				{
					 PlayGamesPlatform.Instance.ReportProgress( "ACHIEVEMENT_ID_WALK_IT_OFF", 100.0f, null );
				}
			}
			else if( AGSClient.IsServiceReady() == true )
			{
				// The AGS client receives a percentage: 37 missile deaths report 100 * 37 / 100 =
				// 37, and 250 total deaths report 100 * 250 / 1000 = 25. Counts past the goal are
				// sent above 100 unchanged.
				AGSAchievementsClient.UpdateAchievementProgress( "missiledeaths100", ( 100.0f * ( PlayerPrefs.GetInt( "MissileDeaths", 0 ) / 100.0f ) ) );
				AGSAchievementsClient.UpdateAchievementProgress( "totaldeaths", ( 100.0f * ( PlayerPrefs.GetInt( "Deaths", 0 ) / 1000.0f ) ) );
			}
			
			// The Done flags make each local trophy notification fire once per device, while the
			// platform reports above repeat on every qualifying death.
			if( PlayerPrefs.GetInt( "MissileDeaths", 0 ) >= 100 && PlayerPrefs.GetInt( "MissileDeathsDone", 0 ) != 1 )
			{
				PlayerPrefs.SetInt( "MissileDeathsDone", 1 );
				
				if( GoogleAnalytics.instance != null )
				{
					GoogleAnalytics.LogEvent( "TrophyUnlocked", "Trophies", "Moving_Target" );
				}
				NotificationManager.Create( LocalizationController.Instance().LocalizedString( "LOC_KEY_Menu_TrophyUnlocked" ), "movingtarget",
										   false );
			}
			
			if( PlayerPrefs.GetInt( "Deaths", 0 ) >= 1000 && PlayerPrefs.GetInt( "DeathsDone", 0 ) != 1 )
			{
				PlayerPrefs.SetInt( "DeathsDone", 1 );
				if( GoogleAnalytics.instance != null )
				{
					GoogleAnalytics.LogEvent( "TrophyUnlocked", "Trophies", "Walk_It_Off" );
				}
				NotificationManager.Create( LocalizationController.Instance().LocalizedString( "LOC_KEY_Menu_TrophyUnlocked" ), "walkitoff", false );
			}
			
			//Do kochava death measure on multiple levels
			Kochava.FireEvent( "Deaths", "Missile" );
			Kochava.FireEvent( "DeathsByLevels", "Level " + LevelLoader.LevelName );
			
			//Do flurry stats and GA stats LEVEL
			if( GoogleAnalytics.instance != null )
			{
				GoogleAnalytics.LogEvent( "LevelStart", "Level", "Level" + LevelLoader.LevelName );
				GoogleAnalytics.LogEvent( "LevelDeath", "Level", "Level" + LevelLoader.LevelName );
				GoogleAnalytics.LogEvent( "Missile", "DeathReasons", "Level" + LevelLoader.LevelName );
			}
			
			// Level numbers of 1000 and above are logged under one shared name instead of their
			// number.
			if( LevelLoader.LevelName < 1000 )
			{
				FlurryAgent.Instance.logEvent( "Level | Level " + LevelLoader.LevelName + " | LevelStart" );
			}
			else
			{
				FlurryAgent.Instance.logEvent( "Level | SomeDarkLevel | LevelStart" );
			}
			
			FlurryAgent.Instance.logEvent( "Level | Level | LevelDeath" );
		}
		
		// The hurt text and explosion are spawned on every call, outside the guard above; only the
		// explosion is despawned later.
		Transform words = PoolManager.Pools[ "Pool" ].Spawn( "HurtWords", pos, Quaternion.Euler( 0, 0, 0 ) );
		words.localScale = Vector3.one;
		words.transform.position = pos;
       	Transform explosion = PoolManager.Pools[ "Pool" ].Spawn( "ExplosionEffect", pos, Quaternion.Euler( 0, 0, 0 ) );
		
    	// Non-tablets with zoom on get the explosion at scale 5; all others get scale 1.
    	if( Util.isTablet() == false && PlayerPrefs.GetInt( "ZoomOn" ) == 1 )
		{
			explosion.localScale = new Vector3( 5, 5, 5 );
		}
		else
		{
			explosion.localScale = Vector3.one;	
		}
		explosion.transform.position = pos;
		
		yield return new WaitForSeconds( 0.1f );
		// Clearing the flag after 0.1 seconds merges the Enter and Stay hits of one death into a
		// single life, while a later death still counts.
		removeLifeOnce = false;
		
		yield return new WaitForSeconds( 1f );
		if( PoolManager.Pools[ "Pool" ].IsSpawned( explosion ) == true )
		{
			PoolManager.Pools[ "Pool" ].Despawn( explosion );
		}
    }	
}
