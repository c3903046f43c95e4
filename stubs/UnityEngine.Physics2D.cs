// Stand-in for Unity's 2D physics: bodies moved by forces, impulses and gravity each fixed step; colliders as
// axis-aligned boxes; trigger and collision messages; moving bodies pushed out of static solid colliders, with
// friction on what they rest on; queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default";
            var user = new[] { "Player", "PlayerInPit", "Ground", "Static Obstacles", "Dynamic Obstacles", "PitZone", "Powerups", "Coins Dynamic", "Physical Effects" };
            for (int i = 0; i < user.Length; i++) names[8 + i] = user[i];
        }
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public class PhysicsMaterial2D : Object
    {
        internal const float DefaultFriction = 0.4f; // Unity's, also for a collider without a material
        public float friction = DefaultFriction;
    }

    public class Rigidbody2D : Behaviour
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public float mass = 1f;
        /// <summary>
        /// Continuous and Discrete act the same here, because Step never reads this field; Unity's
        /// continuous mode sweeps fast bodies so they do not pass through thin colliders.
        /// </summary>
        public CollisionDetectionMode2D collisionDetectionMode;
        [NonSerialized] internal Vector2 force;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }
        void OnEnable() => all.Add(this);
        void OnDisable() => all.Remove(this);
    }

    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 Size => Vector2.zero;
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var c = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
                var size = Size;
                return new Bounds(c, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
        void OnEnable() => all.Add(this);
        void OnDisable() => all.Remove(this);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The circle collides and is queried as its bounding square, unlike Unity, which tests the
        /// round shape, so corners of the square register contacts a real circle would miss.
        /// </summary>
        internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Touch = 0.02f;
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        /// <summary>Project setting: the two layers never touch.</summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        static bool Overlap(Bounds a, Bounds b, float eps) =>
            a.min.x < b.max.x + eps && b.min.x < a.max.x + eps && a.min.y < b.max.y + eps && b.min.y < a.max.y + eps;

        static List<Collider2D> Live() => Collider2D.all.Where(c => c && c.enabled && c.gameObject.activeInHierarchy).ToList();

        internal static void Step(float dt)
        {
            foreach (var rb in Rigidbody2D.all.ToList())
            {
                if (!rb || !rb.gameObject.activeInHierarchy) continue;
                if (!rb.isKinematic) rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                rb.force = Vector2.zero;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }

            var colliders = Live();
            // Only colliders with no Rigidbody2D push bodies out, so two dynamic bodies overlap
            // and pass through each other, only getting Enter and Exit messages, unlike Unity,
            // which separates them.
            var solidStatic = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (var c in colliders)
            {
                var rb = c.attachedRigidbody;
                if (c.isTrigger || rb == null || rb.isKinematic) continue;
                foreach (var s in solidStatic)
                {
                    if (ignored.Contains((c.gameObject.layer, s.gameObject.layer))) continue;
                    Bounds a = c.bounds, b = s.bounds;
                    if (!Overlap(a, b, 0)) continue;
                    float pushRight = b.max.x - a.min.x, pushLeft = a.max.x - b.min.x;
                    float pushUp = b.max.y - a.min.y, pushDown = a.max.y - b.min.y;
                    float px = Math.Min(pushRight, pushLeft), py = Math.Min(pushUp, pushDown);
                    var v = rb.velocity;
                    if (py <= px)
                    {
                        float d = pushUp < pushDown ? pushUp : -pushDown;
                        rb.transform.position += new Vector3(0, d, 0);
                        if (Math.Sign(v.y) == -Math.Sign(d))
                        {
                            // friction: at most the two materials' mixed friction times the impulse that stopped the fall
                            float friction = (float)Math.Sqrt(Friction(c) * Friction(s)) * Math.Abs(v.y);
                            v.x = Math.Abs(v.x) <= friction ? 0 : v.x - Math.Sign(v.x) * friction;
                            v.y = 0;
                        }
                    }
                    else
                    {
                        float d = pushRight < pushLeft ? pushRight : -pushLeft;
                        rb.transform.position += new Vector3(d, 0, 0);
                        if (Math.Sign(v.x) == -Math.Sign(d)) v.x = 0;
                    }
                    rb.velocity = v;
                }
            }

            colliders = Live();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var body = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var bounds = colliders.ToDictionary(c => c, c => c.bounds);
            var withBody = colliders.Where(c => body[c] != null).ToList();
            var order = withBody.Select((c, i) => (c, i)).ToDictionary(x => x.c, x => x.i);
            foreach (var a in withBody)
                foreach (var b in colliders)
                {
                    if (body[b] != null && order[b] <= order[a]) continue;
                    if (body[a] == body[b]) continue;
                    if (ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!Overlap(bounds[a], bounds[b], trigger ? 0 : Touch)) continue;
                    now[(a, b)] = trigger;
                }
            var old = contacts;
            contacts = now;
            foreach (var kv in now)
                Send(kv.Key.Item1, kv.Key.Item2, kv.Value, old.ContainsKey(kv.Key) ? "Stay" : "Enter");
            foreach (var kv in old)
                if (!now.ContainsKey(kv.Key) && kv.Key.Item1 && kv.Key.Item2) Send(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit");
        }

        static float Friction(Collider2D c) => c.sharedMaterial != null ? c.sharedMaterial.friction : PhysicsMaterial2D.DefaultFriction;

        static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            // OnCollisionStay2D is never sent, unlike Unity, which sends it every step while two
            // solid colliders stay in contact; only trigger pairs get Stay.
            if (!trigger && phase == "Stay") return;
            void To(Collider2D self, Collider2D other)
            {
                var targets = new List<GameObject> { self.gameObject };
                var rb = self.attachedRigidbody;
                if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
                foreach (var go in targets)
                {
                    if (!go) continue;
                    if (trigger) Engine.SendMessage(go, "OnTrigger" + phase + "2D", other);
                    else Engine.SendMessage(go, "OnCollision" + phase + "2D", new Collision2D { collider = other });
                }
            }
            To(a, b);
            To(b, a);
        }

        static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static bool IsTouchingLayers(Collider2D collider, int layerMask = -1)
            => Live().Any(c => c != collider && InMask(c, layerMask) && Overlap(collider.bounds, c.bounds, Touch));

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = -1)
        {
            var area = new Bounds((Vector3)((pointA + pointB) / 2), new Vector3(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y), 0));
            return Live().Where(c => InMask(c, layerMask) && Overlap(area, c.bounds, 0)).ToArray();
        }

        public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask = -1)
        {
            var found = OverlapAreaAll(pointA, pointB, layerMask);
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
            => Live().Where(c => InMask(c, layerMask) && DistanceTo(c.bounds, point) <= radius).ToArray();

        static float DistanceTo(Bounds b, Vector2 p)
        {
            float dx = Math.Max(0, Math.Max(b.min.x - p.x, p.x - b.max.x));
            float dy = Math.Max(0, Math.Max(b.min.y - p.y, p.y - b.max.y));
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            var d = direction.normalized;
            foreach (var c in Live().Where(c => InMask(c, layerMask)))
            {
                var b = c.bounds;
                float tmin = 0, tmax = distance;
                bool hit = true;
                for (int axis = 0; axis < 2 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                    if (Math.Abs(dir) < 1e-6f) { if (o < lo || o > hi) hit = false; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    if (tmin > tmax) hit = false;
                }
                if (hit && tmin < best.distance) best = new RaycastHit2D { collider = c, distance = tmin, point = origin + d * tmin };
            }
            return best;
        }
    }
}
