// Stand-in for Unity's Instantiate: copies an object hierarchy with its components. Game scripts get
// their serialized fields copied (public or [SerializeField], as Unity serializes them); engine
// components copy their own state. References that point inside the copied hierarchy are remapped
// to the copies; arrays, lists and [Serializable] classes are copied deeply.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            GameObject root;
            Engine.suspended++;
            try
            {
                root = CloneTree(sourceGo, map);
                foreach (var pair in map)
                    if (pair.Key is Component c) CopyComponent(c, (Component)pair.Value, map);
                root.name = sourceGo.name + "(Clone)";
                root.activeSelfFlag = sourceGo.activeSelfFlag;
                var tf = root.transform;
                if (parent != null) tf.SetParent(parent, false);
                if (position.HasValue)
                {
                    tf.position = position.Value;
                    tf.rotation = rotation ?? Quaternion.identity;
                }
                else if (worldSpace || parent == null)
                {
                    tf.position = sourceGo.transform.position;
                    tf.rotation = sourceGo.transform.rotation;
                }
            }
            finally { Engine.suspended--; }
            Engine.ActivateClone(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.activeSelfFlag = src.activeSelfFlag;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                Engine.ComponentAdded(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var childGo = CloneTree(child.gameObject, map);
                childGo.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).EnabledFlag = sb.EnabledFlag;
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Transform) && t != typeof(RectTransform); t = t.BaseType)
                CopyFields(t, src, dst, map, 0);
            dst.EngineCopyFrom(src);
        }

        // Fields declared by one type: engine types copy all of theirs, game types what Unity serializes.
        static void CopyFields(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            bool engineType = t.Assembly == engine;
            foreach (var f in t.GetFields(Fields))
            {
                if (!engineType && !Serialized(f)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return SerializableType(f.FieldType, true);
        }

        // The field types Unity serializes: primitives, enums, strings, engine structs, Objects,
        // [Serializable] classes and structs, and arrays / List<T> of those.
        static bool SerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return SerializableType(t.GetElementType(), false);
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return SerializableType(t.GetGenericArguments()[0], false);
            if (t.IsValueType && t.Assembly == engine) return true;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy. Unity's Instantiate instead gives a null field
            // of a [Serializable] class type a new default instance.
            if (v == null) return null;
            if (v is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || v is Delegate || depth > 8) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            bool deep = type.Assembly == engine ? !type.IsValueType : SerializableType(type, false) && !type.IsValueType;
            // A [Serializable] struct is returned as a whole value rather than copied field by
            // field. Object references inside it keep pointing at the originals, and lists inside
            // it are shared. Unity's Instantiate remaps such references to the copies and copies
            // such lists.
            if (!deep) return v;
            // A class held by value (a [Serializable] class, a UnityEvent, an engine helper): a new
            // instance with its fields copied.
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var clone = ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                CopyFields(t, v, clone, map, depth + 1);
            return clone;
        }

        // Objects that are not part of a hierarchy (ScriptableObject, Sprite...): a field-by-field copy.
        static Object CloneAsset(Object original)
        {
            var type = original.GetType();
            var copy = (Object)Activator.CreateInstance(type, true);
            var map = new Dictionary<Object, Object> { { original, copy } };
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                CopyFields(t, original, copy, map, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
