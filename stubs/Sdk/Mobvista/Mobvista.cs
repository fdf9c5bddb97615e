// Plain stand-in for the Mobvista ad SDK's Unity plug-in (namespace AssemblyCSharpMVpass). Every call is
// recorded in MVUnity.Calls and logged. Where the native SDK would answer, this one answers the same way:
// GameObject.Find(bridge).SendMessage(method, payload) to the bridge objects the game names
// ("nativeBridge", "offerwallBridge", "rewardwallBridge"), on the next frame, as UnitySendMessage delivers a
// native answer on the main thread after the call returned (the bridge is looked up then). Each answer is
// recorded in MVUnity.Answers when given. What it answers:
//  - native ads: LoadNativeAdsInUnity -> callback_android_data {"objects":[campaigns]}, one campaign per
//    ad the init's templates ask for (adsNum summed), with images on this machine's game server:
//    GAME_SERVER_URL + "/ads/icon.png" and GAME_SERVER_URL + "/ads/cover.png"; before Init, or with
//    GAME_SERVER_URL unset (no network), onAdLoadError. Register/UnRegister views and Preload: recorded.
//  - offer wall: Load -> onOfferWallLoadSuccess(unit id) (onOfferWallLoadFail before Init); Show of a
//    loaded wall -> onOfferWallOpen then onOfferWallClose (nobody can use it here), else
//    onOfferWallShowFail; QueryOfferWallRewards -> callback_android_reward_data {"objects":[]} (no offer
//    was completed, so no reward).
//  - reward video: LoadVideo of a unit set up by sharedInstanceForAndroid -> onVideoLoadSuccess(unit id),
//    else onVideoLoadFail; ShowVideo of a loaded unit -> onAdShow(unit id) then onAdClose with
//    {"converted":true,"rewardName":REWARD_ID,"rewardAmount":"1"} (the video ran to its end; the reward
//    is named by the reward id asked for), else onShowFail.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharpMVpass
{
    public enum MVAdCategory
    {
        IAB_AD_CATEGORY_ALL,
        IAB_AD_CATEGORY_GAME,
        IAB_AD_CATEGORY_APP
    }

    public enum MVAdTemplateType
    {
        MV_TEMPLATE_170_170_ADCHOICE_IN_TOP_RIGHT_CORNER
    }

    public class MVTemplate
    {
        public MVAdTemplateType templateType;
        public int adsNum;
    }

    [Serializable]
    public class MVCampaign
    {
        public int index;
        public string appName;
        public string appDesc;
        public string iconUrl;
        public string imageUrl;
        public string adCall;
    }

    [Serializable]
    public class MVCampaignArrayWrapper
    {
        public MVCampaign[] objects;
    }

    [Serializable]
    public class MVCampaignTrack
    {
        public MVCampaign campaign;
        public string url;
    }

    [Serializable]
    public class MVRewardClass
    {
        public string rewardName;
        public string rewardAmount;
    }

    [Serializable]
    public class MVRewardAdInfo
    {
        public bool converted;
        public string rewardName;
        public string rewardAmount;
    }

    public class MVAlertTips
    {
        public string leftButtonTitle;
        public string rightButtonTitle;
        public string alertContent;
    }

    public static class MVUnity
    {
        /// <summary>Every call into the SDK, as "Class.Method(arg, ...)", in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Every answer sent to a bridge, as "bridge.method payload", in order.</summary>
        public static readonly List<string> Answers = new List<string>();

        internal static void ResetState()
        {
            Calls.Clear();
            Answers.Clear();
            pending.Clear();
            MVRewardAdsUnity.ResetState();
        }

        public static void InitMVSDKInUnity(string appId, string apiKey, string applicationId)
        {
            Record("MVUnity.InitMVSDKInUnity", appId, apiKey, applicationId);
        }

        public static void PreloadNativeAdsInUnity(string unitId, string placementId, bool autoCacheImage, MVAdCategory category, MVTemplate[] templates)
        {
            Record("MVUnity.PreloadNativeAdsInUnity", unitId, placementId, autoCacheImage, category, Describe(templates));
        }

        internal static string Describe(MVTemplate[] templates)
        {
            return templates == null ? "null" : "[" + string.Join(" ", templates.Select(t => t.templateType + "x" + t.adsNum)) + "]";
        }

        internal static void Record(string method, params object[] args)
        {
            string call = method + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
            Calls.Add(call);
            Debug.Log("Mobvista: " + call);
        }

        static readonly List<string[]> pending = new List<string[]>();
        static GameObject courier;

        /// <summary>What the native side does: UnitySendMessage(bridge, method, payload), delivered next frame.</summary>
        internal static void Answer(string bridge, string method, string payload)
        {
            Answers.Add(bridge + "." + method + " " + payload);
            pending.Add(new[] { bridge, method, payload });
            if (courier) return;
            courier = new GameObject("MobvistaNative");
            UnityEngine.Object.DontDestroyOnLoad(courier);
            courier.AddComponent<MVNativeCourier>();
        }

        internal static void DeliverPending()
        {
            string[][] now = pending.ToArray();
            pending.Clear();
            foreach (string[] m in now) Deliver(m[0], m[1], m[2]);
        }

        static void Deliver(string bridge, string method, string payload)
        {
            GameObject target = GameObject.Find(bridge);
            if (!target)
            {
                Debug.Log("Mobvista: no object " + bridge + " to answer " + method);
                return;
            }
            Debug.Log("Mobvista: -> " + bridge + "." + method + " " + payload);
            target.SendMessage(method, payload);
        }

        /// <summary>GAME_SERVER_URL without a trailing '/', or null when unset.</summary>
        internal static string ServerUrl()
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            return string.IsNullOrEmpty(url) ? null : url.TrimEnd('/');
        }
    }

    /// <summary>The plug-in's main-thread side: hands the queued native answers on, once a frame.</summary>
    public class MVNativeCourier : MonoBehaviour
    {
        void Update() { MVUnity.DeliverPending(); }
    }

    public class MVNativeAdsUnity
    {
        const string Bridge = "nativeBridge";

        string unitId;
        string placementId;
        MVTemplate[] templates;
        bool initialized;

        public void InitNativeAdsInUnity(string unitId, string placementId, int lossNotifyUrlSupplementNum, bool autoCacheImage, MVAdCategory category, MVTemplate[] supportedTemplates)
        {
            MVUnity.Record("MVNativeAdsUnity.InitNativeAdsInUnity", unitId, placementId, lossNotifyUrlSupplementNum, autoCacheImage, category, MVUnity.Describe(supportedTemplates));
            this.unitId = unitId;
            this.placementId = placementId;
            templates = supportedTemplates ?? new MVTemplate[0];
            initialized = true;
        }

        public void LoadNativeAdsInUnity()
        {
            MVUnity.Record("MVNativeAdsUnity.LoadNativeAdsInUnity");
            if (!initialized)
            {
                MVUnity.Answer(Bridge, "onAdLoadError", "native ads not initialized");
                return;
            }
            string server = MVUnity.ServerUrl();
            if (server == null)
            {
                MVUnity.Answer(Bridge, "onAdLoadError", "no network: GAME_SERVER_URL is not set");
                return;
            }
            int count = templates.Sum(t => Math.Max(0, t.adsNum));
            var campaigns = new List<object>();
            for (int i = 0; i < count; i++)
            {
                campaigns.Add(new Dictionary<string, object>
                {
                    { "index", i },
                    { "appName", "Ad " + (i + 1) },
                    { "appDesc", "Native ad " + (i + 1) + " of unit " + unitId + ", placement " + placementId },
                    { "iconUrl", server + "/ads/icon.png" },
                    { "imageUrl", server + "/ads/cover.png" },
                    { "adCall", "Install" }
                });
            }
            MVUnity.Answer(Bridge, "callback_android_data", MiniJSON.Json.Serialize(new Dictionary<string, object> { { "objects", campaigns } }));
        }

        public void RegisterViewForAndroid(int x, int y, int width, int height, int index)
        {
            MVUnity.Record("MVNativeAdsUnity.RegisterViewForAndroid", x, y, width, height, index);
        }

        public void UnRegisterViewForAndroid(int index)
        {
            MVUnity.Record("MVNativeAdsUnity.UnRegisterViewForAndroid", index);
        }
    }

    /// <summary>The clear click-catching button the SDK draws over a native ad on iOS.</summary>
    public class MVButton
    {
        public Action<string> Touched;

        public void DrawMVButton(Transform parent, Vector3 point, Vector2 size, Color color)
        {
            MVUnity.Record("MVButton.DrawMVButton", parent == null ? "null" : parent.name, point, size, color);
        }
    }

    public class MVOfferWallUnity
    {
        const string Bridge = "offerwallBridge";

        string unitId;
        bool initialized;
        bool loaded;

        public void InitOfferWallInUnity(string unitId, string userName, MVAdCategory category, MVAlertTips alertTips)
        {
            MVUnity.Record("MVOfferWallUnity.InitOfferWallInUnity", unitId, userName, category,
                alertTips == null ? "null" : alertTips.leftButtonTitle + "/" + alertTips.rightButtonTitle + "/" + alertTips.alertContent);
            this.unitId = unitId;
            initialized = true;
        }

        public void LoadOfferWallInUnity()
        {
            MVUnity.Record("MVOfferWallUnity.LoadOfferWallInUnity");
            if (!initialized)
            {
                MVUnity.Answer(Bridge, "onOfferWallLoadFail", "offer wall not initialized");
                return;
            }
            loaded = true;
            MVUnity.Answer(Bridge, "onOfferWallLoadSuccess", unitId);
        }

        public void ShowOfferWallInUnity()
        {
            MVUnity.Record("MVOfferWallUnity.ShowOfferWallInUnity");
            if (!loaded)
            {
                MVUnity.Answer(Bridge, "onOfferWallShowFail", "offer wall not loaded");
                return;
            }
            loaded = false;
            MVUnity.Answer(Bridge, "onOfferWallOpen", unitId);
            MVUnity.Answer(Bridge, "onOfferWallClose", unitId);
        }

        public void QueryOfferWallRewardsInUnity()
        {
            MVUnity.Record("MVOfferWallUnity.QueryOfferWallRewardsInUnity");
            MVUnity.Answer(Bridge, "callback_android_reward_data", "{\"objects\":[]}");
        }
    }

    public static class MVRewardAdsUnity
    {
        const string Bridge = "rewardwallBridge";

        static readonly HashSet<string> units = new HashSet<string>();
        static readonly HashSet<string> loaded = new HashSet<string>();

        internal static void ResetState()
        {
            units.Clear();
            loaded.Clear();
        }

        public static void sharedInstanceForAndroid(string unitId)
        {
            MVUnity.Record("MVRewardAdsUnity.sharedInstanceForAndroid", unitId);
            if (unitId != null) units.Add(unitId);
        }

        public static void LoadVideoInUnity(string unitId)
        {
            MVUnity.Record("MVRewardAdsUnity.LoadVideoInUnity", unitId);
            if (unitId == null || !units.Contains(unitId))
            {
                MVUnity.Answer(Bridge, "onVideoLoadFail", "unit " + unitId + " is not set up");
                return;
            }
            loaded.Add(unitId);
            MVUnity.Answer(Bridge, "onVideoLoadSuccess", unitId);
        }

        public static void ShowVideoInUnity(string unitId, string rewardId, string userId)
        {
            MVUnity.Record("MVRewardAdsUnity.ShowVideoInUnity", unitId, rewardId, userId);
            if (unitId == null || !loaded.Remove(unitId))
            {
                MVUnity.Answer(Bridge, "onShowFail", "video of unit " + unitId + " is not loaded");
                return;
            }
            MVUnity.Answer(Bridge, "onAdShow", unitId);
            MVUnity.Answer(Bridge, "onAdClose", MiniJSON.Json.Serialize(new Dictionary<string, object>
            {
                { "converted", true },
                { "rewardName", rewardId },
                { "rewardAmount", "1" }
            }));
        }
    }
}
