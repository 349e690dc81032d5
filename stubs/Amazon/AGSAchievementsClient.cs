// Stand-in for Amazon GameCircle's achievements client: keeps each achievement's best progress in
// memory.
using System.Collections.Generic;
using UnityEngine;

public class AGSAchievementsClient
{
    public static readonly Dictionary<string, float> Progress = new Dictionary<string, float>();

    public static void UpdateAchievementProgress(string achievementId, float progress, int userData = 0)
    {
        if (!AGSClient.IsServiceReady()) return;
        float old;
        if (!Progress.TryGetValue(achievementId, out old) || progress > old) Progress[achievementId] = progress;
        Debug.Log("GameCircle: achievement " + achievementId + " at " + progress + "%");
    }

    /// <summary>
    /// Only logs, unlike GameCircle, which opens its achievements overlay.
    /// </summary>
    public static void ShowAchievementsOverlay() { Debug.Log("GameCircle: achievements overlay (not drawn)"); }
}
