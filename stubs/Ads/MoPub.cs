// Stand-in for MoPub's Android banner: created banners "load" on the next frame; hidden/shown state is
// kept and logged; nothing is drawn.
using System;
using UnityEngine;

public enum MoPubAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public class MoPubAndroidManager
{
    public static event Action onAdLoadedEvent;

    internal static void RaiseLoaded() { if (onAdLoadedEvent != null) onAdLoadedEvent(); }
}

public class MoPubAndroid
{
    static bool created;
    public static bool bannerVisible { get; private set; }

    public static void createBanner(string adUnitId, MoPubAdPlacement position)
    {
        created = true;
        bannerVisible = true;
        Debug.Log("MoPub: banner " + adUnitId + " at " + position);
        // The loaded event always fires a frame later unless destroyBanner ran first, while real
        // MoPub fetches over the network and can fail.
        AdsLater.Run(() => { if (created) MoPubAndroidManager.RaiseLoaded(); });
    }

    public static void hideBanner(bool shouldHide)
    {
        bannerVisible = created && !shouldHide;
        Debug.Log("MoPub: banner " + (bannerVisible ? "shown (not drawn)" : "hidden"));
    }

    public static void destroyBanner()
    {
        created = false;
        bannerVisible = false;
        Debug.Log("MoPub: banner destroyed");
    }
}
