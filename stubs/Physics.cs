// Stand-in for the Unity engine's physics: sphere colliders and axis-aligned box colliders,
// character controllers, rigidbodies under gravity resting on the ground at y = 0, raycasts,
// overlap tests and trigger messages. Rotation and scale of colliders are ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb && rb) return rb;
                return null;
            }
        }

        internal Vector3 worldCenter => transform.position + center;
        internal abstract bool Contains(Vector3 p);
        internal abstract float? RayHit(Vector3 origin, Vector3 dir);
        internal abstract float DistanceTo(Vector3 p);
        internal abstract bool Overlaps(Collider other);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override bool Contains(Vector3 p) => (p - worldCenter).sqrMagnitude < radius * radius;
        internal override float DistanceTo(Vector3 p) => Math.Max(0, (p - worldCenter).magnitude - radius);
        internal override bool Overlaps(Collider other) => other.DistanceTo(worldCenter) < radius;

        internal override float? RayHit(Vector3 origin, Vector3 dir)
        {
            Vector3 oc = origin - worldCenter;
            float b = Vector3.Dot(oc, dir), c = oc.sqrMagnitude - radius * radius, disc = b * b - c;
            if (disc < 0) return null;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : (float?)null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        Vector3 min => worldCenter - size / 2;
        Vector3 max => worldCenter + size / 2;

        internal override bool Contains(Vector3 p) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        internal override float DistanceTo(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            var q = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
            return (p - q).magnitude;
        }

        internal override bool Overlaps(Collider other)
        {
            if (!(other is BoxCollider b)) return other.Overlaps(this);
            return min.x < b.max.x && max.x > b.min.x && min.y < b.max.y && max.y > b.min.y && min.z < b.max.z && max.z > b.min.z;
        }

        internal override float? RayHit(Vector3 origin, Vector3 dir)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return null;
            }
            return tMin;
        }
    }

    /// <summary>A sphere of radius about center; Move slides it along, stopped by solid boxes and the ground.</summary>
    public class CharacterController : SphereCollider
    {
        public Vector3 velocity { get; private set; }

        public CharacterController() { center = new Vector3(0, 1, 0); }

        /// <summary>
        /// Unity's Move slides along what it hits and returns CollisionFlags. Here a step that ends
        /// overlapping a solid box loses its whole horizontal part, y is kept at 0 or above, and
        /// nothing is returned.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position, target = start + motion;
            if (target.y < 0) target.y = 0;
            transform.position = target;
            if (Physics.colliders.Any(c => c is BoxCollider && !c.isTrigger && c.enabled && c.gameObject.activeInHierarchy && Overlaps(c)))
                transform.position = new Vector3(start.x, target.y, start.z);
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Mass is ignored. Unity divides both modes by the body's mass, so this acts as a body
            // of mass 1.
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        }

        /// <summary>Pushes away from the blast, falling off to nothing at radius; the modifier lifts the push.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0)
        {
            Vector3 d = transform.position - explosionPosition + Vector3.up * upwardsModifier;
            float dist = d.magnitude;
            // A radius of 0 gives no push at any positive distance here, whereas Unity applies the
            // full force whatever the distance.
            if (dist > explosionRadius) return;
            AddForce(d.normalized * explosionForce * (1 - dist / explosionRadius), ForceMode.Force);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> colliders =>
            GameObject.scene.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in colliders)
            {
                if (!InMask(c, layerMask) || c.Contains(origin)) continue;
                float? t = c.RayHit(origin, dir);
                if (t.HasValue && t.Value <= best)
                {
                    best = t.Value;
                    hitInfo = new RaycastHit { collider = c, distance = t.Value, point = origin + dir * t.Value };
                    found = true;
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            colliders.Where(c => InMask(c, layerMask) && c.DistanceTo(position) <= radius).ToArray();

        internal static void Forget() =>
            touching.RemoveWhere(p => !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy);

        static void Enter(Collider self, Collider other)
        {
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy) PlayerLoop.Send(mb, "OnTriggerEnter", other);
        }

        static bool Moves(Collider c) => c is CharacterController || c.attachedRigidbody;

        /// <summary>Moves the bodies under gravity, rests them on the ground, and sends OnTriggerEnter to both sides of each new overlap with a trigger.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var rb in GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (rb.isKinematic || rb.destroyed) continue;
                rb.velocity += gravity * dt;
                Vector3 p = rb.transform.position + rb.velocity * dt;
                // Bodies pass through every collider and meet only the ground. Each step on the
                // ground also keeps 90% of their horizontal speed. Unity has no such floor or
                // damping, and it resolves contacts between colliders.
                if (p.y <= 0)
                {
                    p.y = 0;
                    rb.velocity = new Vector3(rb.velocity.x * 0.9f, 0, rb.velocity.z * 0.9f);
                }
                rb.transform.position = p;
            }
            var all = colliders.ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || !(Moves(a) || Moves(b))) continue;
                    if (!a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only OnTriggerEnter is sent. Unity also sends OnTriggerStay, OnTriggerExit
                    // and collision messages.
                    Enter(a, b);
                    Enter(b, a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
