// Stand-in for Unity's Camera and Canvas: the state scripts set and read, Camera.main, and orthographic viewport/world conversion.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public float depth { get; set; } = -1f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        /// <summary>The first active, enabled camera tagged "MainCamera" (or named "Main Camera"); null when none.</summary>
        public static Camera main
        {
            get
            {
                foreach (var o in FindObjectsOfType(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (c && c.isActiveAndEnabled && (c.CompareTag("MainCamera") || c.gameObject.name == "Main Camera")) return c;
                }
                return null;
            }
        }

        public float aspect => rect.height * Screen.height > 0 ? rect.width * Screen.width / (rect.height * Screen.height) : 1f;
        public int pixelWidth => (int)(rect.width * Screen.width);
        public int pixelHeight => (int)(rect.height * Screen.height);

        // The camera looks along +z with no rotation; z of a viewport point is the distance in front of it.
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * w, c.y + (p.y - 0.5f) * 2f * h, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3((p.x - c.x) / (2f * w) + 0.5f, (p.y - c.y) / (2f * h) + 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            ViewportToWorldPoint(new Vector3((p.x - rect.x * Screen.width) / pixelWidth, (p.y - rect.y * Screen.height) / pixelHeight, p.z));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
        }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
    }

    public class CanvasRenderer : Component
    {
        public float GetAlpha() => alpha;
        public void SetAlpha(float alpha) { this.alpha = alpha; }
        float alpha = 1f;
    }
}
