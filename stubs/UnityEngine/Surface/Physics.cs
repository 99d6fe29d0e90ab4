// Stands in for the engine's physics: bodies and colliders keep their settings, nothing moves, and no query hits anything but a ray cast on one collider (its bounds); colliders that meet get their contact messages (Physics).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }
    public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void Sleep() { velocity = Vector3.zero; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool fixedAngle { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyInterpolation2D interpolation { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0f, 0f, value); } }
        public void Sleep() { velocity = Vector2.zero; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Bounds LocalBounds { get { return new Bounds(); } }
        public Bounds bounds
        {
            get
            {
                Bounds lb = LocalBounds;
                Transform t = transform;
                if (t == null) return lb;
                Vector3 s = lb.size, ls = t.lossyScale;
                return new Bounds(t.TransformPoint(lb.center), new Vector3(Mathf.Abs(s.x * ls.x), Mathf.Abs(s.y * ls.y), Mathf.Abs(s.z * ls.z)));
            }
        }
        // the ray against the collider's bounds (the slab test): the nearest point it enters them, within maxDistance
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Bounds b = bounds; Vector3 o = ray.origin, d = ray.direction, mn = b.min, mx = b.max;
            // With near starting at zero, a ray that begins inside the bounds hits at its own
            // origin with distance 0, whereas Unity reports no hit for a collider the ray starts
            // inside; the hit's normal is always left zero here.
            float near = 0f, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2)); far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far) return false;
            }
            hitInfo = new RaycastHit { point = o + d * near, distance = near, collider = this };
            return true;
        }
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds; Vector3 mn = b.min, mx = b.max;
            return new Vector3(Mathf.Clamp(position.x, mn.x, mx.x), Mathf.Clamp(position.y, mn.y, mx.y), Mathf.Clamp(position.z, mn.z, mx.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// Bounds stretch with each axis of the scale: radius 0.5 under scale (2, 1, 1) gives a box
        /// of size (2, 1, 1), while Unity scales a sphere by its largest axis, here to size (2, 2,
        /// 2).
        /// </summary>
        internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
    }

    /// <summary>
    /// With no LocalBounds of its own, its bounds are a zero-size box at the transform's position
    /// whatever radius, height and center say, unlike Unity, whose capsule bounds enclose the
    /// capsule.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(); } }
    }

    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 center { get; set; }
        public Vector2 offset { get { return center; } set { center = value; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public Vector2 center { get; set; }
        public Vector2 offset { get { return center; } set { center = value; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public ContactPoint2D[] contacts { get; internal set; } = new ContactPoint2D[0];
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    // Contacts: once a physics step, two enabled colliders (one of them on a rigidbody) whose bounds meet get OnCollisionEnter, then
    // OnCollisionStay while they meet and OnCollisionExit when they part, with one contact point between them; nothing moves or pushes.
    public class Physics
    {
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            List<Collider> cols = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy) foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) { cols.Add(c); bodies.Add(c.attachedRigidbody); }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            bool any = bodies.Exists(x => (object)x != null);
            for (int i = 0; any && i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // A kinematic body still counts here, whereas Unity sends collision messages
                    // only when one of the two colliders has a non-kinematic rigidbody.
                    if ((object)bodies[i] == (object)bodies[j]) continue;	// both on none, or on the same body
                    Bounds ba = a.bounds, bb = b.bounds;
                    Vector3 d = ba.center - bb.center, e = ba.extents + bb.extents;
                    if (Mathf.Abs(d.x) > e.x || Mathf.Abs(d.y) > e.y || Mathf.Abs(d.z) > e.z) continue;
                    now.Add((a, b));
                    string phase = s_touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                    Send(a, b, phase); Send(b, a, phase);
                }
            foreach ((Collider a, Collider b) in s_touching)
                if (!now.Contains((a, b)) && a && b) { Send(a, b, "OnCollisionExit"); Send(b, a, "OnCollisionExit"); }
            s_touching = now;
        }

        static void Send(Collider self, Collider other, string phase)
        {
            Vector3 p = (self.bounds.center + other.bounds.center) * 0.5f;
            Collision c = new Collision { collider = other, contacts = new[] { new ContactPoint { point = p, normal = (self.bounds.center - other.bounds.center).normalized, thisCollider = self, otherCollider = other } } };
            Engine.Send(self.gameObject, phase, c);
        }
    }

    public class Physics2D
    {
        static readonly HashSet<int> s_ignored = new HashSet<int>();
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
        /// <summary>
        /// The pair is kept under one key for either order (layers 3 and 9 give 3 * 32 + 9 = 105),
        /// but nothing here reads it, unlike Unity, where it stops those layers colliding.
        /// </summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore) { int k = System.Math.Min(a, b) * 32 + System.Math.Max(a, b); if (ignore) s_ignored.Add(k); else s_ignored.Remove(k); }
    }

    public struct LayerMask
    {
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        int m_mask;
        public int value { get { return m_mask; } set { m_mask = value; } }
        public static implicit operator int(LayerMask m) { return m.m_mask; }
        public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.m_mask = i; return m; }
        /// <summary>
        /// Only the built-in layers have names; the rest answer an empty string, where Unity
        /// returns the names set in the project.
        /// </summary>
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_names[layer] : ""; }
    }
}
