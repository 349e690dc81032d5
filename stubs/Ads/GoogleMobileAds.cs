// Stand-in for Google Mobile Ads (AdMob): a banner that "loads" on the next frame and keeps whether it
// is shown; nothing is drawn.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

    public class AdSize
    {
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        public bool visible { get; private set; }
        public event EventHandler<EventArgs> AdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            visible = true;
            Debug.Log("AdMob: banner " + adUnitId + " at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            // Loading always succeeds a frame later here and never fails, whereas the real SDK
            // fetches the ad over the network and can fail to load.
            AdsLater.Run(() => { if (AdLoaded != null) AdLoaded(this, EventArgs.Empty); });
        }

        public void Show() { visible = true; Debug.Log("AdMob: banner " + adUnitId + " shown (not drawn)"); }
        public void Hide() { visible = false; Debug.Log("AdMob: banner " + adUnitId + " hidden"); }
    }
}
