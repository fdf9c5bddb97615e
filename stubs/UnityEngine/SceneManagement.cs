// Stand-in for Unity's SceneManager: scenes are registered by the host (EngineHost.AddScene) as
// build actions; LoadScene takes effect at the end of the frame.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        readonly string sceneName;
        readonly int index;

        internal Scene(string name, int buildIndex) { sceneName = name; index = buildIndex + 1; }

        public string name { get { return sceneName; } }
        public int buildIndex { get { return index - 1; } }

        public bool Equals(Scene other) { return index == other.index && sceneName == other.sceneName; }
        public override bool Equals(object obj) { return obj is Scene s && Equals(s); }
        public override int GetHashCode() { return index; }
        public static bool operator ==(Scene a, Scene b) { return a.Equals(b); }
        public static bool operator !=(Scene a, Scene b) { return !a.Equals(b); }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return Engine.activeScene; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            int index = Engine.scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // The mode is ignored, so Additive replaces the current scene just as Single does,
            // unlike Unity, where Additive keeps the scenes already loaded.
            Engine.RequestLoad(index);
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene build index " + sceneBuildIndex + ".");
                return;
            }
            Engine.RequestLoad(sceneBuildIndex);
        }

        internal static void RaiseActiveSceneChanged(Scene old, Scene now)
        {
            var handlers = activeSceneChanged;
            if (handlers == null) return;
            try { handlers(old, now); }
            catch (Exception e) { Messages.Report(e); }
        }

        internal static void ClearHandlers() { activeSceneChanged = null; }
    }
}
