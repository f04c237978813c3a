// Stand-in for Unity 4's physics data, without simulation: Rigidbody, colliders with bounds,
// Collision, WheelCollider and CharacterController (grounded as the host says), Physics.gravity
// and Physics.Raycast against enabled colliders' bounds, LayerMask. The host reports contacts.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }
        public float mass = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        // Without simulation a force is taken as one physics step's worth of velocity change.
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Force) force = force * (Time.fixedDeltaTime / mass);
            else if (mode == ForceMode.Impulse) force = force / mass;
            else if (mode == ForceMode.Acceleration) force = force * Time.fixedDeltaTime;
            // Velocity changes at the moment of the call, while Unity applies added forces during
            // the next physics step.
            velocity += force;
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
    }

    public class Collider : Component
    {
        bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>(); return null; }
        }
        protected virtual Vector3 LocalSize { get { return Vector3.one; } }
        protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        public Bounds bounds
        {
            get
            {
                var s = Vector3.Scale(LocalSize, transform.lossyScale);
                return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        protected override Vector3 LocalSize { get { return size; } }
        protected override Vector3 LocalCenter { get { return center; } }
    }

    public class WheelCollider : Collider
    {
        internal bool grounded = true;
        public bool isGrounded { get { return grounded && enabled; } }
    }

    public class CharacterController : Collider
    {
        internal bool grounded = true;
        internal Collider ground;
        bool rising;
        // As in Unity, grounded means touching the ground during the last move: moving up leaves it.
        public bool isGrounded { get { return grounded && !rising; } }
        // Moves the transform by motion; the host reports ground (and what it is), and standing on
        // the ground stops a downward move, which hits that collider in Unity's downward pass.
        public CollisionFlags Move(Vector3 motion)
        {
            var flags = CollisionFlags.None;
            rising = motion.y > 0;
            // Only a downward move is stopped here. Sideways and upward moves pass through
            // colliders, so Sides and Above are never set, while Unity's Move stops at those
            // colliders and reports them.
            if (grounded && motion.y < 0)
            {
                motion.y = 0; flags |= CollisionFlags.CollidedBelow;
                if (ground != null) Engine.Message(gameObject, "OnControllerColliderHit", new ControllerColliderHit
                    { collider = ground, normal = Vector3.up, moveDirection = Vector3.down });
            }
            transform.position += motion;
            return flags;
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            var dir = direction.normalized;
            float best = distance;
            bool found = false;
            foreach (var c in Engine.SceneObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                         .SelectMany(g => g.components.OfType<Collider>()))
            {
                if (!c.enabled || c.isTrigger) continue;
                float t;
                if (Slab(origin, dir, c.bounds, out t) && t <= best)
                {
                    best = t; found = true;
                    hitInfo = new RaycastHit { distance = t };
                }
            }
            return found;
        }

        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float hit)
        {
            float tmin = 0f, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float min = b.min[i], max = b.max[i];
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < min || o[i] > max) { hit = 0; return false; } continue; }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { hit = 0; return false; }
            }
            // A ray that starts inside a box hits at distance 0 here, while Unity's Raycast does
            // not report a collider the ray starts inside.
            hit = tmin;
            return true;
        }
    }
}
