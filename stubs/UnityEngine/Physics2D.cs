// Stand-in for Unity's UnityEngine: plain 2D physics. Bodies move by their velocity each fixed step (falling when not
// kinematic), sub-stepped so fast ones can't pass through; trigger enters are sent as OnTriggerEnter2D; raycasts; layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public float mass = 1f;

        /// <summary>Force: applied over one fixed step (impulse = force * fixedDeltaTime). No effect on a kinematic body.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!isKinematic) velocity += force * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f) / mass;
        }

        /// <summary>Changes angularVelocity (degrees per second) the same way.</summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            // Divides by mass, whereas Unity divides a torque by the body's rotational inertia.
            if (!isKinematic) angularVelocity += torque * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f) / mass;
        }

        internal override void OnAttached() => Physics2D.s_bodies.Add(this);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal override void OnAttached() => Physics2D.s_colliders.Add(this);

        /// <summary>World shape: the offset placed by the object's transform, sizes by the absolute lossy scale, boxes axis-aligned.</summary>
        internal Physics2D.Shape Shape()
        {
            var t = transform;
            Vector2 c = t.TransformPoint(offset);
            var s = t.lossyScale;
            float sx = Math.Abs(s.x), sy = Math.Abs(s.y);
            if (this is CircleCollider2D circle) return new Physics2D.Shape { center = c, radius = circle.radius * Math.Max(sx, sy), circle = true };
            // Unity's BoxCollider2D turns with its transform, but this stub drops the rotation, so
            // a turned box is tested as its unrotated extent.
            var size = ((BoxCollider2D)this).size;
            return new Physics2D.Shape { center = c, half = new Vector2(size.x * sx / 2, size.y * sy / 2) };
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Enemy" };

        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < s_names.Length ? s_names[layer] : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>No sub-step moves a body further than this.</summary>
        const float MaxStep = 0.05f;

        internal static readonly List<Collider2D> s_colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> s_bodies = new List<Rigidbody2D>();
        static HashSet<long> s_touching = new HashSet<long>();

        internal struct Shape
        {
            public Vector2 center, half;
            public float radius;
            public bool circle;
        }

        internal static void Reset()
        {
            s_colliders.Clear();
            s_bodies.Clear();
            s_touching.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        static bool Live(Collider2D c) => !c.m_destroyed && c.enabled && c.m_go.activeInHierarchy;

        /// <summary>One fixed step: moves the bodies in sub-steps, then sends OnTriggerEnter2D for pairs that started to overlap.</summary>
        internal static void Simulate(float dt)
        {
            s_colliders.RemoveAll(c => c.m_destroyed);
            s_bodies.RemoveAll(b => b.m_destroyed);
            var cols = s_colliders.FindAll(Live);
            int n = cols.Count;
            var bodyOf = new Rigidbody2D[n];
            var shapes = new Shape[n];
            for (int i = 0; i < n; i++) bodyOf[i] = cols[i].attachedRigidbody;

            var movers = new List<(Rigidbody2D body, Vector2 move, float turn)>();
            float longest = 0;
            foreach (var b in s_bodies)
            {
                if (!b.m_go.activeInHierarchy) continue;
                if (!b.isKinematic) b.velocity += gravity * b.gravityScale * dt;
                var move = b.velocity * dt;
                if (move.sqrMagnitude == 0 && b.angularVelocity == 0) continue;
                movers.Add((b, move, b.angularVelocity * dt));
                longest = Math.Max(longest, move.magnitude);
            }
            var moving = new bool[n];
            for (int i = 0; i < n; i++) moving[i] = bodyOf[i] != null && movers.Exists(m => m.body == bodyOf[i]);
            int steps = Math.Min(1000, Math.Max(1, (int)Math.Ceiling(longest / MaxStep)));

            var touching = new HashSet<long>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < n; i++) shapes[i] = cols[i].Shape();
            for (int s = 1; s <= steps; s++)
            {
                foreach (var (body, move, turn) in movers)
                {
                    var t = body.transform;
                    t.position += (Vector3)(move / steps);
                    if (turn != 0) t.Rotate(0, 0, turn / steps, Space.World);
                }
                bool last = s == steps;
                for (int i = 0; i < n; i++) if (moving[i] || last) shapes[i] = cols[i].Shape();
                for (int i = 0; i < n; i++)
                    for (int j = i + 1; j < n; j++)
                    {
                        if (!last && !moving[i] && !moving[j]) continue;
                        // Only pairs with a trigger are checked. Solid colliders never push bodies
                        // apart, and no OnTriggerStay2D, OnTriggerExit2D or OnCollisionEnter2D
                        // message is sent, all of which Unity does.
                        if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                        if ((bodyOf[i] == null && bodyOf[j] == null) || ReferenceEquals(bodyOf[i], bodyOf[j])) continue;
                        if (!Overlap(shapes[i], shapes[j])) continue;
                        long key = Key(cols[i], cols[j]);
                        if (last) touching.Add(key);
                        if (!s_touching.Contains(key) && !entered.Exists(e => Key(e.Item1, e.Item2) == key)) entered.Add((cols[i], cols[j]));
                    }
            }
            s_touching = touching;
            foreach (var (a, b) in entered)
            {
                if (!Live(a) || !Live(b)) continue;
                Send(a, b);
                if (Live(a) && Live(b)) Send(b, a);
            }
        }

        static long Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        /// <summary>OnTriggerEnter2D(other) to every MonoBehaviour of the collider's object, disabled ones too, as Unity.</summary>
        static void Send(Collider2D to, Collider2D other)
        {
            foreach (var c in to.m_go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed)
                {
                    var m = Engine.FindMethod(mb.GetType(), "OnTriggerEnter2D", typeof(Collider2D));
                    if (m != null) Engine.Call(mb, m, m.GetParameters().Length == 1 ? new object[] { other } : null);
                }
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.circle && b.circle) return (a.center - b.center).sqrMagnitude < (a.radius + b.radius) * (a.radius + b.radius);
            if (!a.circle && !b.circle)
                return Math.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
            var box = a.circle ? b : a;
            var circle = a.circle ? a : b;
            var closest = new Vector2(Mathf.Clamp(circle.center.x, box.center.x - box.half.x, box.center.x + box.half.x),
                                      Mathf.Clamp(circle.center.y, box.center.y - box.half.y, box.center.y + box.half.y));
            return (circle.center - closest).sqrMagnitude < circle.radius * circle.radius;
        }

        /// <summary>The nearest enabled collider on an active object of the layers in layerMask (triggers too); no hit: collider null.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            var dir = direction.normalized;
            float best = distance;
            foreach (var c in s_colliders)
            {
                if (!Live(c) || (layerMask & (1 << c.m_go.layer)) == 0) continue;
                float t = Entry(c.Shape(), origin, dir);
                if (t < 0 || t > best) continue;
                best = t;
                hit = new RaycastHit2D { collider = c, point = origin + dir * t, distance = t };
            }
            return hit;
        }

        /// <summary>Distance along the ray where it enters the shape (0 when it starts inside), -1 when it misses.</summary>
        static float Entry(Shape s, Vector2 o, Vector2 d)
        {
            if (s.circle)
            {
                var m = o - s.center;
                float b = Vector2.Dot(m, d), c = m.sqrMagnitude - s.radius * s.radius;
                if (c <= 0) return 0;
                float disc = b * b - c;
                if (b > 0 || disc < 0) return -1;
                return -b - (float)Math.Sqrt(disc);
            }
            float tmin = 0, tmax = float.MaxValue;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? s.center.x - s.half.x : s.center.y - s.half.y), hi = (axis == 0 ? s.center.x + s.half.x : s.center.y + s.half.y);
                if (Math.Abs(da) < 1e-9f) { if (oa < lo || oa > hi) return -1; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1;
            }
            return tmin;
        }
    }
}
