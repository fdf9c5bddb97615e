using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Small helpers the scene builders use: objects, UI parts and prefabs with placeholder art.
static class Kit
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (!active) go.SetActive(false);
        return go;
    }

    // AddComponent, then what Unity's serializer gives a scene component: the game's public
    // lists, arrays and strings that no initializer set are empty, not null.
    public static T Add<T>(GameObject go) where T : Component
    {
        var c = go.AddComponent<T>();
        if (c is MonoBehaviour && c.GetType().Assembly != typeof(Component).Assembly)
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var t = f.FieldType;
                if (f.IsInitOnly || f.GetValue(c) != null) continue;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        return c;
    }

    public static Text Text(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Add<Text>(Obj(name, parent, active));
        t.text = text;
        return t;
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick = null, bool active = true)
    {
        var go = Obj(name, parent, active);
        Add<Image>(go);
        var b = Add<Button>(go);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Image Image(string name, GameObject parent, bool active = true)
    {
        return Add<Image>(Obj(name, parent, active));
    }

    public static GameObject Prefab(string name) { return EngineHost.CreatePrefab(name); }

    // Placeholder art: a blank 4x4 sprite, or n of them.
    public static Sprite Art(string name)
    {
        var s = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    public static Sprite[] Arts(string name, int n)
    {
        var a = new Sprite[n];
        for (int i = 0; i < n; i++) a[i] = Art(name + " (" + i + ")");
        return a;
    }
}
