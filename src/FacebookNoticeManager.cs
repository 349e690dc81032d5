using UnityEngine;

public class FacebookNoticeManager : MonoBehaviour 
{
	MenuController controller;
	SummaryController scontroller;
	ChallengePanelController challcontroller;
	public GameObject loginButton;
	public GameObject backButton;
	public UILabel buttonLabel;
	bool offline = false;
	public UISprite socialSprite;
	string loginText = string.Empty;
	string offlineText = string.Empty;
	
	bool menuMoving = true;

	void Start () 
	{
		controller = FindObjectOfType(typeof(MenuController)) as MenuController;
		scontroller = FindObjectOfType(typeof(SummaryController)) as SummaryController;
		challcontroller = FindObjectOfType(typeof(ChallengePanelController)) as ChallengePanelController;
		
		menuMoving = true;

		if(SystemInfo.deviceModel.Contains("Amazon"))
		{
			socialSprite.spriteName = "gamecircleicon";
		}
		else
		{
			socialSprite.spriteName = "gplayicon";
		}

		Invoke("Fade",0.2f);
		Invoke("MenuFix",0.6f);

		loginText = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Login");
		offlineText = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable2");

		if(PlayerPrefs.GetInt("TutorialFinished",0) == 0 || PlayerPrefs.GetInt("RemoveAds",0) == 1 || !NetworkManager.ShowAds)
		{
			loginButton.transform.localPosition = new Vector3(-110f, 80f, 0f);
			backButton.transform.localPosition = new Vector3(110f, 80f, 0f);
		}
		else
		{
			loginButton.transform.localPosition = new Vector3(-110f, 150f, 0f);
			backButton.transform.localPosition = new Vector3(110f, 150f, 0f);
		}

		if(GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogScreen("FacebookLogin");
		}
	}

	private void Fade()
	{
		TweenAlpha.Begin(gameObject, 0.1f, 1f);
	}

	private void MenuFix()
	{
		menuMoving = false;
	}
	
	public void OtherLBPressed()
	{
		if(Application.loadedLevelName == "Menu")
		{
			controller.FadeRGB();
		}
		else
		{
			scontroller.FadeRGB();
		}

		if(PlayerPrefs.GetInt("Sound",0) == 0)
		{
			if(controller != null)
			{
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			else
			{
				scontroller.buttonClick.pitch = 1.5f;
				scontroller.buttonClick.Play();
			}
		}

		Kochava.FireEvent("OtherLBViewed", "Android");

		if(SystemInfo.deviceModel.Contains("Amazon"))
		{
#if UNITY_ANDROID && !UNITY_EDITOR
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("OtherLBViewed","Leaderboards","GameCircle");
			}
			AGSLeaderboardsClient.ShowLeaderboardsOverlay();
#endif
		}
		else
		{
#if UNITY_ANDROID && !UNITY_EDITOR
			if (Social.localUser.authenticated)
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("OtherLBViewed","Leaderboards","GooglePlay");
				}
				GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
			}
			else
			{
				Social.localUser.Authenticate( (bool success) => {
					if (success) {
						Debug.Log("Authentication successful");
						string userInfo = "Username: " + Social.localUser.userName + 
							"\nUser ID: " + Social.localUser.id;
						Debug.Log(userInfo);
						GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
					}
					else {
						Debug.Log("Authentication failed");
					}
				});
			}
#endif
		}
	}

	void Update () 
	{	
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			if(!offline)
			{
				offline = true;
			}
		}
		else
		{
			if(offline)
			{
				offline = false;
			}
		}

		if(offline)
		{
			if(buttonLabel.text != offlineText)
			{
				buttonLabel.text = offlineText;
			}
		}
		else
		{
			if(buttonLabel.text != loginText)
			{
				buttonLabel.text = loginText;
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ClosePressed();
		}
	}

	private void HideBacker()
	{
		controller.menuBacker.transform.localPosition = new Vector3(0,1500,0f);
		controller.menuBacker.transform.localRotation = Quaternion.Euler(0,0,0f);
		controller.menuBacker.transform.localScale = Vector3.one;
		controller.menuBacker.SetActive(false);
	}

	public void ClosePressed()
	{
		if(!menuMoving)
		{
			menuMoving = true;

			if(Application.loadedLevelName == "Menu")
			{
				if(PlayerPrefs.GetInt("Sound",0) == 0)
				{
					controller.buttonClick.pitch = 1.5f;
					controller.buttonClick.Play();
				}

				if(controller.currentMenuShowing == "TrailDetail" || controller.previousMenuShown == "TrailDetail")
				{
					iTween.Stop(controller.menuBacker);
					iTween.MoveTo(controller.menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), 
					                                                 "time",0.3f, "easetype", iTween.EaseType.easeInQuad));
					Invoke("HideBacker",0.5f);

					controller.trailsPanel.GetComponent<TrailPanelController>().DetailClosed();
				}
				else if (controller.currentMenuShowing == "Challenge")
				{
					if(challcontroller != null)
					{
						challcontroller.GetComponent<UIPanel>().alpha = 1;
						controller.menuBacker.SetActive(true);
						challcontroller.BackPressed();
					}
				}
				else
				{
					controller.CloseLifePressed();
				}
			}
			else
			{
				if(PlayerPrefs.GetInt("Sound",0) == 0)
				{
					scontroller.buttonClick.pitch = 1.5f;
					scontroller.buttonClick.Play();
				}

				if(PauseManager.pauseIsUp)
					scontroller.PauseShowAgain();
				else
					scontroller.LBBackPressed();

				PauseManager.LBisUp = false;
			}

			TweenAlpha.Begin(gameObject, 0.2f, 0f);
			Invoke("DestroyThisThing",0.3f);
		}
	}

	private void DestroyThisThing()
	{
		Destroy(gameObject);
	}

	public void LoginPressed()
	{
		if(!menuMoving)
		{
			if(!offline)
				FB.Login("email,publish_actions", LoginCallback);
		}
	}

	void LoginCallback (FBResult result)
	{
		if (FB.IsLoggedIn) 
		{
			Debug.Log("Facebook login successful");

			ClosePressed();
			if(PlayerPrefs.GetInt("FacebookSignedIn",0) != 1)
			{
				PlayerPrefs.SetInt("FacebookSignedIn",1);
			}
			if(Application.loadedLevelName == "Menu")
			{
				controller.syncNow = true;
				controller.OnLoggedIn();
			}
			else
			{
				scontroller.OnLoggedIn();
			}
		}
	}
}
