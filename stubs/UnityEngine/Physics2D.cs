// Stand-in for Unity's engine (UnityEngine): small 2D physics. Box/circle colliders in world space (position + offset
// scaled by the lossy scale; rotation ignored), Rigidbody2D velocity/gravity/AddForce moving the object each frame, and
// each frame (EngineHost.OnLateUpdate) OnTriggerEnter2D/Stay2D/Exit2D between overlapping enabled colliders on active
// objects where at least one is a trigger, honouring Physics2D.IgnoreCollision and IgnoreLayerCollision.
// Solid (non-trigger) contacts are not resolved: bodies pass through each other.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    // 3D colliders: only held (NGUI buttons keep a BoxCollider for touch); they take no part in the 2D simulation.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class Collider2D : Behaviour
    {
        public Collider2D() { Physics2D.Touch(); }

        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center
        {
            get
            {
                Vector3 p = transform.position, s = transform.lossyScale;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        internal Vector2 HalfSize { get { Bounds b = bounds; return new Vector2(b.extents.x, b.extents.y); } }

        // A bare Collider2D (a placeholder) is a point.
        public virtual Bounds bounds
        {
            get { Vector2 c = Center; return new Bounds(new Vector3(c.x, c.y, transform.position.z), Vector3.zero); }
        }

        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 c = Center;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        }

        public override Bounds bounds
        {
            get
            {
                Vector2 c = Center;
                float d = 2f * WorldRadius;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(d, d, 0f));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// angularVelocity is held, but Step never turns the body, unlike Unity, which rotates a
        /// body by it.
        /// </summary>
        public float angularVelocity;
        public bool isKinematic;
        /// <summary>
        /// Turning simulated off only stops the body moving here; Unity also takes its attached
        /// colliders out of the simulation, while their trigger pairs here still count.
        /// </summary>
        public bool simulated = true;
        public float gravityScale = 1f;
        public float mass = 1f;

        public Rigidbody2D() { Physics2D.Touch(); }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            float k = (mode == ForceMode2D.Impulse ? 1f : Physics2D.ForceStep) / (mass > 0f ? mass : 1f);
            velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
        }

        internal void Step(float dt)
        {
            // A kinematic body does not move at all here, unlike Unity, where a kinematic
            // Rigidbody2D still moves by its velocity while ignoring gravity and forces.
            if (isKinematic || !simulated || dt <= 0f) return;
            velocity = new Vector2(velocity.x + Physics2D.gravity.x * gravityScale * dt, velocity.y + Physics2D.gravity.y * gravityScale * dt);
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
        }
    }

    public static class Physics2D
    {
        // A Force is applied over one physics step of Unity's default length.
        internal const float ForceStep = 0.02f;
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        sealed class PairComparer : IEqualityComparer<KeyValuePair<Collider2D, Collider2D>>
        {
            public bool Equals(KeyValuePair<Collider2D, Collider2D> x, KeyValuePair<Collider2D, Collider2D> y)
            {
                return (ReferenceEquals(x.Key, y.Key) && ReferenceEquals(x.Value, y.Value)) || (ReferenceEquals(x.Key, y.Value) && ReferenceEquals(x.Value, y.Key));
            }
            public int GetHashCode(KeyValuePair<Collider2D, Collider2D> p)
            {
                return RuntimeHelpers.GetHashCode(p.Key) ^ RuntimeHelpers.GetHashCode(p.Value);
            }
        }

        static readonly PairComparer comparer = new PairComparer();
        static HashSet<KeyValuePair<Collider2D, Collider2D>> ignoredPairs = new HashSet<KeyValuePair<Collider2D, Collider2D>>(comparer);
        static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>(comparer);
        static readonly bool[,] ignoredLayers = new bool[32, 32];

        static Physics2D()
        {
            EngineHost.OnLateUpdate += Step;
            EngineHost.Resetting += () =>
            {
                gravity = new Vector2(0f, -9.81f);
                ignoredPairs.Clear();
                touching.Clear();
                System.Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            };
        }

        // Touching the class from a component's constructor is enough to start the simulation.
        internal static void Touch() { }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ReferenceEquals(collider1, null) || ReferenceEquals(collider2, null)) return;
            var p = new KeyValuePair<Collider2D, Collider2D>(collider1, collider2);
            if (ignore) ignoredPairs.Add(p); else ignoredPairs.Remove(p);
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return ignoredPairs.Contains(new KeyValuePair<Collider2D, Collider2D>(collider1, collider2));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) return;
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return layer1 >= 0 && layer1 < 32 && layer2 >= 0 && layer2 < 32 && ignoredLayers[layer1, layer2];
        }

        static bool Live(Collider2D c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var ca = a as CircleCollider2D;
            var cb = b as CircleCollider2D;
            if (ca != null && cb != null)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return (ca.Center - cb.Center).sqrMagnitude <= r * r;
            }
            if (ca != null || cb != null)
            {
                var circle = ca ?? cb;
                var box = ca != null ? b : a;
                Vector2 c = circle.Center, bc = box.Center, h = box.HalfSize;
                float nx = Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), ny = Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y);
                float dx = c.x - nx, dy = c.y - ny, rr = circle.WorldRadius;
                return dx * dx + dy * dy <= rr * rr;
            }
            Vector2 pa = a.Center, pb = b.Center, ha = a.HalfSize, hb = b.HalfSize;
            return Mathf.Abs(pa.x - pb.x) <= ha.x + hb.x && Mathf.Abs(pa.y - pb.y) <= ha.y + hb.y;
        }

        static void Send(Collider2D to, string message, Collider2D other)
        {
            if (to == null || other == null) return;
            to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        static void Step()
        {
            float dt = Time.deltaTime;
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(dt);

            var live = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (Live(c)) live.Add(c);

            var now = new HashSet<KeyValuePair<Collider2D, Collider2D>>(comparer);
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // No Rigidbody2D is needed for a trigger pair here, whereas Unity reports
                    // trigger contacts only when at least one of the two colliders has a
                    // Rigidbody2D attached.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    var pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    if (ignoredPairs.Contains(pair) || !Overlap(a, b)) continue;
                    now.Add(pair);
                }
            }

            var before = touching;
            touching = now;
            foreach (var p in now)
            {
                string msg = before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                if (!Live(p.Key) || !Live(p.Value)) continue;
                Send(p.Key, msg, p.Value);
                if (!Live(p.Key) || !Live(p.Value)) continue;
                Send(p.Value, msg, p.Key);
            }
            foreach (var p in before)
            {
                if (now.Contains(p)) continue;
                Send(p.Key, "OnTriggerExit2D", p.Value);
                Send(p.Value, "OnTriggerExit2D", p.Key);
            }
        }
    }
}
