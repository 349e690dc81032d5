// Stand-in for Google Play Games' BasicApi: the client interface that PlayGamesPlatform talks to, and
// the editor's DummyClient, which signs nobody in and fails every call.
using System;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback, bool silent);
        bool IsAuthenticated();
        string GetUserId();
        string GetUserDisplayName();
        void UnlockAchievement(string achievementId, Action<bool> callback);
        void RevealAchievement(string achievementId, Action<bool> callback);
        void SubmitScore(string leaderboardId, long score, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI(string leaderboardId);
    }

    public class DummyClient : IPlayGamesClient
    {
        static void Fail(Action<bool> callback)
        {
            Debug.Log("DummyClient: Play Games is not available here");
            if (callback != null) callback(false);
        }

        public void Authenticate(Action<bool> callback, bool silent) { Fail(callback); }
        public bool IsAuthenticated() { return false; }
        public string GetUserId() { return "DummyID"; }
        public string GetUserDisplayName() { return "Player"; }
        public void UnlockAchievement(string achievementId, Action<bool> callback) { Fail(callback); }
        public void RevealAchievement(string achievementId, Action<bool> callback) { Fail(callback); }
        public void SubmitScore(string leaderboardId, long score, Action<bool> callback) { Fail(callback); }
        public void ShowAchievementsUI() { Fail(null); }
        public void ShowLeaderboardUI(string leaderboardId) { Fail(null); }
    }
}
