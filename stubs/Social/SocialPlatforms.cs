// Stand-in for Unity's UnityEngine.SocialPlatforms: the platform and local-user interfaces, and the
// default local platform, which signs in one local player and shows nothing.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    // Unity's built-in platform when no other is active.
    internal class Local : ISocialPlatform, ILocalUser
    {
        bool signedIn;

        public ILocalUser localUser { get { return this; } }
        public string userName { get { return "Local Player"; } }
        public string id { get { return "local-player"; } }
        public bool authenticated { get { return signedIn; } }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log("Social: local player signed in");
            if (callback != null) callback(true);
        }
    }
}
