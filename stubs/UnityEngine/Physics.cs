// Stand-in for Unity's 2D physics (UnityEngine.Physics2D, CircleCollider2D, Rigidbody2D), circles only; engine not available here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        internal bool Live => this != null && enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public CircleCollider2D() { Physics2D.colliders.Add(this); }
        internal Vector2 Center => (Vector2)transform.position + offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public RigidbodyConstraints2D constraints;
        public Rigidbody2D() { Physics2D.bodies.Add(this); }
        public void AddForce(Vector2 force) => velocity += force / mass * 0.02f;
    }

    public static class Physics2D
    {
        internal static List<CircleCollider2D> colliders = new List<CircleCollider2D>();
        internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static HashSet<(int, int)> pairs = new HashSet<(int, int)>();

        static Physics2D()
        {
            Engine.OnReset += () => { colliders.Clear(); bodies.Clear(); pairs.Clear(); };
        }

        static IEnumerable<CircleCollider2D> Live(int mask) =>
            colliders.Where(c => c.Live && (mask & (1 << c.gameObject.layer)) != 0);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Live(layerMask).Where(c => Vector2.Distance(point, c.Center) <= radius + c.radius).ToArray<Collider2D>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1)
        {
            RaycastHit2D hit = default;
            Vector2 d = direction.normalized;
            foreach (var c in Live(layerMask))
            {
                Vector2 m = origin - c.Center;
                float b = Vector2.Dot(m, d), k = m.sqrMagnitude - c.radius * c.radius, t = 0;
                if (k > 0)
                {
                    if (b > 0 || b * b < k)
                        continue;
                    t = -b - MathF.Sqrt(b * b - k);
                }
                if (t <= distance && (!hit || t < hit.distance))
                    hit = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
            }
            return hit;
        }

        // Moves the bodies, then sends OnTriggerEnter2D for pairs that began to overlap since the last step.
        public static void Step()
        {
            // Moves bodies by the frame's Time.deltaTime with a fixed gravity of -9.81 times
            // gravityScale and no contacts between bodies, whereas Unity steps at a fixed timestep
            // and resolves collisions.
            float dt = Time.deltaTime;
            bodies.RemoveAll(b => b == null);
            foreach (var b in bodies.ToArray())
            {
                if (b == null || !b.gameObject.activeInHierarchy)
                    continue;
                Vector3 p = b.transform.position;
                if ((b.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                    b.velocity.x = 0;
                else
                    p.x += b.velocity.x * dt;
                if ((b.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                    b.velocity.y = 0;
                else
                {
                    b.velocity.y += -9.81f * b.gravityScale * dt;
                    p.y += b.velocity.y * dt;
                }
                b.transform.position = p;
            }
            colliders.RemoveAll(c => c == null);
            var live = colliders.Where(c => c.Live).ToArray();
            var now = new HashSet<(int, int)>();
            var enter = new List<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    CircleCollider2D a = live[i], c = live[j];
                    var key = (a.GetInstanceID(), c.GetInstanceID());
                    // Unlike Unity, neither collider needs a Rigidbody2D for trigger messages, and
                    // only OnTriggerEnter2D is sent, never Stay or Exit.
                    if ((a.isTrigger || c.isTrigger) && a.gameObject != c.gameObject
                        && Vector2.Distance(a.Center, c.Center) <= a.radius + c.radius && now.Add(key) && !pairs.Contains(key))
                        enter.Add((a, c));
                }
            pairs = now;
            foreach (var (a, c) in enter)
            {
                if (a.Live)
                    a.gameObject.SendMessage("OnTriggerEnter2D", c);
                if (c.Live)
                    c.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
        }
    }
}
