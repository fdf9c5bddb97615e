// Plain stand-in for the IGAWorks Unity plug-in for Android (namespace IgaworksUnityAOS): analytics and
// LiveOps calls that answer nothing here. Every call is recorded in IgaworksUnityPluginAOS.Calls and logged.
using System.Collections.Generic;
using UnityEngine;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        /// <summary>Every call into the plug-in, as "Class.method(arg)", in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        internal static void ResetState() { Calls.Clear(); }

        public static void InitPlugin()
        {
            Record("IgaworksUnityPluginAOS.InitPlugin()");
        }

        static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("IGAWorks: " + call);
        }

        public static class Common
        {
            public static void setUserId(string userId) { Record("Common.setUserId(" + userId + ")"); }
            public static void startSession() { Record("Common.startSession()"); }
            public static void endSession() { Record("Common.endSession()"); }
        }

        public static class LiveOps
        {
            public static void initialize() { Record("LiveOps.initialize()"); }
            public static void requestPopupResource() { Record("LiveOps.requestPopupResource()"); }
            public static void resume() { Record("LiveOps.resume()"); }
            public static void showPopUp(string popupSpaceKey) { Record("LiveOps.showPopUp(" + popupSpaceKey + ")"); }
        }
    }
}
