/*
 * Drives a bottom-centre MoPub banner on Android, using the same flags as the AdMob manager but
 * holding them in its own static fields. Update requests the banner once the tutorial is done, ads
 * are on and a level is playable. OnBannerLoaded is fired by the MoPub manager event and shows or
 * hides the banner by the flags. If the flags later turn off, Update hides the banner, destroys it
 * and unsubscribes.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour 
{
	public static bool noAds;
	bool reloaded;
	public static bool toMenu;
	public static bool adLoaded;
	public static bool tutDone = false;
	bool loaded;
	string adID = "MOPUB_AD_UNIT_ID_PLACEHOLDER";
	bool loadOnce;

	// Use this for initialization
	void Start () 
	{
		adLoaded = false;
		loaded = false;
		loadOnce = false;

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
	
	void Create()
	{
		MoPubAndroid.createBanner (adID, MoPubAdPlacement.BottomCenter);
		MoPubAndroidManager.onAdLoadedEvent += OnBannerLoaded;
	}
	
	void OnBannerLoaded()
	{
		loaded = true;

		if (tutDone && !noAds)
		{
			adLoaded = true;
			MoPubAndroid.hideBanner(false);
		}	
		else
		{
			adLoaded = false;
			MoPubAndroid.hideBanner(true);
		}
	}
	
	void Update () 
	{
		// loadOnce stops a second request while the load event is pending; after a destroy, loaded
		// stays true, so no new banner is made.
		if (!loadOnce && !loaded && tutDone && !noAds && Application.loadedLevelName != "Launch" && !Finish.finished && NetworkManager.ShowAds)
		{
			loadOnce = true;
			Create ();
		}

		if (!tutDone || noAds)
		{
			if (loaded)
			{
				if (adLoaded)
				{
					MoPubAndroid.hideBanner (true);
					MoPubAndroid.destroyBanner ();
					MoPubAndroidManager.onAdLoadedEvent -= OnBannerLoaded;
					adLoaded = false;
				}
			}
		}
	}
}
