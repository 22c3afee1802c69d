// Stand-in for the Unity engine's physics: box-shaped colliders, trigger and collision messages,
// a plain rigidbody (velocity and drag, no gravity, no contact response) and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
        internal Vector3 Center { get { return transform.position + center; } }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
        internal Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfSize { get { return new Vector3(radius, radius, radius); } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 HalfSize { get { return new Vector3(radius, Math.Max(radius, height / 2f), radius); } }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float drag, angularDrag = 0.05f, mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
        public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mode); }
        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }
    }

    public class Collision
    {
        public GameObject gameObject { get { return collider.gameObject; } }
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() { touching.Clear(); }

        static IEnumerable<Collider> Live() { return EngineHost.objects.SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToList(); }

        /// <summary>
        /// Every collider is tested as an axis-aligned box here, ignoring its shape and its
        /// transform's rotation and scale, unlike Unity, which tests the real rotated and scaled
        /// shapes.
        /// </summary>
        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.Center - b.Center, s = a.HalfSize + b.HalfSize;
            return Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z;
        }

        internal static void Step(float dt)
        {
            foreach (var r in EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
            {
                if (r.isKinematic || r.constraints == RigidbodyConstraints.FreezeAll) continue;
                r.transform.position += r.velocity * dt;
                r.velocity *= Math.Max(0f, 1f - r.drag * dt);
                // Angular velocity only decays here and never turns the transform, unlike Unity,
                // where it rotates the body each step.
                r.angularVelocity *= Math.Max(0f, 1f - r.angularDrag * dt);
            }

            var live = Live().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    var body = a.attachedRigidbody;
                    if (a.gameObject == b.gameObject || body != null && body == b.attachedRigidbody || !Overlap(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(a) && !Dynamic(b)) continue;
                    now.Add((a, b));
                    bool first = !touching.Contains((a, b));
                    if (trigger) { Send(a, first ? "OnTriggerEnter" : "OnTriggerStay", b); Send(b, first ? "OnTriggerEnter" : "OnTriggerStay", a); }
                    else if (first) { Send(a, "OnCollisionEnter", new Collision { collider = b }); Send(b, "OnCollisionEnter", new Collision { collider = a }); }
                }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if ((a.isTrigger || b.isTrigger) && a.Live && b.Live) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Dynamic(Collider c) { var r = c.attachedRigidbody; return r != null && !r.isKinematic; }

        static void Send(Collider to, string message, object arg)
        {
            if (!to.gameObject.activeInHierarchy) return;
            foreach (var b in to.GetComponents<MonoBehaviour>()) EngineHost.Call(b, message, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            // Trigger colliders are never hit by a ray in this stub, while Unity hits them by
            // default (Physics.queriesHitTriggers starts as true).
            foreach (var c in Live().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 min = c.Center - c.HalfSize, max = c.Center + c.HalfSize;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z, dir = k == 0 ? d.x : k == 1 ? d.y : d.z;
                    float lo = k == 0 ? min.x : k == 1 ? min.y : min.z, hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
                    if (Math.Abs(dir) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near < 0f || near > best) continue;
                best = near; found = true;
                hitInfo = new RaycastHit { collider = c, point = origin + d * near, distance = near };
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, DefaultRaycastLayers);
        }
    }
}
