// Stand-in for Unity's Camera and Canvas: the state scripts set and read, Camera.main, and orthographic viewport-to-world conversion.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; } = -1f;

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

        // The camera looks along +z with no rotation; z of a viewport point is the distance in front of it.
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * w, c.y + (p.y - 0.5f) * 2f * h, c.z + p.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasRenderer : Component { }
}
