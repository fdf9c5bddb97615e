// Plain stand-in for UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces it hands out
// (only the members the game uses). Social.Active is set by PlayGamesPlatform.Activate(); before that no
// platform is active and sign-in answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new NoSocialPlatform()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        internal static void ResetState() { active = null; }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        /// <summary>What Social answers while no platform is active: no user, no sign-in, no UI.</summary>
        sealed class NoSocialPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public string id { get { return "0"; } }
            public string userName { get { return string.Empty; } }
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: no social platform is active");
                if (callback != null) callback(false);
            }

            public void ShowAchievementsUI() { Debug.Log("Social: no social platform is active"); }
            public void ShowLeaderboardUI() { Debug.Log("Social: no social platform is active"); }
        }
    }
}
