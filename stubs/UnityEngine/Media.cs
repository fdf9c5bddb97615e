// Stand-in for Unity's art and sound types: blank placeholders (Sprite, Texture2D, Font, Material, SpriteRenderer) and an AudioSource that only tracks its state.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public Texture2D() : this(4, 4) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }

        /// <summary>Takes the size from a PNG or JPEG header; the pixels are not kept. False when the data is no image.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null) return false;
            // PNG: signature, then the IHDR chunk with big-endian width and height at bytes 16..23.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16, 4); height = BigEndian(data, 20, 4);
                return true;
            }
            // JPEG: look for a start-of-frame marker.
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte m = data[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        height = BigEndian(data, i + 5, 2); width = BigEndian(data, i + 7, 2);
                        return true;
                    }
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            width = height = 8; // Unity shows a small question-mark texture for data it cannot read
            return false;
        }

        static int BigEndian(byte[] d, int at, int n) { int v = 0; for (int k = 0; k < n; k++) v = (v << 8) | d[at + k]; return v; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Unity gives the pivot in pixels from the rect's corner.
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y) };
        }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material() { }
        public Material(Material source) { if (source != null) { name = source.name; color = source.color; } }
    }

    public class AudioClip : Object
    {
        /// <summary>Length in seconds; placeholders have none.</summary>
        public float length { get; set; }
    }

    /// <summary>Plays nothing: Play/Stop/Pause only change isPlaying. A clip with a length stops by itself after it (unless loop).</summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>Stand-in extra: how many times Play was called (tests read it).</summary>
        public int PlayCount { get; private set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || !isActiveAndEnabled) return false;
                if (!loop && clip != null && clip.length > 0 && Time.time - startedAt >= clip.length) playing = false;
                return playing;
            }
        }

        public void Play() { playing = true; startedAt = Time.time; PlayCount++; }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip clip) { PlayCount++; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { PlayCount++; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }
}
