// Stand-in for the Unity engine's physics (plain, in-process): queries over the live colliders, trigger messages, a simple Rigidbody; ticked from Engine.BeforeUpdate.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public float mass = 1;

        public Rigidbody() { Physics.Hook(); }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Force and Acceleration change velocity at once using Time.deltaTime here; Unity
            // applies them at the next physics step.
            velocity += mode == ForceMode.VelocityChange ? force : mode == ForceMode.Impulse ? force / mass : mode == ForceMode.Acceleration ? force * Time.deltaTime : force * Time.deltaTime / mass;
        }
        // Moves by its velocity; gravity pulls it down to the ground plane y = 0.
        internal void Step(float dt)
        {
            if (isKinematic) return;
            // Gravity is a fixed 9.81 downward with no drag; Unity uses Physics.gravity and damps
            // by drag.
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            var p = transform.position + velocity * dt;
            if (useGravity && p.y < 0) { p.y = 0; velocity = new Vector3(velocity.x, 0, velocity.z); }
            transform.position = p;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static HashSet<(int, int)> ignored = new HashSet<(int, int)>();   // the project's layer collision matrix

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); } else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        internal static void Hook() { Engine.BeforeUpdate -= Tick; Engine.BeforeUpdate += Tick; }

        static List<Collider> Colliders(int mask)
        {
            Collider.all.RemoveAll(c => c == null);
            return Collider.all.FindAll(c => c.enabled && c.gameObject.activeInHierarchy && (mask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
            => Colliders(layerMask).FindAll(c => { c.Fix(); return c.Dist(position) <= radius; }).ToArray();

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction == Vector3.zero) return hits.ToArray();
            // Rays end at 10000 units even if maxDistance is larger, unlike Unity.
            float max = Mathf.Min(maxDistance, 1e4f);
            foreach (var c in Colliders(layerMask))
            {
                float t = c.Cast(ray.origin, ray.direction, max);
                if (t >= 0) hits.Add(new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) });
            }
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool any = false;
            foreach (var h in RaycastAll(ray, maxDistance, layerMask)) if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
            return any;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        static void Tick()
        {
            // Runs once per Engine.BeforeUpdate with the frame's deltaTime; Unity steps physics at
            // fixedDeltaTime, zero or more times a frame.
            float dt = Time.deltaTime;
            Input.Roll();
            foreach (var a in Engine.Live<NavMeshAgent>()) a.Step(dt);
            foreach (var r in Engine.Live<Rigidbody>()) r.Step(dt);
            var cs = Colliders(AllLayers);
            var rb = cs.ConvertAll(c => c.attachedRigidbody);
            foreach (var c in cs) c.Fix();
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<(Collider, Collider, string)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    // Here two triggers meet with no Rigidbody at all, where Unity needs one on
                    // either side; solid pairs never collide or send OnCollision messages.
                    if (!a.isTrigger && !b.isTrigger || (a.mid - b.mid).magnitude > a.reach + b.reach || a.gameObject == b.gameObject || ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || rb[i] != null && rb[i] == rb[j] || !a.Overlaps(b)) continue;
                    if (touching.Contains((b, a))) (a, b) = (b, a);
                    now.Add((a, b));
                    events.Add((a, b, touching.Remove((a, b)) ? "OnTriggerStay" : "OnTriggerEnter"));
                }
            foreach (var (a, b) in touching) events.Add((a, b, "OnTriggerExit"));
            touching = now;
            foreach (var (a, b, m) in events) { Send(a, b, m); Send(b, a, m); }
        }

        static void Send(Collider self, Collider other, string method)
        {
            if (self == null) return;
            var go = self.gameObject; var body = self.attachedRigidbody;
            foreach (var mb in go.GetComponents<MonoBehaviour>()) if (mb != null) Engine.Call(mb, method, other);
            if (body != null && body.gameObject != go)
                foreach (var mb in body.gameObject.GetComponents<MonoBehaviour>()) if (mb != null) Engine.Call(mb, method, other);
        }
    }
}
