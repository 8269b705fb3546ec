// Stand-in for the Unity engine's 2D physics: bodies with a circle collider move each fixed step
// against the enabled colliders of objects with no body (axis-aligned boxes, circles), bounce off
// solid ones and get trigger and collision messages. No gravity, no body-to-body contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        [NonSerialized] internal HashSet<Collider2D> m_Triggers = new HashSet<Collider2D>();

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal bool IsLive
        {
            get { return enabled && IsAlive && gameObject.activeInHierarchy; }
        }

        internal Vector2 Center
        {
            get { return transform.position + Vector3.Scale(offset, transform.lossyScale); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        /// <summary>
        /// Every layer name starts out null, so NameToLayer finds only names set through
        /// SetLayerName, unlike Unity, where built-in layers such as Default are named already.
        /// </summary>
        public static void SetLayerName(int layer, string name)
        {
            s_Names[layer] = name;
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(s_Names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        static readonly bool[,] s_Ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            s_Ignored[layer1, layer2] = ignore;
            s_Ignored[layer2, layer1] = ignore;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~4)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 dir = direction.normalized;
            foreach (Collider2D col in Engine.s_Colliders)
            {
                if (!col.IsLive || (layerMask & (1 << col.gameObject.layer)) == 0)
                    continue;
                float t;
                Vector2 normal;
                if (!Cast(col, origin, dir, out t, out normal) || t > distance || t >= best.distance)
                    continue;
                best = new RaycastHit2D { point = origin + dir * t, normal = normal, distance = t, collider = col };
            }
            return best;
        }

        static bool Cast(Collider2D col, Vector2 origin, Vector2 dir, out float t, out Vector2 normal)
        {
            t = 0;
            normal = Vector2.zero;
            Vector2 c = col.Center;
            if (col is CircleCollider2D circle)
            {
                float r = circle.WorldRadius;
                Vector2 m = origin - c;
                float b = Vector2.Dot(m, dir);
                float k = m.sqrMagnitude - r * r;
                // A ray that starts inside a circle (k at or below zero) misses it, and the box
                // test below does the same through tMin below zero, unlike Unity, whose default
                // queriesStartInColliders setting reports such a collider at distance zero.
                if (k <= 0 || b > 0 || b * b - k < 0)
                    return false;
                t = -b - (float)Math.Sqrt(b * b - k);
                normal = (origin + dir * t - c).normalized;
                return true;
            }
            Vector2 h = ((BoxCollider2D)col).HalfSize;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            Vector2 enter = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x - c.x : origin.y - c.y;
                float d = axis == 0 ? dir.x : dir.y;
                float half = axis == 0 ? h.x : h.y;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (Math.Abs(o) > half)
                        return false;
                    continue;
                }
                float t1 = (-half - o) / d, t2 = (half - o) / d;
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tMin)
                {
                    tMin = near;
                    enter = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
                }
                tMax = Math.Min(tMax, far);
            }
            if (tMin > tMax || tMin < 0)
                return false;
            t = tMin;
            normal = enter;
            return true;
        }

        internal static void Step(float dt)
        {
            List<Collider2D> all = Engine.s_Colliders.Where(c => c.IsLive && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (Rigidbody2D body in Engine.s_Bodies.ToArray())
            {
                CircleCollider2D circle = body.IsAlive ? body.GetComponent<CircleCollider2D>() : null;
                // A body without a live CircleCollider2D neither moves nor keeps its triggers,
                // unlike Unity, where a body moves by its velocity whatever collider it has.
                if (circle == null || !circle.IsLive)
                {
                    body.m_Triggers.Clear();
                    continue;
                }
                List<Collider2D> statics = all.Where(c => !s_Ignored[c.gameObject.layer, body.gameObject.layer]).ToList();
                float r = circle.WorldRadius;
                int steps = Math.Max(1, (int)Math.Ceiling(body.velocity.magnitude * dt / (r * 0.5f)));
                for (int i = 0; i < steps && circle.IsLive; i++)
                {
                    Vector3 p = body.transform.position + (Vector3)(body.velocity * (dt / steps));
                    body.transform.position = p;
                    Resolve(body, circle, r, statics);
                }
                body.m_Triggers.RemoveWhere(t => !t.IsLive);
            }
        }

        static void Resolve(Rigidbody2D body, CircleCollider2D circle, float r, List<Collider2D> statics)
        {
            foreach (Collider2D col in statics)
            {
                if (!col.IsLive || !circle.IsLive)
                    continue;
                Vector2 p = body.transform.position;
                Vector2 n;
                float depth;
                bool overlap = Overlap(col, p, r, out n, out depth);
                if (col.isTrigger)
                {
                    if (!overlap)
                        body.m_Triggers.Remove(col);
                    else if (body.m_Triggers.Add(col))
                    {
                        SendMessage(body.gameObject, "OnTriggerEnter2D", col);
                        SendMessage(col.gameObject, "OnTriggerEnter2D", circle);
                    }
                    continue;
                }
                if (!overlap)
                    continue;
                Vector3 pos = body.transform.position;
                body.transform.position = new Vector3(pos.x + n.x * depth, pos.y + n.y * depth, pos.z);
                float dot = Vector2.Dot(body.velocity, n);
                if (dot < 0)
                    body.velocity -= 2f * dot * n;
                // These messages go out on every sub-step in which the circle overlaps the solid
                // collider, not once per contact as OnCollisionEnter2D is in Unity, and no stay or
                // exit messages follow.
                SendMessage(body.gameObject, "OnCollisionEnter2D", new Collision2D { collider = col });
                SendMessage(col.gameObject, "OnCollisionEnter2D", new Collision2D { collider = circle });
            }
        }

        static bool Overlap(Collider2D col, Vector2 p, float r, out Vector2 n, out float depth)
        {
            Vector2 c = col.Center;
            n = Vector2.up;
            depth = 0;
            if (col is CircleCollider2D other)
            {
                Vector2 d = p - c;
                float dist = d.magnitude, rr = r + other.WorldRadius;
                if (dist >= rr)
                    return false;
                if (dist > 1e-6f)
                    n = d / dist;
                depth = rr - dist;
                return true;
            }
            Vector2 h = ((BoxCollider2D)col).HalfSize;
            Vector2 closest = new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
            Vector2 off = p - closest;
            if (off.sqrMagnitude >= r * r)
                return false;
            if (off.sqrMagnitude > 1e-12f)
            {
                float dist = off.magnitude;
                n = off / dist;
                depth = r - dist;
                return true;
            }
            float left = p.x - (c.x - h.x), right = c.x + h.x - p.x, bottom = p.y - (c.y - h.y), top = c.y + h.y - p.y;
            float min = Math.Min(Math.Min(left, right), Math.Min(bottom, top));
            n = min == left ? Vector2.left : min == right ? Vector2.right : min == bottom ? Vector2.down : Vector2.up;
            depth = min + r;
            return true;
        }

        static void SendMessage(GameObject go, string message, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour b && b.IsAlive)
                    Engine.Send(b, message, arg);
            }
        }
    }
}
