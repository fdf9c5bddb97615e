// Stand-in for Unity's message dispatch: methods found by name through reflection, private ones
// and those of base classes included. Exceptions are logged, as Unity does, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount) { found = m; break; }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        // Lifecycle message without arguments; an IEnumerator result (e.g. Start) runs as a coroutine.
        internal static void CallLifecycle(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name, 0);
            if (m != null) Invoke(mb, m, new object[0]);
        }

        // Calls one receiver; true if it had the method.
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo m = hasArg ? Find(mb.GetType(), name, 1) ?? Find(mb.GetType(), name, 0)
                                  : Find(mb.GetType(), name, 0) ?? Find(mb.GetType(), name, 1);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1) args[0] = Convert(arg, ps[0].ParameterType);
            Invoke(mb, m, args);
            return true;
        }

        internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            bool any = false;
            if (!go.destroyed && go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) any |= Call(mb, name, arg, hasArg);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
        }

        static object Convert(object arg, Type to)
        {
            if (arg == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(arg)) return arg;
            try { return System.Convert.ChangeType(arg, to, System.Globalization.CultureInfo.InvariantCulture); }
            catch (Exception) { return arg; }
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
            if (result is IEnumerator routine) return mb.StartCoroutine(routine);
            return result;
        }

        internal static void Report(Exception e)
        {
            // Besides logging the exception as Unity does, this also adds it to Engine.exceptions.
            Engine.exceptions.Add(e);
            Debug.LogException(e);
        }
    }
}
