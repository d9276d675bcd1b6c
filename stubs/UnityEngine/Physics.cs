// Stand-in for UnityEngine's physics, plain: Rigidbody integrates velocity and gravity and comes to rest on
// non-trigger boxes; trigger and collision messages come from box overlaps; raycasts hit oriented boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicMaterial : Object { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        /// <summary>
        /// Always takes the collider's transform; Unity's RaycastHit.transform gives the hit
        /// rigidbody's transform when the collider has one.
        /// </summary>
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger;
        /// <summary>
        /// Stored but never read here, so no friction or bounce comes from it; in Unity a physic
        /// material shapes the contact response.
        /// </summary>
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal bool Live { get { return !destroyed && enabledValue && gameObject.activeInHierarchy; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>
        /// Only BoxCollider overrides this, so rays pass through every other collider type, which
        /// Unity would hit.
        /// </summary>
        internal virtual bool Raycast(Ray ray, float maxDistance, out float distance) { distance = 0f; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                // The box's image is affine: its centre and three half axes give every corner.
                Vector3 c = transform.TransformPoint(center);
                Vector3 ax = transform.TransformPoint(center + new Vector3(size.x * 0.5f, 0f, 0f)) - c;
                Vector3 ay = transform.TransformPoint(center + new Vector3(0f, size.y * 0.5f, 0f)) - c;
                Vector3 az = transform.TransformPoint(center + new Vector3(0f, 0f, size.z * 0.5f)) - c;
                var extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                          Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(c, extents * 2f);
            }
        }

        internal override bool Raycast(Ray ray, float maxDistance, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            // tmin starts at 0, so a ray that starts inside the box hits it at distance 0; Unity
            // raycasts skip colliders that contain the ray's origin.
            float tmin = 0f, tmax = maxDistance;
            distance = 0f;
            for (int a = 0; a < 3; a++)
            {
                float lo = center[a] - size[a] * 0.5f, hi = center[a] + size[a] * 0.5f;
                if (Math.Abs(d[a]) < 1e-8f)
                {
                    if (o[a] < lo || o[a] > hi) return false;
                    continue;
                }
                float t1 = (lo - o[a]) / d[a], t2 = (hi - o[a]) / d[a];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public bool useGravity = true, isKinematic, detectCollisions = true;
        public float mass = 1f;
        readonly HashSet<Collider> contacts = new HashSet<Collider>();

        /// <summary>
        /// Changes velocity at once by one fixed step's worth; Unity's default force mode applies
        /// the force during the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }

        /// <summary>Moves by velocity and gravity, then comes to rest on the solid boxes it lands on.</summary>
        internal void Integrate(float dt, Physics.Grid solids, List<Collider> own)
        {
            if (isKinematic) { contacts.Clear(); return; }
            if (useGravity) velocity += Physics.gravity * dt;
            Vector3 step = velocity * dt;
            transform.position += step;
            if (!detectCollisions) return;
            var touching = new HashSet<Collider>();
            foreach (Collider mine in own)
            {
                Bounds me = mine.bounds;
                foreach (Physics.Body other in solids.Near(me))
                {
                    if (other.rigidbody == this || other.collider.transform.IsChildOf(transform) || !Physics.Overlap(me, other.bounds)) continue;
                    // Only landing from above is resolved, by lifting the body onto the box top
                    // and damping horizontal speed by 0.8; Unity also pushes bodies out sideways
                    // and from below, and applies materials.
                    if (step.y <= 0f && me.center.y >= other.bounds.max.y)
                    {
                        transform.position += new Vector3(0f, other.bounds.max.y - me.min.y, 0f);
                        velocity = new Vector3(velocity.x * 0.8f, 0f, velocity.z * 0.8f);
                        me = mine.bounds;
                    }
                    touching.Add(other.collider);
                }
            }
            // Only OnCollisionEnter is sent, to this object and, with the first owned collider, to
            // the other; Unity also sends OnCollisionStay and OnCollisionExit.
            foreach (Collider c in touching)
                if (!contacts.Contains(c))
                {
                    gameObject.SendMessage("OnCollisionEnter", new Collision { collider = c });
                    if (own.Count > 0) c.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own[0] });
                }
            contacts.Clear();
            contacts.UnionWith(touching);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> all
        {
            get { return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>(); }
        }

        internal static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y &&
                   a.min.z <= b.max.z && a.max.z >= b.min.z;
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask)
        {
            int n = 0;
            foreach (Collider c in all.ToArray())
            {
                if (n >= results.Length) break;
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, maxDistance, out float d))
                    results[n++] = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return n;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            // At most 64 hits are gathered, in scene order, so with more colliders on the ray the
            // nearest may be dropped; Unity considers every collider.
            var hits = new RaycastHit[64];
            int n = RaycastNonAlloc(ray, hits, maxDistance, layerMask);
            hit = hits.Take(n).OrderBy(h => h.distance).FirstOrDefault();
            return n > 0;
        }

        internal struct Body
        {
            public Collider collider;
            public Rigidbody rigidbody;
            public Bounds bounds;
        }

        static List<Body> Bodies()
        {
            var bodies = new List<Body>();
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is Collider collider && !collider.destroyed && collider.enabled)
                            bodies.Add(new Body { collider = collider, rigidbody = collider.attachedRigidbody, bounds = collider.bounds });
            return bodies;
        }

        /// <summary>Bodies filed by slices of x, so that a box meets only those near it, in their first order.</summary>
        internal class Grid
        {
            const float Cell = 2f;
            readonly List<Body> bodies;
            readonly Dictionary<int, List<int>> cells = new Dictionary<int, List<int>>();

            public Grid(List<Body> bodies)
            {
                this.bodies = bodies;
                for (int i = 0; i < bodies.Count; i++)
                    for (int x = Slice(bodies[i].bounds.min.x); x <= Slice(bodies[i].bounds.max.x); x++)
                    {
                        if (!cells.TryGetValue(x, out List<int> list)) cells[x] = list = new List<int>();
                        list.Add(i);
                    }
            }

            static int Slice(float x) { return (int)Math.Floor(x / Cell); }

            public List<Body> Near(Bounds b)
            {
                int first = Slice(b.min.x), last = Slice(b.max.x);
                var found = new List<int>();
                for (int x = first; x <= last; x++)
                    if (cells.TryGetValue(x, out List<int> list)) found.AddRange(list);
                if (first != last) found.Sort();
                var near = new List<Body>(found.Count);
                for (int n = 0; n < found.Count; n++) if (n == 0 || found[n - 1] != found[n]) near.Add(bodies[found[n]]);
                return near;
            }

        }

        /// <summary>One physics step: bodies move and land, then trigger enter/exit messages for the overlapping pairs.</summary>
        internal static void Step(float dt)
        {
            List<Body> before = Bodies();
            var solids = new Grid(before.Where(b => b.collider is BoxCollider && !b.collider.isTrigger).ToList());
            // The live solid colliders each rigidbody carries, in their order.
            var owned = new Dictionary<Rigidbody, List<Collider>>();
            foreach (Body b in before)
                if (b.rigidbody != null && !b.collider.isTrigger)
                {
                    if (!owned.TryGetValue(b.rigidbody, out List<Collider> list)) owned[b.rigidbody] = list = new List<Collider>();
                    list.Add(b.collider);
                }
            foreach (Rigidbody body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToArray())
                body.Integrate(dt, solids, owned.TryGetValue(body, out List<Collider> own) ? own : new List<Collider>());
            List<Body> live = Bodies();
            var near = new Grid(live);
            List<Body> triggers = live.Where(b => b.collider.isTrigger).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Body a in triggers)
                foreach (Body b in near.Near(a.bounds))
                {
                    if (b.collider == a.collider || (b.collider.isTrigger && b.collider.GetInstanceID() < a.collider.GetInstanceID())) continue;
                    Rigidbody ra = a.rigidbody, rb = b.rigidbody;
                    if ((ra == null && rb == null) || ra == rb || (ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions)) continue;
                    if (Overlap(a.bounds, b.bounds)) now.Add((a.collider, b.collider));
                }
            foreach (var p in now.Where(p => !triggerPairs.Contains(p)).ToArray()) Notify(p, "OnTriggerEnter");
            foreach (var p in triggerPairs.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToArray()) Notify(p, "OnTriggerExit");
            triggerPairs.Clear();
            triggerPairs.UnionWith(now);
        }

        static void Notify((Collider, Collider) p, string message)
        {
            p.Item1.gameObject.SendMessage(message, p.Item2);
            p.Item2.gameObject.SendMessage(message, p.Item1);
        }

        internal static void Reset() { triggerPairs.Clear(); }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;
        internal virtual bool Contains(Vector2 local) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override bool Contains(Vector2 local)
        {
            return Math.Abs(local.x - offset.x) <= size.x * 0.5f && Math.Abs(local.y - offset.y) <= size.y * 0.5f;
        }
    }
}
