// Stand-in for Unity's 2D physics, plain: boxes, gravity, bodies that stop on solid colliders,
// trigger and collision messages, and circle and line queries against layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal HashSet<Collider2D> contacts = new HashSet<Collider2D>();
    }

    // A box of size x lossyScale around the object's position.
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Min
        {
            get { return Center - Half; }
        }

        internal Vector2 Max
        {
            get { return Center + Half; }
        }

        /// <summary>
        /// The centre takes no offset, which Unity's Collider2D has.
        /// </summary>
        Vector2 Center
        {
            get { return transform.position; }
        }

        Vector2 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(s.x) * size.x / 2, Math.Abs(s.y) * size.y / 2);
            }
        }

        internal bool Overlaps(Collider2D other, float margin)
        {
            return Depth(other).x > -margin && Depth(other).y > -margin;
        }

        // How far the two boxes reach into each other on each axis; negative where apart.
        internal Vector2 Depth(Collider2D other)
        {
            return new Vector2(Math.Min(Max.x, other.Max.x) - Math.Max(Min.x, other.Min.x),
                Math.Min(Max.y, other.Max.y) - Math.Max(Min.y, other.Min.y));
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        /// <summary>
        /// Only the collider is kept; Unity's hit also gives point, normal and distance.
        /// </summary>
        internal Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public struct LayerMask
    {
        internal int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Physics2D
    {
        const float Gravity = 9.81f;
        const float Touch = 0.01f;
        static HashSet<(Collider2D, Collider2D)> triggering = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            triggering.Clear();
        }

        static List<Collider2D> Colliders()
        {
            return Engine.ActiveObjects().SelectMany(g => g.components.OfType<Collider2D>()).ToList();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float dx = point.x - Math.Clamp(point.x, c.Min.x, c.Max.x);
                float dy = point.y - Math.Clamp(point.y, c.Min.y, c.Max.y);
                if (dx * dx + dy * dy <= radius * radius)
                {
                    return c;
                }
            }
            return null;
        }

        // The nearest collider on the mask's layers that the segment meets.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float enter = 0, leave = 1;
                if (Slab(start.x, end.x - start.x, c.Min.x, c.Max.x, ref enter, ref leave)
                    && Slab(start.y, end.y - start.y, c.Min.y, c.Max.y, ref enter, ref leave)
                    && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Slab(float from, float delta, float min, float max, ref float enter, ref float leave)
        {
            if (delta == 0)
            {
                return from >= min && from <= max;
            }
            float a = (min - from) / delta, b = (max - from) / delta;
            enter = Math.Max(enter, Math.Min(a, b));
            leave = Math.Min(leave, Math.Max(a, b));
            return enter <= leave;
        }

        // Moves every body, stops it on solid colliders (those without a body), then sends the
        // collision and trigger messages.
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders();
            // Bodies are stopped only by colliders without a Rigidbody2D, so two bodies pass
            // through each other here, unlike Unity, where dynamic bodies collide.
            List<Collider2D> solids = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (Rigidbody2D body in Engine.ActiveObjects().Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.velocity.y -= Gravity * dt;
                Collider2D box = body.GetComponent<Collider2D>();
                Transform t = body.transform;
                t.position += new Vector3(0, body.velocity.y * dt, 0);
                if (box != null && !box.isTrigger)
                {
                    foreach (Collider2D solid in solids.Where(s => box.Depth(s).x > Touch && box.Depth(s).y > 0))
                    {
                        float push = body.velocity.y > 0 ? solid.Min.y - box.Max.y : solid.Max.y - box.Min.y;
                        t.position += new Vector3(0, push, 0);
                        body.velocity.y = 0;
                    }
                }
                t.position += new Vector3(body.velocity.x * dt, 0, 0);
                if (box == null || box.isTrigger)
                {
                    continue;
                }
                foreach (Collider2D solid in solids.Where(s => box.Depth(s).y > Touch && box.Depth(s).x > 0))
                {
                    float push = body.velocity.x > 0 ? solid.Min.x - box.Max.x : solid.Max.x - box.Min.x;
                    t.position += new Vector3(push, 0, 0);
                    body.velocity.x = 0;
                }
                HashSet<Collider2D> touching = new HashSet<Collider2D>(solids.Where(s => box.Overlaps(s, Touch)));
                foreach (Collider2D other in touching)
                {
                    // No OnCollisionEnter2D is ever sent here: the first frame of contact already
                    // gets OnCollisionStay2D, whereas Unity sends Enter first.
                    Engine.SendToObject(body.gameObject, "OnCollisionStay2D", new Collision2D { gameObject = other.gameObject });
                    Engine.SendToObject(other.gameObject, "OnCollisionStay2D", new Collision2D { gameObject = body.gameObject });
                }
                foreach (Collider2D other in body.contacts.Where(c => !touching.Contains(c)))
                {
                    // Exit goes only to the body's object here, while Unity also tells the other
                    // object.
                    Engine.SendToObject(body.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = other.gameObject });
                }
                body.contacts = touching;
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject
                        || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || !a.Overlaps(b, 0))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    string message = triggering.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Engine.SendToObject(a.gameObject, message, b);
                    Engine.SendToObject(b.gameObject, message, a);
                }
            }
            // Pairs that stop overlapping just drop out of the set with no OnTriggerExit2D, which
            // Unity would send.
            triggering = now;
        }
    }
}
