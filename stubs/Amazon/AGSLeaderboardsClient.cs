// Stand-in for Amazon GameCircle's leaderboards client: keeps submitted scores in memory; refuses
// when the service was not started.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AGSLeaderboardsClient
{
    public static event Action<string, string> SubmitScoreFailedEvent;
    public static readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

    public static void SubmitScore(string leaderboardId, long score, int userData = 0)
    {
        if (!AGSClient.IsServiceReady())
        {
            if (SubmitScoreFailedEvent != null) SubmitScoreFailedEvent(leaderboardId, "GameCircle is not ready");
            return;
        }
        List<long> list;
        if (!Scores.TryGetValue(leaderboardId, out list)) Scores[leaderboardId] = list = new List<long>();
        list.Add(score);
        Debug.Log("GameCircle: score " + score + " on " + leaderboardId);
    }

    /// <summary>
    /// Only logs, unlike GameCircle, which opens its leaderboards overlay; scores here stay in
    /// memory.
    /// </summary>
    public static void ShowLeaderboardsOverlay() { Debug.Log("GameCircle: leaderboards overlay (not drawn)"); }
}
