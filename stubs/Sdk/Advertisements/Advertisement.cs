// Plain stand-in for Unity Ads (UnityEngine.Advertisements): no network, no video. After Initialize every
// placement is ready; Show "plays" the ad at once and answers ShowResult.Finished through
// ShowOptions.resultCallback. Before Initialize nothing is ready and Show answers Failed. Shows are
// recorded in Shown; every call is logged.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>The placement of every ad shown ("" for the default one), in order.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static bool isInitialized { get; private set; }
        public static bool testMode { get; private set; }
        public static string gameId { get; private set; }

        internal static void ResetState()
        {
            isInitialized = false;
            testMode = false;
            gameId = null;
            Shown.Clear();
        }

        public static void Initialize(string gameId)
        {
            Initialize(gameId, false);
        }

        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
            isInitialized = true;
            Debug.Log("UnityAds: initialized " + gameId + (testMode ? " (test mode)" : string.Empty));
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(ShowOptions showOptions)
        {
            Show(null, showOptions);
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            if (result == ShowResult.Finished) Shown.Add(placementId ?? string.Empty);
            Debug.Log("UnityAds: show " + (placementId ?? "(default placement)") + " -> " + result);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }
    }
}
