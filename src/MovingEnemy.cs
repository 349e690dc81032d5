using UnityEngine;
using System.Collections;
using System;
using PathologicalGames;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Saw hazard that moves diagonally at a fixed speed, bounces off walls using the contact normal,
/// and returns to its start each time play stops.
/// </summary>
public class MovingEnemy : MonoBehaviour 
{
	/// <summary>
	/// Values 1 to 4 select up-right, down-right, down-left and up-left. Anything else acts as 1.
	/// </summary>
	public int startDirection = 1;  	//Start direction the enemy should start in
	public GameObject arrowDirection;	//Arrow to show which way these are going
	private float xMovement;			//X
	private float yMovement;			//Y
	private float directionX;			//X direction this enemy is going, only changes when hit wall
	private float directionY;			//Y direction this enemy is going, only changes when hit wall
	private bool removeLifeOnce; 		//Make sure that we only remove a life once when a player is killed by a enemy
	private float startTimer;			//How long at on level this enemy has started moving for, avoids wall collide issues
	private Vector3 originalPos;		//Default position for the enemies to reset to
	private bool reset;					//Check to see when the play button has been pressed / resetted
	private bool finishReplay;
	private bool finishFire;
	
	void Start()
	{
		//Set default position, used for replays
		xMovement = this.transform.localPosition.x;
		yMovement = this.transform.localPosition.y;
		originalPos = this.transform.localPosition;
		
		//Start direction
		switch( startDirection )
		{
			case 1: directionX = 1;
					directionY = 1;
					arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 45 );
					break;
			case 2: directionX = 1;
					directionY = -1;
					arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 315 );
					break;
			case 3: directionX = -1;
					directionY = -1;
					arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 225 );
					break;
			case 4: directionX = -1;
					directionY = 1;
					arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 135 );
					break;
			default: directionX = 1;
					 directionY = 1;
					 arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 45 );
					 break;
		}
	}
	
	public void OnCollisionEnter( Collision collision )
	{
		// Contact only kills while play is running, so a saw resting on the player before start
		// does nothing.
		if( collision.gameObject.tag == "Char" && StartPress.pressed == true ) //Only kill if game is in play
		{
			DeathNow( collision.gameObject );
		}
		else if( collision.gameObject.tag == "Wall" || collision.gameObject.tag == "Start" || collision.gameObject.tag == "FinishLine" ) //If hit a wall, see what side it hit and set a new diection for it
		{
			//Make sure enough time has gone past so we take the correct side and not trigger a direction change more than once
			if( startTimer >= 0.5f )
			{
				//If hitting a right / left side wall
				if( directionX != collision.contacts[ 0 ].normal.x )
				{
					// A diagonal or side-on normal rounds to 0 on the other axis, so only the axis
					// truly facing the wall flips.
					if( Mathf.RoundToInt( collision.contacts[ 0 ].normal.x ) != 0 )
					{
						// The raw normal component becomes the direction. Only its sign matters,
						// because Update just tests above or below zero.
						directionX = collision.contacts[ 0 ].normal.x;
					}
				}
				
				//If hitting a top / bottom side wall
				if( directionY != collision.contacts[ 0 ].normal.y )
				{
					if( Mathf.RoundToInt( collision.contacts[ 0 ].normal.y ) != 0 )
					{
						directionY = collision.contacts[ 0 ].normal.y;
					}
				}
			}
		}
	}
	
	public void OnCollisionStay( Collision collision )
	{
		if( collision.gameObject.tag == "Char" && StartPress.pressed == true ) //Only kill if game is in play
		{
			DeathNow( collision.gameObject );
		}
	}
	
	//Update moving enemies, with position
	void Update()
	{
		if( StartPress.pressed == true || SummaryController.finishEnemyReplay == true )
		{
			// startTimer grows by 0.1 per frame, not by real time, so the bounce delay depends on
			// frame rate.
			if( startTimer <= 0.5f )
			{
				startTimer += 0.1f;
			}
			
			reset = false;
			
			if( arrowDirection.activeInHierarchy == true )
			{
				arrowDirection.SetActive( false );
			}
			
			if( PowerupManager.timeActive == false ) //Move
			{
				if( directionX > 0 )
				{
					// Moves 75 local units per second on each axis, or 37.5 under slow time.
					// Diagonal speed is about 106 at full speed.
					xMovement += 75 * Time.deltaTime;
				}
				else if( directionX < 0 )
				{
					xMovement -= 75 * Time.deltaTime;
				}
				
				if( directionY > 0 )
				{
					yMovement += 75 * Time.deltaTime;
				}
				else if( directionY < 0 )
				{
					yMovement -= 75 * Time.deltaTime;
				}
			}
			else //Move slower
			{
				if( directionX > 0 )
				{
					xMovement += ( 75 * 0.5f ) * Time.deltaTime;
				}
				else if( directionX < 0 )
				{
					xMovement -= ( 75 * 0.5f ) * Time.deltaTime;
				}
				
				if( directionY > 0 )
				{
					yMovement += ( 75 * 0.5f ) * Time.deltaTime;
				}
				else if( directionY < 0 )
				{
					yMovement -= ( 75 * 0.5f ) * Time.deltaTime;
				}
			}
		}
		else if( StartPress.pressed == false && reset == false ) //Resets the game to original position and variables
		{
			reset = true;
			startTimer = 0;
			ResetNow();
		}
		
		if( reset == false )//Update our position
		{
			this.transform.localPosition = new Vector3( xMovement, yMovement, this.transform.localPosition.z );
		}
		else //Reset
		{
			this.transform.localPosition = originalPos;
			xMovement = originalPos.x;
			yMovement = originalPos.y;
		}
	}
	
	void ResetNow()
	{
		arrowDirection.SetActive( true );
		this.transform.localPosition = originalPos;
		xMovement = originalPos.x;
		yMovement = originalPos.y;
		
		switch( startDirection ) //Reset direction
		{
			case 1: directionX = 1;
					directionY = 1;
					arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 45 );
					break;
			case 2: directionX = 1;
					directionY = -1;
					arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 315 );
					break;
			case 3: directionX = -1;
					directionY = -1;
					arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 225 );
					break;
			case 4: directionX = -1;
					directionY = 1;
					arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 135 );
					break;
			default: directionX = 1;
					 directionY = 1;
					 arrowDirection.transform.localRotation = Quaternion.Euler( 0, 0, 45 );
					 break;
		}
	}
	
	void DeathNow( GameObject go )
	{
		if( PowerupManager.shieldActive == false || ( PowerupManager.shieldActive == true && Moving.shieldGone == true ) ) //Only run if not in short invincibility mode
		{
			SummaryController.playerCoords += "e,";
			SummaryController.deathCoords += string.Empty + go.transform.position.x + "," + go.transform.position.y + ",";
			StartCoroutine( DiedAnimation( go.transform.position ) );
			Death.dead = false;
			StartPress.pressed = false;
			StartLeave.hasLeft = false;
			DeathCollide.died = true;
			Destroy( go );
			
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
	
	void ShortInvincibility( GameObject go )
	{
		StartCoroutine( ShieldDiedAnimation( go.transform.position ) );
		Moving.shieldHurt = true;
		// After 0.5 seconds the hurt cooldown ends and the shield is marked spent, so the next hit
		// kills.
		Invoke( "FixSelf", 0.5f );
	}
	
	void FixSelf()
	{
		Moving.shieldHurt = false;
		Moving.shieldGone = true;
	}
	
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
		
	IEnumerator DiedAnimation( Vector3 pos )
    {
		//Remove life once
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
			PlayerPrefs.SetInt( "MovingDeaths", PlayerPrefs.GetInt( "MovingDeaths" ) + 1 );
			PlayerPrefs.SetInt( "Deaths", PlayerPrefs.GetInt( "Deaths" ) + 1 );
			
			if( Social.localUser.authenticated == true )
			{
				if( PlayerPrefs.GetInt( "MovingDeaths", 0 ) >= 100 )
				{
			        PlayGamesPlatform.Instance.ReportProgress( "ACHIEVEMENT_ID_MASSACRE", 100.0f, null );
				}
				
				if( PlayerPrefs.GetInt( "Deaths", 0 ) >= 1000 )
				{
					 PlayGamesPlatform.Instance.ReportProgress( "ACHIEVEMENT_ID_WALK_IT_OFF", 100.0f, null );
				}
			}
			else if( AGSClient.IsServiceReady() == true )
			{
				AGSAchievementsClient.UpdateAchievementProgress( "movingdeaths100", ( 100.0f * ( PlayerPrefs.GetInt( "MovingDeaths", 0 ) / 100.0f ) ) );
				AGSAchievementsClient.UpdateAchievementProgress( "totaldeaths", ( 100.0f * ( PlayerPrefs.GetInt( "Deaths", 0 ) / 1000.0f ) ) );
			}
			
			if( PlayerPrefs.GetInt( "MovingDeaths", 0 ) >= 100 && PlayerPrefs.GetInt( "MovingDeathsDone", 0 ) != 1 )
			{
				PlayerPrefs.SetInt( "MovingDeathsDone", 1 );
				
				if( GoogleAnalytics.instance != null )
				{
					GoogleAnalytics.LogEvent( "TrophyUnlocked", "Trophies", "Massacre" );
				}
				NotificationManager.Create( LocalizationController.Instance().LocalizedString( "LOC_KEY_Menu_TrophyUnlocked" ), "massacre",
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
			Kochava.FireEvent( "Deaths", "MovingSaw" );
			Kochava.FireEvent( "DeathsByLevels", "Level " + LevelLoader.LevelName );
			
			//Do flurry stats and GA stats LEVEL
			if( GoogleAnalytics.instance != null )
			{
				GoogleAnalytics.LogEvent( "LevelStart", "Level", "Level" + LevelLoader.LevelName );
				GoogleAnalytics.LogEvent( "LevelDeath", "Level", "Level" + LevelLoader.LevelName );
				GoogleAnalytics.LogEvent( "MovingSaw", "DeathReasons", "Level" + LevelLoader.LevelName );
			}
			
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
		
		Transform words = PoolManager.Pools[ "Pool" ].Spawn( "HurtWords", pos, Quaternion.Euler( 0, 0, 0 ) );
		words.localScale = Vector3.one;
		words.transform.position = pos;
        Transform explosion = PoolManager.Pools[ "Pool" ].Spawn( "ExplosionEffect", pos, Quaternion.Euler( 0, 0, 0 ) );
		
    	if( Util.isTablet() == false && PlayerPrefs.GetInt( "ZoomOn" ) == 1 )
		{
			explosion.localScale = new Vector3( 5, 5, 5 );
		}
		else
		{
			explosion.localScale = Vector3.one;	
		}
		explosion.transform.position = pos;
		
		Transform saw = PoolManager.Pools[ "Pool" ].Spawn( "SawDeath", pos, Quaternion.Euler( 0, 0, 0 ) );
		// On zoomed phones the saw death sprite is removed at once. Otherwise its scale is set
		// only when IsSpawned is false.
		if( Util.isTablet() == false && PlayerPrefs.GetInt( "ZoomOn" ) == 1 )
		{
			if( PoolManager.Pools[ "Pool" ].IsSpawned( saw ) == true )
			{
				PoolManager.Pools[ "Pool" ].Despawn( saw );
			}
			else
			{
				saw.localScale = Vector3.one;
			}
		}
		saw.transform.position = pos;
					
		// Same 0.1 second window as the missile, so contact on later frames does not cost a second
		// life.
		yield return new WaitForSeconds( 0.1f );
		removeLifeOnce = false;
		
		yield return new WaitForSeconds( 1f );
		if( PoolManager.Pools[ "Pool" ].IsSpawned( explosion ) == true )
		{
			PoolManager.Pools[ "Pool" ].Despawn( explosion );
		}
		
		if( PoolManager.Pools[ "Pool" ].IsSpawned( saw ) == true )
		{
			PoolManager.Pools[ "Pool" ].Despawn( saw );
		}
    }	
}
