// Stand-in of UnityEngine.Rigidbody and its enums: forces change the velocity, each fixed step integrates velocity and gravity into the transform.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public Vector3 centerOfMass;

        public Rigidbody()
        {
            PhysicsWorld.EnsureRegistered();
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        // The change of velocity a force gives over one fixed step, by mode.
        Vector3 Delta(Vector3 force, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: return force * (Time.fixedDeltaTime / m);
                case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
                case ForceMode.Impulse: return force / m;
                default: return force;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                velocity += Delta(force, mode);
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.rotation * force, mode);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
        }

        /// <summary>
        /// Unlike Unity, which turns torque into angular velocity through the body's inertia
        /// tensor, this stub divides torque by mass alone in the Force and Impulse modes.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                angularVelocity += Delta(torque, mode);
            }
        }

        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddTorque(new Vector3(x, y, z), mode);
        }

        /// <summary>
        /// Unity moves a body here during the next physics step and interpolates a kinematic one;
        /// this stub sets the transform's position at once.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        // Sweeps the body's colliders' box along the direction; hits on its own colliders are skipped.
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            Collider[] own = GetComponentsInChildren<Collider>();
            if (own.Length == 0)
            {
                return false;
            }
            Bounds b = own[0].bounds;
            foreach (Collider c in own)
            {
                b.Encapsulate(c.bounds);
            }
            foreach (RaycastHit h in Physics.Cast(b.center, direction, maxDistance, b.extents, Physics.AllLayers, queryTriggerInteraction))
            {
                if (h.collider.attachedRigidbody != this)
                {
                    hitInfo = h;
                    return true;
                }
            }
            return false;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                velocity += Physics.gravity * dt;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
            // No collisions are resolved here, unlike Unity: the body passes through other
            // colliders. No linear drag is applied either, as this stub has no drag setting.
            transform.position = transform.position + velocity * dt;

            angularVelocity = Vector3.ClampMagnitude(angularVelocity * Mathf.Clamp01(1f - angularDrag * dt), maxAngularVelocity);
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0f;
            float speed = angularVelocity.magnitude;
            if (speed > 1e-6f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * Mathf.Rad2Deg * dt, angularVelocity / speed) * transform.rotation;
            }
        }
    }
}
