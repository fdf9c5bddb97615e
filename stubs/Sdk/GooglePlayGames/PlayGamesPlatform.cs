// Plain stand-in for Google Play Games' PlayGamesPlatform (the Social platform it activates): sign-in
// succeeds at once with a player id derived from SystemInfo.deviceUniqueIdentifier ("g" + 20 digits of
// its SHA-256, the shape of a Play Games player id); the achievements and leaderboard UIs are recorded
// in Calls and logged ("Social: achievements UI", "Social: leaderboard UI").
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        /// <summary>Every sign-in and UI call, in order (for tests).</summary>
        public static readonly List<string> Calls = new List<string>();

        readonly PlayGamesLocalUser user;

        public PlayGamesClientConfiguration Configuration { get; private set; }

        PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            Configuration = config;
            user = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration);
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        /// <summary>Makes Play Games the platform behind UnityEngine.Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public bool IsAuthenticated()
        {
            return user.authenticated;
        }

        public void ShowAchievementsUI()
        {
            ShowUi("achievements");
        }

        public void ShowLeaderboardUI()
        {
            ShowUi("leaderboard");
        }

        void ShowUi(string which)
        {
            if (!IsAuthenticated())
            {
                Debug.Log("Social: " + which + " UI not shown, not signed in");
                return;
            }
            Record("Social: " + which + " UI");
        }

        internal static void ResetState()
        {
            instance = null;
            Calls.Clear();
        }

        internal static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log(call);
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform platform;
        string playerId;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        public bool authenticated { get { return playerId != null; } }

        /// <summary>"0" until signed in, as Social's users read before sign-in.</summary>
        public string id { get { return playerId ?? "0"; } }

        public string userName { get { return playerId == null ? string.Empty : "Player" + playerId.Substring(playerId.Length - 4); } }

        public void Authenticate(Action<bool> callback)
        {
            if (playerId == null)
            {
                playerId = PlayerIdOf(SystemInfo.deviceUniqueIdentifier);
                PlayGamesPlatform.Record("Social: signed in " + playerId);
            }
            if (callback != null) callback(true);
        }

        /// <summary>"g" + 20 decimal digits taken from the SHA-256 of the device id.</summary>
        public static string PlayerIdOf(string deviceId)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(deviceId ?? string.Empty));
            var sb = new StringBuilder("g");
            for (int i = 0; sb.Length < 21; i++) sb.Append((char)('0' + hash[i] % 10));
            return sb.ToString();
        }
    }
}
