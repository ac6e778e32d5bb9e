// Stand-in for the Unity engine's colliders (plain, in-process): sphere, capsule and box shapes that Physics queries and trigger checks read.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal static List<Collider> all = new List<Collider>();
        // World shape, taken by Fix(): middle point, rotation, scale and the radius around mid that holds the shape.
        internal Vector3 mid, scale;
        internal Quaternion rot;
        internal float reach;

        public Collider() { Physics.Hook(); all.Add(this); }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal void Fix()
        {
            var t = transform; mid = t.TransformPoint(center); rot = t.rotation;
            var s = t.lossyScale; scale = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            reach = Shape();
        }
        internal abstract float Shape();
        // The shape's point nearest to p (p itself when inside); needs Fix() first.
        internal abstract Vector3 Closest(Vector3 p);
        internal float Dist(Vector3 p) => (p - Closest(p)).magnitude;
        internal static Vector3 ToSphere(Vector3 p, Vector3 c, float r) { var d = p - c; float m = d.magnitude; return m <= r ? p : c + d * (r / m); }

        // Convex shapes: alternate projections converge to a common point when they overlap.
        internal bool Overlaps(Collider o)
        {
            var p = mid;
            for (int i = 0; i < 32; i++)
            {
                var q = o.Closest(p); var p2 = Closest(q);
                if ((p2 - q).magnitude < 1e-3f) return true;
                if ((p2 - p).magnitude < 1e-6f) return false;
                p = p2;
            }
            return false;
        }

        // Distance along the ray (unit d) to the surface, or -1. Rays starting inside a shape do not hit it (as in Unity).
        internal float Cast(Vector3 o, Vector3 d, float max)
        {
            Fix();
            if ((o + d * Mathf.Clamp(Vector3.Dot(mid - o, d), 0, max) - mid).magnitude > reach || Dist(o) < 1e-4f) return -1;
            float lo = 0, hi = max;
            for (int i = 0; i < 50; i++) { float a = lo + (hi - lo) / 3, b = hi - (hi - lo) / 3; if (Dist(o + d * a) <= Dist(o + d * b)) hi = b; else lo = a; }
            float t = (lo + hi) / 2;
            if (Dist(o + d * t) > 1e-3f) return -1;
            lo = 0; hi = t;
            for (int i = 0; i < 30; i++) { float m = (lo + hi) / 2; if (Dist(o + d * m) <= 1e-3f) hi = m; else lo = m; }
            return hi;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        float r;
        internal override float Shape() => r = radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
        internal override Vector3 Closest(Vector3 p) => ToSphere(p, mid, r);
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        public int direction = 1;
        float r, half;
        Vector3 axis;
        internal override float Shape()
        {
            var s = scale;
            r = radius * Mathf.Max(direction == 0 ? 0 : s.x, Mathf.Max(direction == 1 ? 0 : s.y, direction == 2 ? 0 : s.z));
            half = Mathf.Max(0, height * (direction == 0 ? s.x : direction == 1 ? s.y : s.z) / 2 - r);
            axis = rot * new Vector3(direction == 0 ? 1 : 0, direction == 1 ? 1 : 0, direction == 2 ? 1 : 0);
            return half + r;
        }
        internal override Vector3 Closest(Vector3 p) => ToSphere(p, mid + axis * Mathf.Clamp(Vector3.Dot(p - mid, axis), -half, half), r);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        Vector3 h;
        Quaternion inv;
        internal override float Shape() { h = new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z) / 2; inv = Quaternion.Inverse(rot); return h.magnitude; }
        internal override Vector3 Closest(Vector3 p)
        {
            var l = inv * (p - mid);
            return mid + rot * new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
        }
    }
}
