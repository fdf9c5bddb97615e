// Stand-in for Unity's GameObject: a named, activatable holder of components in a Transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly int order = Engine.NextOrder();
        internal bool activeSelfFlag = true;
        internal bool assetRoot;        // a prefab made by EngineHost.CreatePrefab
        internal bool dontDestroyOnLoad;
        Transform tf;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object carries a RectTransform, so UI code finds one wherever the host puts it.
            tf = new RectTransform();
            Attach(tf);
            Engine.Register(this);
            if (components != null)
                foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset) : this(name) { assetRoot = asset; }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept; Unity accepts only layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return tagName; }
            // Any non-empty string is stored; Unity throws for a tag that is not defined in the
            // project's tag list.
            set { tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }
        /// <summary>
        /// This is a plain string comparison; Unity's CompareTag also logs an error for a tag that
        /// is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return tagName == tag; }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (var t = tf; t != null; t = t.parentTf)
                {
                    var go = t.gameObject;
                    if (!go.activeSelfFlag || go.assetRoot) return false;
                }
                return true;
            }
        }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        internal bool IsAsset
        {
            get
            {
                for (var t = tf; t != null; t = t.parentTf) if (t.gameObject.assetRoot) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            Engine.ActivityChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return tf;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(string type)
        {
            foreach (var c in components) if (c.GetType().Name == type) return c;
            return null;
        }

        public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            var list = new List<Component>();
            CollectInChildren(this, false, true, c => type.IsInstanceOfType(c), list);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(this, includeInactive, true, c => c is T, list);
            return list.ConvertAll(c => (T)(object)c).ToArray();
        }

        // Depth first, this object first. The object asked is searched even when inactive;
        // its children only when active (or includeInactive).
        static void CollectInChildren(GameObject go, bool includeInactive, bool self, Predicate<Component> match, List<Component> into)
        {
            if (!self && !includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (match(c)) into.Add(c);
            foreach (var child in go.tf.children.ToArray()) CollectInChildren(child.gameObject, includeInactive, false, match, into);
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too; Unity's GetComponentInParent without
            // includeInactive returns only components on active objects.
            for (var t = tf; t != null; t = t.parentTf)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in GetComponentsInChildren<MonoBehaviour>())
                any |= Messages.Call(c, methodName, parameter, parameter != null);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) { return Engine.Find(name); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
