/*
 * Fills one leaderboard row from a player's rank, name, Facebook id, time and replay id, and plays
 * that replay when its button is pressed. Init must run first, because it stores the replay id and
 * the replay flag that ReplayButtonPressed reads later. The profile picture is requested through
 * the Facebook Graph API and applied in FriendPictureCallback when it arrives. Each watched replay
 * raises a stored counter that drives achievement progress and a one-time trophy notification.
 */
using UnityEngine;
using Facebook;

public class LBPersonObject : MonoBehaviour{
	
	public UILabel playerName;
	public UILabel rankLabel;
	public UILabel timeLabel;
	public UISprite bgColor;
	public GameObject replayButton;
	public UITexture profilePic;
	public GameObject vipSprite;
	/// <summary>
	/// Set by Init only when the replay button is shown, and appended to the video address on
	/// press.
	/// </summary>
	string replayLink;
	bool replayShow;
	int playerTrail;
	public AudioSource buttonClick;
	
	public void Init(long rank, string name, string FBID, float time, bool showPictures, bool showReplay, string replay, bool VIP)
	{
		replayShow = showReplay;
		
		// Rows alternate a dark and a light tint by rank parity, so even ranks get the dark tint.
		if(rank % 2 == 0)
		{
			bgColor.color = new Color(0f,0f,0f,0.1f);
		}
		else
		{
			bgColor.color = new Color(1f,1f,1f,0.1f);
		}
		
		
		// The local player's row shows an arrow instead of a rank number.
		if(FBID == FB.UserId)
		{
			playerName.color = Color.yellow;
			rankLabel.text = "-->";
		}
		
		
		if(VIP)
		{
			vipSprite.SetActive(true);
		}
		else
		{
			vipSprite.SetActive(false);  
		}
		
		
		
		if(FBID != FB.UserId)
		{
			// Other rows show the rank with group separators, so 1234 shows as "1,234" in an
			// English culture, and nothing when the rank is 0 or less.
			if(rank > 0)
			{
				rankLabel.text = string.Empty + rank.ToString("n0");
			}
			else
			{
				rankLabel.text = string.Empty;
			}
		}
		
		playerName.text = string.Empty + name;
		// Time is zero-padded to two integer digits and two decimals, so 5.5 shows as "05.50".
		timeLabel.text = string.Empty + time.ToString("00.00");
		
		
		if(showPictures)
		{
			profilePic.gameObject.SetActive(true);
			playerName.transform.localPosition = new Vector3(-132f, playerName.transform.localPosition.y, playerName.transform.localPosition.z);
			
			FB.API(Util.GetPictureURL(FBID, 40, 40), HttpMethod.GET, FriendPictureCallback); 
		}
		else
		{
			profilePic.gameObject.SetActive(false);
		}
		
		
		// The button appears only when replays are enabled, the id is non-empty and not "0", and
		// the device supports recording.
		if(showReplay && replay.Length > 0 && Everyplay.IsRecordingSupported() && replay != "0")
		{
			replayButton.SetActive(true);
			replayLink = replay;
		}
		else
		{
			replayButton.SetActive(false);
		}
		
		
	}
	
	
	/// <summary>
	/// Even ranks get the white tint here, and the number is written even on the local player's
	/// row.
	/// </summary>
	public void SetRank(int rank)
	{
		if(rank % 2 == 0)
		{
			bgColor.color = new Color(1f,1f,1f,0.1f);
		}
		else
		{
			bgColor.color = new Color(0f,0f,0f,0.1f);
		}
		
		rankLabel.text = string.Empty + rank.ToString("n0");
		
	}

	public void FriendPictureCallback(FBResult result) 
	{
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}
		profilePic.mainTexture = result.Texture;

	}
	
	
	public void ReplayButtonPressed()
	{
		if(replayShow)
		{
			// The click plays when the stored Sound setting is 0, which is also its default.
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				buttonClick.pitch = 1.5f;
				buttonClick.Play();
			}
			
			
			Everyplay.PlayVideoWithURL("https://api.everyplay.com/videos/" + replayLink);
			Kochava.FireEvent("VideoReplays", "Watched");
			
			
			PlayerPrefs.SetInt("WatchedReplays", PlayerPrefs.GetInt("WatchedReplays", 0) + 1);
			
			
			if(Social.localUser.authenticated)
			{
				if(PlayerPrefs.GetInt("WatchedReplays", 0) >= 10)
				{
					GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("PLAY_GAMES_ACHIEVEMENT_ID", 100, null);
				}
			}
			else
			{
				if(AGSClient.IsServiceReady()) 
				{
					// Progress is a percentage of ten watches, so 3 watches report 30.
					AGSAchievementsClient.UpdateAchievementProgress("watchreplays10", 100 * (PlayerPrefs.GetInt("WatchedReplays", 0) / 10f), 0);
				}
			}
			
			
			// The WatchedReplaysDone flag makes the analytics events and the notification fire
			// once, on the first press that finds ten or more watches.
			if(PlayerPrefs.GetInt("WatchedReplays", 0) >= 10)
			{
				if(PlayerPrefs.GetInt("WatchedReplaysDone", 0) != 1)
				{
					PlayerPrefs.SetInt("WatchedReplaysDone", 1);
					
					if(GoogleAnalytics.instance != null)
					{
						GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Taking_Notes");
						GoogleAnalytics.LogSocial("Everyplay", "WatchedReplay", "LB");
						GoogleAnalytics.LogEvent("WatchedReplay", "Everyplay", "Leaderboard");
					}
					
					
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "takingnotes", false);
					
				}
			}
			
		}

	}
	

	
}
