// Stand-in of UnityEngine.Collider and its shapes (Box, Capsule, Wheel, CharacterController): world AABBs from the transform.
using System;

namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool isTrigger;

        public Collider()
        {
            PhysicsWorld.EnsureRegistered();
        }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // The world axis-aligned box of the shape: local center and half size, scaled, rotated and placed by the transform.
        public Bounds bounds { get { return WorldBounds(); } }

        /// <summary>
        /// The box is computed even when the collider is disabled or its object inactive; Unity
        /// gives empty bounds then.
        /// </summary>
        internal virtual Bounds WorldBounds()
        {
            return Box(transform, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        }

        /// <summary>
        /// Both use the world AABB, so for a rotated box, a capsule or a wheel the point may lie
        /// off the shape; Unity's ClosestPoint follows the real shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        internal static Bounds Box(Transform t, Vector3 center, Vector3 half)
        {
            return Box(t.TransformPoint(center), Vector3.Scale(half, t.lossyScale), t.rotation);
        }

        internal static Bounds Box(Vector3 worldCenter, Vector3 half, Quaternion rotation)
        {
            Vector3 ax = rotation * new Vector3(half.x, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, half.y, 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, half.z);
            Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(worldCenter, ext * 2f);
        }

        internal static Bounds Sphere(Transform t, Vector3 center, float radius)
        {
            Vector3 s = t.lossyScale;
            float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Bounds(t.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }

        internal static Bounds Capsule(Transform t, Vector3 center, float radius, float height, int direction)
        {
            Vector3 half = new Vector3(radius, radius, radius);
            half[Mathf.Clamp(direction, 0, 2)] = Math.Max(height * 0.5f, radius);
            return Box(t, center, half);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds() { return Box(transform, center, size * 0.5f); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Bounds WorldBounds() { return Capsule(transform, center, radius, height, direction); }
    }

    /// <summary>
    /// Only point, normal and collider exist here; Unity's WheelHit also reports force, slip and
    /// direction values.
    /// </summary>
    public struct WheelHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
    }

    public class WheelCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float steerAngle;
        public float motorTorque;
        public float brakeTorque;

        internal override Bounds WorldBounds() { return Sphere(transform, center, radius); }

        // Revolutions per minute from the body's speed along the wheel's forward axis.
        public float rpm
        {
            get
            {
                Rigidbody rb = attachedRigidbody;
                if (rb == null || radius <= 0f)
                {
                    return 0f;
                }
                return Vector3.Dot(rb.velocity, Forward) / (2f * Mathf.PI * radius) * 60f;
            }
        }

        Vector3 Forward { get { return transform.rotation * Quaternion.Euler(0f, steerAngle, 0f) * Vector3.forward; } }

        // Fixed step: a grounded wheel pushes its body along its forward with motorTorque / radius; brakeTorque takes off speed along it.
        internal void Drive(float dt)
        {
            Rigidbody rb = attachedRigidbody;
            WheelHit hit;
            // No suspension spring or sideways friction is applied, so unlike Unity's wheel the
            // body is not held up nor kept from sliding sideways.
            if (!enabled || rb == null || rb.isKinematic || radius <= 0f || !GetGroundHit(out hit))
            {
                return;
            }
            Vector3 forward = Forward;
            rb.AddForce(forward * (motorTorque / radius));
            float along = Vector3.Dot(rb.velocity, forward);
            float slow = Mathf.Min(Mathf.Abs(along), brakeTorque / radius / (rb.mass > 0f ? rb.mass : 1f) * dt);
            rb.velocity -= forward * (Mathf.Sign(along) * slow);
        }

        // Casts down from the wheel's center over radius plus suspension, ignoring the vehicle's own colliders.
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default(WheelHit);
            Rigidbody own = attachedRigidbody;
            Vector3 origin = transform.TransformPoint(center);
            Vector3 down = transform.rotation * Vector3.down;
            foreach (RaycastHit h in Physics.Cast(origin, down, radius + suspensionDistance, Vector3.zero, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
            {
                if (h.collider == this || (own != null && h.collider.attachedRigidbody == own))
                {
                    continue;
                }
                hit.point = h.point;
                hit.normal = h.normal;
                hit.collider = h.collider;
                return true;
            }
            return false;
        }
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center = Vector3.zero;
        Vector3 m_Velocity;

        public Vector3 velocity { get { return m_Velocity; } }
        public bool isGrounded { get; private set; } = true;

        internal override Bounds WorldBounds() { return Capsule(transform, center, radius, height, 1); }

        // Moves the transform by the motion (no sliding against walls); the velocity is the motion over the frame time.
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            float dt = Time.deltaTime;
            m_Velocity = dt > 0f ? motion / dt : Vector3.zero;
            // Grounded and Below are reported whatever was touched, unlike Unity, which reports
            // what the move actually hit.
            isGrounded = true;
            return CollisionFlags.Below;
        }

        // Horizontal move at speed (units per second) over the frame; the vertical part is ignored as in Unity.
        public bool SimpleMove(Vector3 speed)
        {
            // No gravity is added here, unlike Unity's SimpleMove.
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
            m_Velocity = new Vector3(speed.x, 0f, speed.z);
            return isGrounded;
        }
    }
}
