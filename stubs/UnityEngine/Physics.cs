// Stand-in for Unity's physics (plain): a Collider is an axis-aligned box around its transform. Each
// fixed step overlapping pairs send OnTriggerEnter/Stay/Exit (either is a trigger) or OnCollisionEnter
// (one has a Rigidbody); Physics.Raycast finds the nearest box; a playing ParticleSystem sends
// OnParticleCollision to the first collider on its forward ray. Rigidbody holds its fields.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        /// <summary>
        /// Rotation moves the centre but never turns the extents, so the box stays aligned to the
        /// world axes, unlike a rotated Unity BoxCollider.
        /// </summary>
        internal (Vector3 min, Vector3 max) Box
        {
            get
            {
                Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) / 2;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return (c - s, c + s);
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            var (min, max) = Box;
            return new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
        }

        /// <summary> Distance along the ray to the box, or -1 when the ray misses it. </summary>
        internal float Hit(Vector3 origin, Vector3 dir)
        {
            var (min, max) = Box;
            // tmin starts at 0, so a ray starting inside the box hits at distance 0, while Unity's
            // raycasts skip a collider that contains the origin.
            double tmin = 0, tmax = double.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return -1;
                    continue;
                }
                double t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax ? (float)tmin : -1;
        }

        internal bool Overlaps(Collider o)
        {
            var (a0, a1) = Box;
            var (b0, b1) = o.Box;
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
        }
    }

    public class BoxCollider : Collider { }

    /// <summary>
    /// Only holds values: gravity and velocity never move the transform here, unlike Unity's
    /// physics simulation.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.attachedRigidbody?.gameObject ?? collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Player.LiveObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();

        /// <summary>
        /// The mask ~0 includes every layer, while Unity's default mask also leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) =>
            Raycast(origin, direction, out hit, float.PositiveInfinity, ~0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Cast(origin, direction, out hit, maxDistance, layerMask, null);

        static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask, GameObject ignore)
        {
            hit = default;
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.gameObject == ignore) continue;
                float d = c.Hit(origin, dir);
                if (d >= 0 && d <= maxDistance && d < best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = origin + dir * d };
                }
            }
            return hit.collider != null;
        }

        internal static void Reset() => touching.Clear();

        /// <summary> One fixed step: overlap messages, then particle hits. </summary>
        internal static void Step()
        {
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                // Triggers fire without any Rigidbody, and collisions fire with a kinematic one,
                // unlike Unity; OnCollisionStay and OnCollisionExit are never sent.
                bool trigger = a.isTrigger || b.isTrigger;
                bool entered = !touching.Contains((a, b));
                if (trigger) Pair(a, b, entered ? "OnTriggerEnter" : "OnTriggerStay");
                else if (entered && (a.attachedRigidbody != null || b.attachedRigidbody != null))
                {
                    Send(a, "OnCollisionEnter", new Collision { collider = b });
                    Send(b, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if ((a.isTrigger || b.isTrigger) && a.Live && b.Live) Pair(a, b, "OnTriggerExit");
            touching = now;

            // Sends on every fixed step while playing, with no collision module, to the nearest
            // collider up to 100 units along the forward ray.
            foreach (ParticleSystem ps in Player.LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<ParticleSystem>().Where(p => p.isPlaying).ToList())
                if (Cast(ps.transform.position, ps.transform.forward, out RaycastHit hit, 100, ~0, ps.gameObject))
                    Player.SendMessage(hit.collider.gameObject, "OnParticleCollision", ps.gameObject);
        }

        static void Pair(Collider a, Collider b, string message)
        {
            Send(a, message, b);
            Send(b, message, a);
        }

        /// <summary> To the collider's object, and to its rigidbody's object when that is another. </summary>
        static void Send(Collider c, string message, object arg)
        {
            if (!c.gameObject.activeInHierarchy) return;
            Player.SendMessage(c.gameObject, message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) Player.SendMessage(rb.gameObject, message, arg);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
