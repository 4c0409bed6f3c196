// Stand-in of Unity's physics step and of Collision/ContactPoint: integrates rigidbodies, finds overlapping collider boxes and sends trigger/collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public float separation;
    }

    // What a receiver learns about the other side of a contact.
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;

        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    // Rules of the contact pass, once per fixed step after the scripts' FixedUpdate:
    // - non-kinematic rigidbodies move by their velocity (plus gravity), then boxes of enabled colliders on active objects are tested pairwise;
    //   pairs on the same object or the same rigidbody, and pairs given to Physics.IgnoreCollision, are skipped;
    // - a pair with a trigger counts when one side has a Rigidbody or is a CharacterController: OnTriggerEnter/Stay/Exit(Collider);
    // - a solid pair counts when one side has a non-kinematic Rigidbody: OnCollisionEnter/Stay/Exit(Collision), and the moving body
    //   is pushed out along the axis of least overlap (its velocity into the other is removed);
    // - Enter when a pair starts touching, Stay while it lasts, Exit when it parts or a collider is disabled or deactivated
    //   (not when a side is destroyed, as in Unity); messages go to the collider's object and its rigidbody's object if different.
    internal static class PhysicsWorld
    {
        internal struct Pair : IEquatable<Pair>
        {
            public readonly Collider a;
            public readonly Collider b;

            public Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

            public override bool Equals(object o) { return o is Pair p && Equals(p); }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
            }
        }

        internal static readonly HashSet<Pair> ignored = new HashSet<Pair>();
        static Dictionary<Pair, bool> s_Touching = new Dictionary<Pair, bool>();
        static bool s_Registered;

        internal static void EnsureRegistered()
        {
            if (!s_Registered)
            {
                s_Registered = true;
                EngineLoop.OnFixedUpdate += Step;
            }
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (go != null && go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components)
                    {
                        (c as WheelCollider)?.Drive(dt);
                    }
                    foreach (Component c in go.m_Components)
                    {
                        (c as Rigidbody)?.Integrate(dt);
                    }
                }
            }

            List<Collider> all = Physics.Colliders(Physics.AllLayers, QueryTriggerInteraction.Collide);
            var now = new Dictionary<Pair, bool>();
            var messages = new List<Action>();
            var bodies = new Rigidbody[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                bodies[i] = all[i].attachedRigidbody;
            }
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (a.gameObject == b.gameObject || (ra != null && ra == rb) || ignored.Contains(new Pair(a, b)))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool counts = trigger
                        ? ra != null || rb != null || a is CharacterController || b is CharacterController
                        : (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
                    if (!counts || !a.bounds.Intersects(b.bounds))
                    {
                        continue;
                    }
                    var key = new Pair(a, b);
                    bool enter = !s_Touching.ContainsKey(key);
                    now[key] = trigger;
                    if (trigger)
                    {
                        string name = enter ? "OnTriggerEnter" : "OnTriggerStay";
                        messages.Add(() => Send(a, name, b));
                        messages.Add(() => Send(b, name, a));
                    }
                    else
                    {
                        Collision ca = Contact(a, b, ra, rb), cb = Contact(b, a, rb, ra);
                        Resolve(ra, rb, ca.contacts[0].normal, -ca.contacts[0].separation);
                        string name = enter ? "OnCollisionEnter" : "OnCollisionStay";
                        messages.Add(() => Send(a, name, ca));
                        messages.Add(() => Send(b, name, cb));
                    }
                }
            }
            foreach (KeyValuePair<Pair, bool> old in s_Touching)
            {
                Collider a = old.Key.a, b = old.Key.b;
                if (now.ContainsKey(old.Key) || a == null || b == null)
                {
                    continue;
                }
                if (old.Value)
                {
                    messages.Add(() => Send(a, "OnTriggerExit", b));
                    messages.Add(() => Send(b, "OnTriggerExit", a));
                }
                else
                {
                    messages.Add(() => Send(a, "OnCollisionExit", Contact(a, b, a.attachedRigidbody, b.attachedRigidbody)));
                    messages.Add(() => Send(b, "OnCollisionExit", Contact(b, a, b.attachedRigidbody, a.attachedRigidbody)));
                }
            }
            s_Touching = now;
            foreach (Action m in messages)
            {
                m();
            }
        }

        // The collision as the receiver's side sees it: the other collider, the velocity relative to it and one contact whose normal
        // points from the other box toward the receiver along the axis of least overlap.
        static Collision Contact(Collider self, Collider other, Rigidbody selfBody, Rigidbody otherBody)
        {
            Bounds s = self.bounds, o = other.bounds;
            Vector3 n = Vector3.up;
            float least = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                float overlap = Math.Min(s.max[k], o.max[k]) - Math.Max(s.min[k], o.min[k]);
                if (overlap < least)
                {
                    least = overlap;
                    n = Vector3.zero;
                    n[k] = s.center[k] >= o.center[k] ? 1f : -1f;
                }
            }
            Vector3 v = (selfBody != null ? selfBody.velocity : Vector3.zero) - (otherBody != null ? otherBody.velocity : Vector3.zero);
            var cp = new ContactPoint { point = o.ClosestPoint(s.center), normal = n, separation = -least };
            return new Collision { collider = other, relativeVelocity = v, contacts = new[] { cp } };
        }

        // Pushes the moving bodies apart along the normal (pointing toward the first body) and removes their velocity into each other.
        static void Resolve(Rigidbody ra, Rigidbody rb, Vector3 normalTowardA, float depth)
        {
            bool moveA = ra != null && !ra.isKinematic, moveB = rb != null && !rb.isKinematic;
            float share = moveA && moveB ? 0.5f : 1f;
            if (moveA)
            {
                Push(ra, normalTowardA, depth * share);
            }
            if (moveB)
            {
                Push(rb, -normalTowardA, depth * share);
            }
        }

        static void Push(Rigidbody body, Vector3 normal, float depth)
        {
            body.transform.position = body.transform.position + normal * Math.Max(depth, 0f);
            float into = Vector3.Dot(body.velocity, normal);
            if (into < 0f)
            {
                body.velocity -= normal * into;
            }
        }

        static void Send(Collider self, string message, object arg)
        {
            if (self == null || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
