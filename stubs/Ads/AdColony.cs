// Stand-in for AdColony: a rewarded video (V4VC) is always available; it "plays" for a frame and then
// reports success with the zone's reward, as AdColony does when the viewer watches to the end.
using UnityEngine;

public class AdColony
{
    public delegate void V4VCResultDelegate(bool success, string name, int amount);

    public static V4VCResultDelegate OnV4VCResult;

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        Debug.Log("AdColony: configured " + appId + " with " + zoneIds.Length + " zones");
    }

    public static bool IsV4VCAvailable(string zoneId) { return true; }

    public static bool ShowV4VC(bool popupResult, string zoneId)
    {
        Debug.Log("AdColony: rewarded video in zone " + zoneId + " (not drawn)");
        AdsLater.Run(() => { if (OnV4VCResult != null) OnV4VCResult(true, "Reward", 1); });
        return true;
    }
}
