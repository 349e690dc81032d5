/*
 * Shows a bottom banner from the Google Mobile Ads plugin on devices whose model name does not
 * contain "Amazon", but only once the tutorial is finished and ads are allowed. Start reads the
 * saved remove-ads and tutorial flags into static fields, with ads also off when
 * NetworkManager.ShowAds is false, and keeps the object across scene loads. Update creates the
 * banner outside the Launch scene while the level is unfinished, and hides it when either flag
 * turns off. OnBannerLoaded rechecks the flags when the ad arrives.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobManager : MonoBehaviour 
{
	BannerView bannerAndroid;
	public static bool noAds;
	bool reloaded;
	public static bool toMenu;
	public static bool adLoaded;
	public static bool tutDone = false;

	// Use this for initialization
	void Start () 
	{
		if (SystemInfo.deviceModel.Contains ("Amazon"))
			Destroy (this.gameObject);
		else
		{
			adLoaded = false;
			
			if (PlayerPrefs.GetInt ("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
				noAds = true;
			else
				noAds = false;
			
			if (PlayerPrefs.GetInt ("TutorialFinished", 0) == 1)
				tutDone = true;
			else
				tutDone = false;
			
			DontDestroyOnLoad (this);
		}
	}
	
	void Create()
	{
		if (!SystemInfo.deviceModel.Contains ("Amazon"))
		{
			// Only screens at least 2048 pixels wide that Util.isTablet reports as tablets get the
			// fixed IAB size; every other screen gets a smart banner.
			if (Screen.width >= 2048)
			{
				if (Util.isTablet())
					bannerAndroid = new BannerView ("ADMOB_AD_UNIT_ID_PLACEHOLDER", AdSize.IABBanner, AdPosition.Bottom);
				else
					bannerAndroid = new BannerView ("ADMOB_AD_UNIT_ID_PLACEHOLDER", AdSize.SmartBanner, AdPosition.Bottom);
			}
			else
				bannerAndroid = new BannerView ("ADMOB_AD_UNIT_ID_PLACEHOLDER", AdSize.SmartBanner, AdPosition.Bottom);
			
			this.bannerAndroid.AdLoaded += this.OnBannerLoaded;
			AdRequest request = new AdRequest.Builder().Build();
			this.bannerAndroid.LoadAd(request);
		}
	}
	
	void OnBannerLoaded(object sender, System.EventArgs args)
	{
		if (tutDone && !noAds)
		{
			adLoaded = true;
			bannerAndroid.Show();
		}	
		else
		{
			adLoaded = false;
			bannerAndroid.Hide();
		}
	}
	
	void Update () 
	{
		// Nothing here sets the field back to null once a banner exists, so Create runs at most
		// once for this object.
		if (bannerAndroid == null)
		{
			if (tutDone && !noAds && Application.loadedLevelName != "Launch" && !Finish.finished && NetworkManager.ShowAds)
				Create ();
		}

		if (!tutDone || noAds)
		{
			if (bannerAndroid != null)
			{
				if (adLoaded)
				{
					bannerAndroid.Hide ();
					adLoaded = false;
				}
			}
		}
	}
}
