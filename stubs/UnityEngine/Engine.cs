// Stand-in for Unity's player loop: the object registry, the lifecycle messages, destruction and
// scene loading. EngineHost (the public face) drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        static int orderCounter;
        internal static int NextOrder() { return ++orderCounter; }

        static readonly List<GameObject> objects = new List<GameObject>();       // creation order
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // creation order
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<double, Object>> timedDestroy = new List<KeyValuePair<double, Object>>();
        internal static readonly List<Exception> exceptions = new List<Exception>();

        internal static int suspended;   // > 0 while a scene builds or a clone is assembled: no lifecycle
        internal static int frameCount;

        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static Scene activeScene;
        static int pendingLoad = -1;

        // ---------- registry ----------

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && !go.IsAsset) yield return go;
        }

        internal static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentTf;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && rooted && t.parentTf != null) ok = false;
                if (ok) return go;
            }
            return null;
        }

        internal static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Count > 0 ? all[0] : null;
        }

        internal static List<Object> FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        internal static List<T> ActiveComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is T t) list.Add(t);
            return list;
        }

        // ---------- lifecycle ----------

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (suspended == 0 && c.owner.activeInHierarchy) Activate(c);
        }

        // Awake (once) and OnEnable for a component on an object that is active in the hierarchy.
        static void Activate(Component c)
        {
            if (c.destroyed || !c.owner.activeInHierarchy) return;
            var mb = c as MonoBehaviour;
            if (mb != null && !mb.awoken)
            {
                mb.awoken = true;
                Messages.CallLifecycle(mb, "Awake");
            }
            var b = c as Behaviour;
            if (b != null && b.EnabledFlag && !b.live && !b.destroyed && b.owner.activeInHierarchy) GoLive(b);
        }

        static void GoLive(Behaviour b)
        {
            b.live = true;
            var mb = b as MonoBehaviour;
            if (mb != null)
            {
                Messages.CallLifecycle(mb, "OnEnable");
                if (!mb.started && !mb.startQueued) { mb.startQueued = true; startQueue.Add(mb); }
            }
            else b.EngineEnabled();
        }

        static void GoDead(Behaviour b)
        {
            b.live = false;
            var mb = b as MonoBehaviour;
            if (mb != null) Messages.CallLifecycle(mb, "OnDisable");
            else b.EngineDisabled();
        }

        // While suspended (a scene building, a clone being assembled) only activation waits for the
        // pass that follows; switching off something already live calls OnDisable at once.
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.owner == null || b.destroyed) return;
            if (b.EnabledFlag)
            {
                if (suspended > 0 || b.live || !b.owner.activeInHierarchy) return;
                if (b is MonoBehaviour mb && !mb.awoken) return;
                GoLive(b);
            }
            else if (b.live) GoDead(b);
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (!now) DeactivateTree(go);
            else if (suspended == 0) ActivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Activate(c);
            foreach (var child in go.transform.children.ToArray()) ActivateTree(child.gameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b && b.live) GoDead(b);
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
        }

        // After a scene build or an assembled clone: Awake/OnEnable for everything active, in creation order.
        internal static void ActivatePending()
        {
            foreach (var go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) Activate(c);
        }

        internal static void ActivateClone(GameObject root)
        {
            if (suspended == 0) ActivateTree(root);
        }

        // ---------- destruction ----------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            if (t > 0) timedDestroy.Add(new KeyValuePair<double, Object>(Time.Now + t, obj));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) DeactivateTree(go);
            var tree = new List<GameObject>();
            Collect(go, tree);
            foreach (var g in tree)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.CallLifecycle(mb, "OnDestroy");
            var tf = go.transform;
            if (tf.parentTf != null) { tf.parentTf.children.Remove(tf); tf.parentTf = null; }
            foreach (var g in tree)
            {
                foreach (var c in g.components.ToArray()) DestroyComponent(c, false);
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, into);
        }

        static void DestroyComponent(Component c, bool callbacks)
        {
            if (c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (callbacks)
            {
                if (c is Behaviour b && b.live) GoDead(b);
                if (mb != null && mb.awoken) Messages.CallLifecycle(mb, "OnDestroy");
            }
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
                behaviours.Remove(mb);
                startQueue.Remove(mb);
            }
            c.EngineDestroyed();
            c.destroyed = true;
            if (callbacks) c.owner.components.Remove(c);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parentTf != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }

        // ---------- scenes ----------

        internal static void RequestLoad(int index) { pendingLoad = index; }

        internal static void LoadNow(int index)
        {
            pendingLoad = -1;
            var old = activeScene;
            foreach (var go in LiveObjects())
                if (go.transform.parentTf == null && !go.dontDestroyOnLoad) DestroyObject(go);
            suspended++;
            try { scenes[index].Value(); }
            finally { suspended--; }
            ActivatePending();
            activeScene = new Scene(scenes[index].Key, index);
            SceneManager.RaiseActiveSceneChanged(old, activeScene);
        }

        // ---------- the frame ----------

        internal static void Frame(float dt)
        {
            WWW.AwaitInFlight(EngineHost.RealTimeoutSeconds);
            frameCount++;
            Time.Advance(dt);
            Input.NextFrame();

            RunStarts();
            // The frame sends Start, Update, LateUpdate and OnGUI but never FixedUpdate, whereas
            // Unity also sends FixedUpdate at a fixed timestep ahead of Update.
            foreach (var mb in behaviours.ToArray())
                if (mb.live && mb.started) Messages.CallLifecycle(mb, "Update");
            Coroutines.Resume(false);
            Invokes.Run();
            foreach (var a in ActiveComponents<Animator>()) a.Advance(Time.deltaTime);
            // Physics is stepped once per frame after Update, coroutines and Invoke timers, and is
            // handed the frame's deltaTime, whereas Unity steps physics at a fixed timestep before
            // Update, possibly several times or not at all in one frame.
            Physics2D.Step(Time.deltaTime);
            foreach (var mb in behaviours.ToArray())
                if (mb.live && mb.started) Messages.CallLifecycle(mb, "LateUpdate");
            // OnGUI is sent once per frame to each live behaviour, whereas Unity may call it
            // several times a frame, once per GUI event such as layout and repaint.
            foreach (var mb in behaviours.ToArray())
                if (mb.live) Messages.CallLifecycle(mb, "OnGUI");
            Coroutines.Resume(true);
            EndOfFrame();
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.started || mb.destroyed || !mb.live) continue;
                    mb.started = true;
                    Messages.CallLifecycle(mb, "Start");
                }
            }
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < timedDestroy.Count; i++)
                if (Time.Reached(timedDestroy[i].Key))
                {
                    if (!pendingDestroy.Contains(timedDestroy[i].Value)) pendingDestroy.Add(timedDestroy[i].Value);
                    timedDestroy.RemoveAt(i--);
                }
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            if (pendingLoad >= 0) LoadNow(pendingLoad);
        }

        internal static void SendToAll(string method, object arg)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && mb.owner.activeInHierarchy) Messages.Call(mb, method, arg, true);
        }

        // Forget everything at once, without callbacks.
        internal static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            startQueue.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            exceptions.Clear();
            suspended = 0;
            frameCount = 0;
            pendingLoad = -1;
            activeScene = default(Scene);
            Coroutines.Clear();
            Invokes.Clear();
            Physics2D.Reset();
            Time.Reset();
            Input.Reset();
            WWW.Reset();
            SceneManager.ClearHandlers();
            Application.Reset();
        }
    }
}
