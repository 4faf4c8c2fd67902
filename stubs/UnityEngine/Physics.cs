// Stand-in for the Unity engine: plain 2D physics (bodies, overlap triggers and collisions, ray picks).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, drag, mass = 1, gravityScale = 1;
        public bool isKinematic;
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal float torque;

        public void AddForce(Vector2 f) => force += f;

        public void AddTorque(float t) => torque += t;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public virtual Bounds bounds => new Bounds(transform.position + Scaled(offset), Vector3.zero);

        protected Vector3 Scaled(Vector2 v) => new Vector3(v.x * Math.Abs(transform.localScale.x), v.y * Math.Abs(transform.localScale.y));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds => new Bounds(base.bounds.center, Scaled(size));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>
        /// Overlap is tested on this square box, so two circles count as touching at its corners,
        /// where Unity's circle shapes would not touch.
        /// </summary>
        public override Bounds bounds => new Bounds(base.bounds.center, Vector3.one * (2 * radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y))));
    }

    /// <summary>A 3D collider: a unit box scaled by the transform.</summary>
    public class Collider : Behaviour
    {
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Only checks whether the ray's origin lies inside a collider's bounds and ignores the
        /// direction, unlike Unity, which casts along the ray.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray) =>
            new RaycastHit2D { collider = PlayerLoop.Find<Collider2D>().FirstOrDefault(c => c.enabled && c.bounds.Contains(ray.origin)) };

        /// <summary>
        /// Moves the non-kinematic bodies, then sends the enter messages for each pair of enabled colliders
        /// (one of them on a body) that overlap now and did not overlap on the step before. No contact response.
        /// </summary>
        internal static void Step(float dt)
        {
            // Only enter messages are sent; the Stay and Exit trigger and collision messages that
            // Unity sends never occur here.
            List<Rigidbody2D> bodies = PlayerLoop.Find<Rigidbody2D>().ToList();
            foreach (Rigidbody2D rb in bodies.Where(b => !b.isKinematic))
            {
                rb.velocity = (rb.velocity + (gravity * rb.gravityScale + rb.force * (1 / rb.mass)) * dt) * (1 / (1 + rb.drag * dt));
                rb.angularVelocity += rb.torque / rb.mass * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                rb.transform.Rotate(new Vector3(0, 0, rb.angularVelocity * dt));
            }
            bodies.ForEach(b => { b.force = Vector2.zero; b.torque = 0; });
            List<Collider2D> colliders = PlayerLoop.Find<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in bodies.SelectMany(b => colliders.Where(c => c.gameObject == b.gameObject)))
                foreach (Collider2D b in colliders.Where(c => c.gameObject != a.gameObject && c.bounds.Intersects(a.bounds)))
                {
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if (now.Add(pair) && !contacts.Contains(pair))
                        Enter(a, b);
                }
            contacts = now;
        }

        static void Enter(Collider2D a, Collider2D b)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (a.isTrigger || b.isTrigger)
                        PlayerLoop.Send(m, "OnTriggerEnter2D", other);
                    else
                        PlayerLoop.Send(m, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // As in the 2D pick, only the origin is tested, and the box ignores rotation; Unity
            // casts the ray along its direction against the real shapes.
            hitInfo = new RaycastHit { collider = PlayerLoop.Find<Collider>().FirstOrDefault(c => c.enabled && c.bounds.Contains(ray.origin)) };
            return hitInfo.collider != null;
        }
    }
}
