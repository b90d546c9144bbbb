// Stand-in for the game engine's 2D physics (not the real engine): bodies move by their velocity,
// and colliders whose bounds overlap get the trigger and collision messages. No collision response.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        Vector2 body_velocity;
        internal bool sleeping;
        public bool isKinematic { get; set; }
        /// <summary>Setting it wakes a sleeping body.</summary>
        public Vector2 velocity { get { return body_velocity; } set { body_velocity = value; sleeping = false; } }
        public void Sleep() { sleeping = true; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal abstract Vector2[] Shape();

        /// <summary>The axis-aligned box around the shape as the transform places it, rotation included.</summary>
        internal Rect Bounds()
        {
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (Vector2 p in Shape())
            {
                Vector3 w = transform.TransformPoint(p + offset);
                x0 = System.Math.Min(x0, w.x);
                y0 = System.Math.Min(y0, w.y);
                x1 = System.Math.Max(x1, w.x);
                y1 = System.Math.Max(y1, w.y);
            }
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }
        internal bool Valid() { return !is_destroyed && enabled && gameObject.activeInHierarchy; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2[] Shape()
        {
            float x = size.x * 0.5f, y = size.y * 0.5f;
            return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Vector2[] Shape() { return points; }
    }

    /// <summary>What a collision message tells of the other side.</summary>
    public sealed class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        static Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();

        internal static void Reset() { contacts.Clear(); }

        /// <summary>
        /// One fixed step: moves awake bodies, then sends Enter, Stay and Exit for every pair of
        /// colliders, one of them on a body, whose bounds overlap; triggers if either is a trigger.
        /// </summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (go.activeInHierarchy && body != null && !body.sleeping)
                {
                    // Position changes only by velocity times dt in this stub, with no gravity,
                    // unlike a dynamic Unity body, which gravity also pulls each step.
                    go.transform.position += (Vector3)(body.velocity * dt);
                }
            }
            foreach (GameObject go in Engine.objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider2D && ((Collider2D)c).Valid())
                    {
                        colliders.Add((Collider2D)c);
                    }
                }
            }
            Rect[] bounds = new Rect[colliders.Count];
            bool[] has_body = new bool[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                bounds[i] = colliders[i].Bounds();
                has_body[i] = colliders[i].GetComponent<Rigidbody2D>() != null;
            }
            List<Collider2D[]> touching = new List<Collider2D[]>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((has_body[i] || has_body[j]) && bounds[i].Overlaps(bounds[j]))
                    {
                        touching.Add(new[] { colliders[i], colliders[j] });
                    }
                }
            }
            Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
            foreach (Collider2D[] pair in touching)
            {
                // A message before this one may have turned either side off.
                if (pair[0].Valid() && pair[1].Valid())
                {
                    long key = Key(pair[0], pair[1]);
                    now[key] = pair;
                    Message(pair[0], pair[1], contacts.ContainsKey(key) ? "Stay" : "Enter");
                }
            }
            foreach (KeyValuePair<long, Collider2D[]> old in contacts)
            {
                // A pair that ends because one side was disabled or destroyed gets no Exit message
                // in this stub, while Unity by default sends Exit callbacks when a collider is
                // disabled.
                if (!now.ContainsKey(old.Key) && old.Value[0].Valid() && old.Value[1].Valid())
                {
                    Message(old.Value[0], old.Value[1], "Exit");
                }
            }
            contacts = now;
        }

        static long Key(Collider2D a, Collider2D b)
        {
            return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
        }

        static void Message(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(a, message, trigger ? (object)b : new Collision2D(b));
            Deliver(b, message, trigger ? (object)a : new Collision2D(a));
        }

        static void Deliver(Collider2D to, string message, object other)
        {
            GameObject go = to.gameObject;
            foreach (Component c in go.components.ToArray())
            {
                // Disabled behaviours get no message in this stub, unlike Unity, which sends
                // collision and trigger messages to disabled MonoBehaviours as well.
                if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.is_destroyed && go.activeInHierarchy)
                {
                    Engine.Send(c, message, other);
                }
            }
        }
    }
}
