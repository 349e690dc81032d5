// Stand-in for Amazon GameCircle's AGSClient: Init signs in the local player at once; overlays show
// nothing.
using UnityEngine;

public class AGSClient
{
    static bool ready;

    public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
    {
        ready = true;
        Debug.Log("GameCircle: ready (leaderboards " + supportsLeaderboards + ", achievements " + supportsAchievements + ", whispersync " + supportsWhispersync + ")");
    }

    public static bool IsServiceReady() { return ready; }
}
