// Stand-in for Google Play Games' Android client: signs in one local player and keeps the
// achievements and scores it is given in memory; the UIs show nothing.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.Android
{
    public class AndroidClient : IPlayGamesClient
    {
        bool signedIn;
        public readonly HashSet<string> UnlockedAchievements = new HashSet<string>();
        public readonly HashSet<string> RevealedAchievements = new HashSet<string>();
        public readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

        /// <summary>
        /// Always succeeds at once and ignores silent, unlike the real plugin, whose Google sign-in
        /// can fail or be cancelled.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            signedIn = true;
            if (callback != null) callback(true);
        }

        public bool IsAuthenticated() { return signedIn; }
        public string GetUserId() { return "g-local-player"; }
        public string GetUserDisplayName() { return "Local Player"; }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            RevealedAchievements.Add(achievementId);
            UnlockedAchievements.Add(achievementId);
            Debug.Log("PlayGames: achievement unlocked " + achievementId);
            if (callback != null) callback(signedIn);
        }

        public void RevealAchievement(string achievementId, Action<bool> callback)
        {
            RevealedAchievements.Add(achievementId);
            if (callback != null) callback(signedIn);
        }

        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            List<long> list;
            if (!Scores.TryGetValue(leaderboardId, out list)) Scores[leaderboardId] = list = new List<long>();
            list.Add(score);
            Debug.Log("PlayGames: score " + score + " on " + leaderboardId);
            if (callback != null) callback(signedIn);
        }

        /// <summary>
        /// Only logs, where the real client opens Google's native screen.
        /// </summary>
        public void ShowAchievementsUI() { Debug.Log("PlayGames: achievements UI (not drawn)"); }
        public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("PlayGames: leaderboard UI " + leaderboardId + " (not drawn)"); }
    }
}
