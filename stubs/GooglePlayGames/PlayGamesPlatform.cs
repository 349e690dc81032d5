// Stand-in for Google Play Games' PlayGamesPlatform: the Social platform that hands every call to
// the client made by the game's PlayGamesClientFactory.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly IPlayGamesClient client;
        readonly PlayGamesLocalUser user;

        PlayGamesPlatform(IPlayGamesClient client)
        {
            this.client = client;
            user = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        internal IPlayGamesClient Client { get { return client; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!client.IsAuthenticated())
            {
                Debug.LogWarning("ReportProgress can only be called after authentication.");
                if (callback != null) callback(false);
                return;
            }
            // Any progress above about zero unlocks here; the real platform unlocks a standard
            // achievement only at 100 and turns progress on an incremental one into steps.
            if (progress < 0.000001) client.RevealAchievement(achievementID, callback);
            else client.UnlockAchievement(achievementID, callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!client.IsAuthenticated())
            {
                Debug.LogWarning("ReportScore can only be called after authentication.");
                if (callback != null) callback(false);
                return;
            }
            client.SubmitScore(board, score, callback);
        }

        public void ShowAchievementsUI()
        {
            if (client.IsAuthenticated()) client.ShowAchievementsUI();
        }

        public void ShowLeaderboardUI(string lbId)
        {
            if (client.IsAuthenticated()) client.ShowLeaderboardUI(lbId);
        }
    }

    internal class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

        public void Authenticate(Action<bool> callback) { platform.Client.Authenticate(callback, false); }
        public bool authenticated { get { return platform.Client.IsAuthenticated(); } }
        public string userName { get { return authenticated ? platform.Client.GetUserDisplayName() : ""; } }
        public string id { get { return authenticated ? platform.Client.GetUserId() : ""; } }
    }
}
