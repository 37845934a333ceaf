// Stand-in for Unity's physics: sphere and box colliders, CharacterController, Rigidbody, layers, OverlapSphere,
// RaycastAll and the trigger messages (Enter/Stay/Exit) between overlapping colliders, checked every frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly string[] layers = new string[32];
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>Host API: names a user layer (6..31).</summary>
        public static void SetLayerName(int layer, string name) => layers[layer] = name;
        public static string LayerToName(int layer) => layers[layer] ?? (layer < names.Length ? names[layer] : "");
        public static int NameToLayer(string name) { for (int i = 0; i < 32; i++) if (LayerToName(i) == name && name != "") return i; return -1; }
        public static int GetMask(params string[] n) => n.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public class Collider : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        internal virtual bool IsSphere => false;
        internal virtual Vector3 WorldCenter => transform.position;
        internal virtual float WorldRadius => 0;
        internal virtual Vector3 WorldHalf => Vector3.zero;
        internal bool Live => enabled && gameObject.activeInHierarchy && !destroyed;
        internal bool Dynamic => this is CharacterController || GetComponentInParent<Rigidbody>() != null;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override bool IsSphere => true;
        internal override Vector3 WorldCenter => transform.TransformPoint(center);
        internal override float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 WorldCenter => transform.TransformPoint(center);
        /// <summary>
        /// The box stays axis-aligned in world space, so the transform's rotation is ignored in
        /// overlaps and raycasts; Unity's BoxCollider turns with its transform.
        /// </summary>
        internal override Vector3 WorldHalf { get { var s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2; } }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public bool isGrounded { get; private set; } = true;
        public Vector3 velocity { get; private set; }
        internal override Vector3 WorldCenter => transform.TransformPoint(center);
        internal override Vector3 WorldHalf => new Vector3(radius, height / 2, radius);
        /// <summary>
        /// Moves by the whole motion without testing colliders, always reports Below, and leaves
        /// isGrounded true; Unity's Move stops at colliders and reports the sides it touched.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.Below;
        }
        /// <summary>
        /// Drops the vertical speed, adds no gravity and always returns true; Unity's SimpleMove
        /// applies gravity and returns whether the controller is grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed) { Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime); return true; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> All() => Host.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live);

        static bool Overlap(Collider a, Collider b)
        {
            if (a.IsSphere && b.IsSphere) return Vector3.Distance(a.WorldCenter, b.WorldCenter) <= a.WorldRadius + b.WorldRadius;
            if (a.IsSphere) return SphereBox(a.WorldCenter, a.WorldRadius, b);
            if (b.IsSphere) return SphereBox(b.WorldCenter, b.WorldRadius, a);
            Vector3 d = a.WorldCenter - b.WorldCenter, h = a.WorldHalf + b.WorldHalf;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y && Math.Abs(d.z) <= h.z;
        }

        static bool SphereBox(Vector3 c, float r, Collider box)
        {
            Vector3 bc = box.WorldCenter, h = box.WorldHalf;
            var p = new Vector3(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y), Mathf.Clamp(c.z, bc.z - h.z, bc.z + h.z));
            return Vector3.Distance(p, c) <= r;
        }

        internal static void Simulate()
        {
            var cols = All().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Pairs are checked whatever their layers; Unity also skips pairs whose layers
                    // are disabled in the layer collision matrix.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !(a.Dynamic || b.Dynamic)) continue;
                    if (Overlap(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var p in touching.ToList())
                if (!now.Contains(p)) { touching.Remove(p); Send(p, "OnTriggerExit"); }
            foreach (var p in now)
                Send(p, touching.Add(p) ? "OnTriggerEnter" : "OnTriggerStay");
        }

        static void Send((Collider a, Collider b) p, string msg)
        {
            Deliver(p.a, p.b, msg);
            Deliver(p.b, p.a, msg);
        }

        static void Deliver(Collider to, Collider other, string msg)
        {
            if (to.destroyed || other.destroyed) return;
            // Disabled MonoBehaviours are skipped here, while Unity also sends trigger messages to
            // disabled MonoBehaviours.
            foreach (var mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (mb.enabled && mb.gameObject.activeInHierarchy) Host.Call(mb, msg, new object[] { other });
        }

        internal static void ResetState() => touching.Clear();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return All().Where(c => (layerMask & 1 << c.gameObject.layer) != 0
                && (c.IsSphere ? Vector3.Distance(position, c.WorldCenter) <= radius + c.WorldRadius : SphereBox(position, radius, c))).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in All())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                // A ray that starts inside a box reports distance 0, and one that starts inside a
                // sphere hits its far side; Unity's raycasts ignore colliders that contain the
                // origin.
                float? t = c.IsSphere ? RaySphere(ray, c.WorldCenter, c.WorldRadius) : RayBox(ray, c.WorldCenter, c.WorldHalf);
                if (t.HasValue && t.Value <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = t.Value, point = ray.origin + ray.direction * t.Value });
            }
            return hits.ToArray();
        }

        static float? RaySphere(Ray r, Vector3 c, float rad)
        {
            var oc = r.origin - c;
            float b = Vector3.Dot(oc, r.direction), q = oc.sqrMagnitude - rad * rad, disc = b * b - q;
            if (disc < 0) return null;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0) t = -b + (float)Math.Sqrt(disc);
            return t < 0 ? (float?)null : t;
        }

        static float? RayBox(Ray r, Vector3 c, Vector3 h)
        {
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i], lo = c[i] - h[i], hi = c[i] + h[i];
                if (Math.Abs(d) < 1e-8) { if (o < lo || o > hi) return null; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return null;
            }
            return tmin;
        }
    }
}
