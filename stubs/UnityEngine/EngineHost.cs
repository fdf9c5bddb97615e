// The host's handle on the engine stand-in: scenes, the frame loop, input, and what the game reported
// (opened URLs, quit). Not a Unity type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<string> openedUrls = new List<string>();

        public static float RealTimeoutSeconds = 5f;

        public static IReadOnlyList<string> OpenedUrls { get { return openedUrls; } }
        public static bool QuitRequested { get; private set; }

        // Exceptions thrown by game code (lifecycle, coroutines, messages...) that were logged and swallowed, as Unity does.
        public static IReadOnlyList<Exception> Exceptions { get { return Engine.exceptions; } }

        public static void Reset()
        {
            Engine.Reset();
            openedUrls.Clear();
            QuitRequested = false;
            PlayerPrefs.Reload();
        }

        public static void AddScene(string name, Action build)
        {
            int index = Engine.scenes.FindIndex(s => s.Key == name);
            var entry = new KeyValuePair<string, Action>(name, build);
            if (index >= 0) Engine.scenes[index] = entry;
            else Engine.scenes.Add(entry);
        }

        public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

        public static void Frame(float dt = 1f / 30f) { Engine.Frame(dt); }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Engine.Frame(dt);
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds, float dt = 1f / 30f)
        {
            if (condition()) return true;
            int frames = (int)Math.Ceiling(maxSeconds / dt - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(dt);
                if (condition()) return true;
            }
            return false;
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        // OnApplicationPause(paused) to every behaviour of an active object.
        public static void Pause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

        public static IEnumerable<GameObject> AllObjects { get { return Engine.LiveObjects(); } }

        internal static void ReportUrl(string url)
        {
            openedUrls.Add(url);
        }

        internal static void ReportQuit()
        {
            QuitRequested = true;
        }
    }
}
