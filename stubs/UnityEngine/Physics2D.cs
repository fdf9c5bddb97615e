// Stand-in for Unity's 2D physics: rigidbodies move by velocity and gravity; colliders are
// axis-aligned boxes around their transform, and OnTriggerEnter2D / OnTriggerExit2D go to both
// objects' behaviours when two active colliders start / stop overlapping. As in Unity, a pair counts
// only if at least one side has a Rigidbody2D (on its object or a parent); there is no collision
// response, so every contact is reported as a trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds o)
        {
            // Checks x and y only, so boxes at different z still intersect, while Unity's
            // Bounds.Intersects checks z as well.
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        // A Force acts over one physics step (Time.fixedDeltaTime); an Impulse changes velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            float m = mass > 0 ? mass : 1f;
            velocity += force / m * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static || dt <= 0) return;
            if (bodyType == RigidbodyType2D.Dynamic)
                velocity += Physics2D.gravity * gravityScale * dt;
            // drag is never applied, so velocity changes only through gravity and AddForce, unlike
            // Unity, where linear drag slows the body each step.
            var v = velocity;
            transform.position += new Vector3(v.x * dt, v.y * dt, 0);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Vector2 LocalSize { get { return Vector2.one; } }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var size = LocalSize;
                var c = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
                return new Bounds(c, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize { get { return size; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 LocalSize { get { return new Vector2(radius * 2, radius * 2); } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.ActiveComponents<Rigidbody2D>()) if (!rb.destroyed) rb.Step(dt);

            var colliders = Engine.ActiveComponents<Collider2D>().FindAll(c => c.enabled);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    var ra = a.attachedRigidbody;
                    var rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb) continue;
                    now.Add(Key(a, b));
                }
            // Only enter and exit are reported: pairs that stay in contact get no OnTriggerStay2D,
            // which Unity sends every physics step.
            var entered = new List<(Collider2D, Collider2D)>();
            foreach (var p in now) if (!touching.Contains(p)) entered.Add(p);
            var exited = new List<(Collider2D, Collider2D)>();
            foreach (var p in touching) if (!now.Contains(p)) exited.Add(p);
            touching.Clear();
            touching.UnionWith(now);
            entered.Sort((x, y) => Order(x).CompareTo(Order(y)));
            foreach (var p in entered) Notify("OnTriggerEnter2D", p.Item1, p.Item2);
            foreach (var p in exited) Notify("OnTriggerExit2D", p.Item1, p.Item2);
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) { return a.order < b.order ? (a, b) : (b, a); }
        static long Order((Collider2D, Collider2D) p) { return (long)p.Item1.order << 32 | (uint)p.Item2.order; }

        static void Notify(string message, Collider2D a, Collider2D b)
        {
            Send(a, message, b);
            Send(b, message, a);
        }

        static void Send(Collider2D self, string message, Collider2D other)
        {
            if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) return;
            foreach (var c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.live) Messages.Call(mb, message, other, true);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
