// Stand-in for Unity's Resources and TextAsset: Load<TextAsset>(path) reads Resources/<path>.* beside the assembly; art and sound load as blank placeholders.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The folder the paths are relative to (the Resources folder copied beside the assembly).</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = Find(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                if (type == typeof(TextAsset)) return null;
            }
            // Art, sound and fonts are blank placeholders.
            if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(AudioClip)
                || type == typeof(Font) || type == typeof(Material))
            {
                var o = (Object)Activator.CreateInstance(type);
                o.name = Path.GetFileName(path);
                return o;
            }
            return null;
        }

        // Resources/<path>.txt first, else any file named <path>.<ext> (Unity ignores the extension).
        static string Find(string path)
        {
            string full = Path.Combine(Root, path.Replace('\\', '/'));
            if (File.Exists(full + ".txt")) return full + ".txt";
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, stem + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public byte[] bytes => (byte[])data.Clone();
        // UTF-8, without a byte order mark at the start, as Unity gives it.
        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
        public override string ToString() => text;
    }
}
