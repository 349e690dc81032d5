/*
 * Shows an Amazon banner at the top centre, only on devices whose model name contains "Amazon"; on
 * any other device the object destroys itself. Start reads the saved flags and initialises the
 * plugin once. Update shows the banner under the same play conditions as the other ad managers and
 * hides it when the tutorial or ads flag turns off.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AmazonAdsManager : MonoBehaviour 
{
	public static bool noAds;
	bool reloaded;
	public static bool toMenu;
	public static bool adLoaded;
	public static bool tutDone = false;
	public static bool hidden;

	// Use this for initialization
	void Start () 
	{
		if (!SystemInfo.deviceModel.Contains ("Amazon"))
			Destroy (this.gameObject);
		else
		{
			adLoaded = false;
			hidden = false;
			
			if (PlayerPrefs.GetInt ("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
				noAds = true;
			else
				noAds = false;
			
			if (PlayerPrefs.GetInt ("TutorialFinished", 0) == 1)
				tutDone = true;
			else
				tutDone = false;

			EasyAmazonAdsManager.Init("AMAZON_APP_KEY_PLACEHOLDER", AmazonBannerSize.BANNER_AD_TOP, AmazonBannerPlacement.TOP_CENTER, false, false);
			DontDestroyOnLoad (this);
		}
	}

	void Update () 
	{
		// Here adLoaded means the banner was asked to show, not that an ad arrived, so ShowBanner
		// is called once until a hide resets the flag.
		if (!adLoaded)
		{
			if (tutDone && !noAds && Application.loadedLevelName != "Launch" && !Finish.finished && NetworkManager.ShowAds)
			{
				adLoaded = true;
				EasyAmazonAdsManager.ShowBanner ();
			}
		}

		if (!tutDone || noAds)
		{
			if (EasyAmazonAdsManager.isBannerShowing && adLoaded)
			{
				EasyAmazonAdsManager.HideBanner ();
				adLoaded = false;
			}
		}
	}
}
