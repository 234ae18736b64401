// Stand-in for Unity's 2D physics: Rigidbody2D velocity moves the body each step, solid circles
// that touch get OnCollisionStay2D every step (overlapping dynamic bodies are pushed apart),
// triggers get OnTriggerEnter2D once, and Linecast tests a segment against the masked layers.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public bool simulated { get; set; } = true;
    }

    public class Collider2D : Behaviour { }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public Vector2 offset { get; set; }
        internal bool isTrigger;
    }

    public class Collision2D
    {
        internal GameObject other;

        public GameObject gameObject => other;
    }

    public struct RaycastHit2D
    {
        internal bool hit;

        public static implicit operator bool(RaycastHit2D hit) => hit.hit;
    }

    public struct LayerMask
    {
        internal int mask;

        public static implicit operator int(LayerMask mask) => mask.mask;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        const float Skin = 0.02f;

        sealed class Body
        {
            internal CircleCollider2D collider;
            internal Rigidbody2D rb;
            internal Vector3 center;
            internal float radius;
            internal bool Moves => rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
        }

        static List<CircleCollider2D> colliders = new List<CircleCollider2D>();
        static int collidersFrame = -1;

        /// <summary>The colliders of the scene, gathered once a frame.</summary>
        static List<Body> Bodies()
        {
            if (collidersFrame != Engine.frame)
            {
                collidersFrame = Engine.frame;
                colliders = new List<CircleCollider2D>();
                foreach (GameObject go in Engine.live)
                {
                    // Only the first CircleCollider2D of each object takes part in this stub,
                    // unlike Unity, where every enabled collider of any shape does.
                    CircleCollider2D c = go.GetComponent<CircleCollider2D>();
                    if (c != null) colliders.Add(c);
                }
            }
            List<Body> bodies = new List<Body>();
            foreach (CircleCollider2D c in colliders)
            {
                if (!c || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                Rigidbody2D rb = c.GetComponent<Rigidbody2D>();
                if (rb != null && !rb.simulated) continue;
                Vector3 s = c.transform.lossyScale;
                bodies.Add(new Body
                {
                    collider = c,
                    rb = rb,
                    center = c.transform.position + new Vector3(c.offset.x * s.x, c.offset.y * s.y, 0f),
                    radius = c.radius * System.Math.Abs(s.x),
                });
            }
            return bodies;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.live.ToArray())
            {
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb == null || !rb.simulated || rb.bodyType == RigidbodyType2D.Static || !go.activeInHierarchy) continue;
                // Only velocity moves a body in this stub, with no gravity, drag or forces, unlike
                // Unity, where a dynamic body falls under gravity by default.
                go.transform.position = go.transform.position + new Vector3(rb.velocity.x * dt, rb.velocity.y * dt, 0f);
            }
            collidersFrame = -1;
            List<Body> bodies = Bodies();
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            List<(Body, Body)> contacts = new List<(Body, Body)>();
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    Body a = bodies[i], b = bodies[j];
                    float dx = b.center.x - a.center.x, dy = b.center.y - a.center.y;
                    float d = (float)System.Math.Sqrt(dx * dx + dy * dy);
                    if (d > a.radius + b.radius + Skin) continue;
                    if (a.collider.isTrigger || b.collider.isTrigger)
                    {
                        if (a.rb == null && b.rb == null) continue;
                        now.Add((a.collider, b.collider));
                        if (!touching.Contains((a.collider, b.collider))) contacts.Add((a, b));
                        continue;
                    }
                    if (!a.Moves && !b.Moves) continue;
                    float overlap = a.radius + b.radius - d;
                    if (overlap > 0f)
                    {
                        float nx = d > 0f ? dx / d : 0f, ny = d > 0f ? dy / d : 1f;
                        float share = a.Moves && b.Moves ? overlap / 2f : overlap;
                        if (a.Moves) Push(a, -nx * share, -ny * share);
                        if (b.Moves) Push(b, nx * share, ny * share);
                    }
                    contacts.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Body a, Body b) in contacts)
            {
                bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                if (!a.collider || !b.collider) continue;
                if (trigger)
                {
                    // Triggers get only OnTriggerEnter2D in this stub, unlike Unity, which also
                    // sends OnTriggerStay2D and OnTriggerExit2D.
                    Engine.SendToObject(a.collider.gameObject, "OnTriggerEnter2D", b.collider);
                    Engine.SendToObject(b.collider.gameObject, "OnTriggerEnter2D", a.collider);
                }
                else
                {
                    // Touching solid pairs get OnCollisionStay2D on every step, including the
                    // first, in this stub, unlike Unity, which sends OnCollisionEnter2D when
                    // contact begins and OnCollisionExit2D when it ends.
                    Engine.SendToObject(a.collider.gameObject, "OnCollisionStay2D", new Collision2D { other = b.collider.gameObject });
                    Engine.SendToObject(b.collider.gameObject, "OnCollisionStay2D", new Collision2D { other = a.collider.gameObject });
                }
            }
        }

        static void Push(Body body, float x, float y)
        {
            Transform t = body.collider.transform;
            t.position = t.position + new Vector3(x, y, 0f);
            body.center = body.center + new Vector3(x, y, 0f);
        }

        /// <summary>True when the segment meets a collider whose object's layer is in the mask.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            foreach (Body b in Bodies())
            {
                if ((layerMask & (1 << b.collider.gameObject.layer)) == 0) continue;
                float ex = end.x - start.x, ey = end.y - start.y;
                float len2 = ex * ex + ey * ey;
                float t = len2 == 0f ? 0f : ((b.center.x - start.x) * ex + (b.center.y - start.y) * ey) / len2;
                t = t < 0f ? 0f : (t > 1f ? 1f : t);
                float px = start.x + ex * t - b.center.x, py = start.y + ey * t - b.center.y;
                if (px * px + py * py <= b.radius * b.radius) return new RaycastHit2D { hit = true };
            }
            return new RaycastHit2D();
        }
    }
}
