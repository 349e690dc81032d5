// Stand-in for the Amazon mobile ads plugin's EasyAmazonAdsManager: keeps whether the banner is
// showing and logs; nothing is drawn.
using UnityEngine;

public enum AmazonBannerSize { BANNER_AD_TOP, BANNER_AD_BOTTOM }
public enum AmazonBannerPlacement { TOP_CENTER, BOTTOM_CENTER }

public class EasyAmazonAdsManager
{
    public static bool isBannerShowing { get; private set; }

    public static void Init(string appKey, AmazonBannerSize size, AmazonBannerPlacement placement, bool testing, bool logging)
    {
        Debug.Log("Amazon Ads: init " + appKey + " " + size + " " + placement);
    }

    public static void ShowBanner() { isBannerShowing = true; Debug.Log("Amazon Ads: banner shown (not drawn)"); }
    public static void HideBanner() { isBannerShowing = false; Debug.Log("Amazon Ads: banner hidden"); }
}
