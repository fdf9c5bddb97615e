// Plain stand-in for the Facebook Unity SDK's FB class and the types src/Facebook names (AccessToken,
// IFacebookCallbackHandler). No network: Init succeeds and calls back at once; ActivateApp and
// LogPurchase are recorded (AppActivations, LoggedPurchases) and logged.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public class LoggedPurchase
        {
            public float Amount;
            public string Currency;
            public Dictionary<string, object> Parameters;

            public override string ToString()
            {
                string p = Parameters == null ? "null"
                    : "{" + string.Join(", ", Parameters.Select(kv => kv.Key + "=" + kv.Value)) + "}";
                return Amount.ToString(CultureInfo.InvariantCulture) + " " + Currency + " " + p;
            }
        }

        /// <summary>Every LogPurchase call, in order.</summary>
        public static readonly List<LoggedPurchase> LoggedPurchases = new List<LoggedPurchase>();

        /// <summary>How many times ActivateApp was called after Init.</summary>
        public static int AppActivations { get; private set; }

        public static bool IsInitialized { get; private set; }

        internal static void ResetState()
        {
            IsInitialized = false;
            AppActivations = 0;
            LoggedPurchases.Clear();
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("FB: Init");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            if (!IsInitialized)
            {
                Debug.Log("FB: ActivateApp before Init, ignored");
                return;
            }
            AppActivations++;
            Debug.Log("FB: ActivateApp");
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            var purchase = new LoggedPurchase
            {
                Amount = logPurchase,
                Currency = currency,
                Parameters = parameters == null ? null : new Dictionary<string, object>(parameters)
            };
            LoggedPurchases.Add(purchase);
            Debug.Log("FB: LogPurchase " + purchase);
        }
    }

    /// <summary>A Facebook access token (named by src's ILoginResult and IAccessTokenRefreshResult; nobody logs in here).</summary>
    public class AccessToken
    {
    }

    /// <summary>The SDK's callback handler (src's IMobileFacebookCallbackHandler extends it).</summary>
    internal interface IFacebookCallbackHandler
    {
    }
}
