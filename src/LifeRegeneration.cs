/*
 * Regenerates lives over real time. The count is kept in the "Lives" PlayerPrefs key, and the last
 * grant time is kept in "LastLifeIncreasedTime" as a UTC string in a fixed invariant-culture
 * format. Start gives a full stock on the first run. Init then grants every whole recharge
 * interval that passed while the app was closed or paused. Update grants one life per interval
 * while the cached count lives0 is below Constants.MaxLives. After each grant, OverchargeCheck
 * clamps the count to the cap and refreshes lives0.
 */
using UnityEngine;
using System;
using System.Globalization;

public class LifeRegeneration : MonoBehaviour {

	bool fireOnce = false;
	int lives0 = 0;
	bool checkOnce = false;
	bool delayedAwardBundle = false;


	// Use this for initialization
	void Start () {
		delayedAwardBundle = false;
		if (PlayerPrefs.GetInt("FirstPlayGiveLives", 0) == 0) {
			PlayerPrefs.SetInt("Lives", Constants.MaxLives);
			PlayerPrefs.SetString("LastLifeIncreasedTime", DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
			PlayerPrefs.SetInt("FirstPlayGiveLives", 1);
		}
		if (Constants.LifeRechargeInSeconds > 0 && NetworkManager.UseLiveSystem)
			Init ();		

		CheckLives ();
	}

	void Init() {

		if(!NetworkManager.UseLiveSystem)
			return;

		lives0 = PlayerPrefs.GetInt ("Lives");

		DateTime lastLifeTime = DateTime.ParseExact (PlayerPrefs.GetString ("LastLifeIncreasedTime"), "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		int seconds_temp = Constants.LifeRechargeInSeconds;
		DateTime currentDate01 = DateTime.UtcNow;
		DateTime liveDate = lastLifeTime.AddSeconds(seconds_temp);


		// Catch-up example with LifeRechargeInSeconds 600, last grant 10:00:00, now 10:25:00 and 3
		// of 5 lives: lives become 4 at 10:10 and 5 at 10:20, and the stored time becomes 10:20:00
		// so the remaining five minutes still count toward the next life.
		while (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives && liveDate.CompareTo(currentDate01) < 0) {
			PlayerPrefs.SetInt ("Lives", PlayerPrefs.GetInt ("Lives") + 1);
			PlayerPrefs.SetString ("LastLifeIncreasedTime", liveDate.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
			liveDate = liveDate.AddSeconds (seconds_temp);
			
			OverchargeCheck();
		}
	}

	void CheckLives ()
	{

		if (lives0 != PlayerPrefs.GetInt ("Lives")) {
			lives0 = PlayerPrefs.GetInt ("Lives");

		}
		Invoke ("CheckLives", 1f);
	}

	
	void OnApplicationPause(bool pause) {
		if (pause)
			return;
		Init ();
	}
	// Update is called once per frame
	void Update () {
		if(Application.loadedLevelName == "Game")
		{
			if( DeathCollide.died && !checkOnce)
			{
				checkOnce = true;
				if (lives0 != PlayerPrefs.GetInt ("Lives")) {
					lives0 = PlayerPrefs.GetInt ("Lives");	
				}
			}
			else if(StartPress.pressed)
				checkOnce = false;
		}
		if (lives0 < Constants.MaxLives && NetworkManager.UseLiveSystem) {
			if(delayedAwardBundle)
				delayedAwardBundle = false;
			DateTime currentDate = System.DateTime.UtcNow;
			TimeSpan difference = currentDate.Subtract(DateTime.ParseExact (PlayerPrefs.GetString ("LastLifeIncreasedTime"), "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
			// Stores the seconds elapsed since the last grant, not the seconds remaining.
			PlayerPrefs.SetInt("SecondsCountdown", Convert.ToInt32(difference.TotalSeconds));
			if(difference.TotalSeconds >= Constants.LifeRechargeInSeconds)
			{
				int temp = PlayerPrefs.GetInt("Lives");
				temp++;
				PlayerPrefs.SetInt("Lives", temp);
				// The new timestamp is the current time rather than the old one plus the interval,
				// so any time beyond one interval since the last grant is not carried over.
				PlayerPrefs.SetString("LastLifeIncreasedTime", System.DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
				
				OverchargeCheck();
				
			}
		}
		else if(lives0 >= Constants.MaxLives && NetworkManager.UseLiveSystem && !delayedAwardBundle)
		{
			if(PlayerPrefs.GetInt("DelayedTinyBundle", 0) > 0)
			{
				delayedAwardBundle = true;
				// Each pending DelayedTinyBundle unit adds 40 lives, and no clamp runs here;
				// delayedAwardBundle keeps this branch from running again until lives0 drops below
				// the cap.
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + PlayerPrefs.GetInt("DelayedTinyBundle", 0) * 40);
				PlayerPrefs.SetInt("DelayedTinyBundle", 0);
			}
		}
					

	}

	void OverchargeCheck(){
		if (PlayerPrefs.GetInt ("Lives", Constants.MaxLives) > Constants.MaxLives) {
			PlayerPrefs.SetInt("Lives", Constants.MaxLives);
		}			
		lives0 = PlayerPrefs.GetInt ("Lives");
	}
}
