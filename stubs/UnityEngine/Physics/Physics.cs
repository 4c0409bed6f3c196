// Stand-in of UnityEngine.Physics and RaycastHit: ray, sphere and box queries against the world AABBs of enabled colliders on active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    /// <summary>
    /// Fewer members than Unity's RaycastHit, which also offers rigidbody, triangleIndex,
    /// barycentric and texture coordinates.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        // Colliders that queries and the contact pass see: enabled, on active objects, in the mask.
        internal static List<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            var list = new List<Collider>();
            foreach (GameObject go in EngineLoop.s_Objects) // a query calls nothing back, so no copy of the scene's lists is needed
            {
                if (go.m_Destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component comp in go.m_Components)
                {
                    if (comp is Collider c && c.enabled && (triggers || !c.isTrigger))
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }

        // Moves a box of the given half size (zero for a ray) from the origin along the direction; hits sorted by distance.
        // Colliders that already hold the origin are not hit, as in Unity.
        internal static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, Vector3 half, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f)
            {
                return hits;
            }
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders(layerMask, q))
            {
                // Only the world AABB is tested, so a rotated box, capsule or wheel is hit on its
                // enclosing box, with an axis-aligned normal, not on its real surface as in Unity.
                Bounds b = c.bounds;
                Vector3 lo = b.min - half, hi = b.max + half;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = origin[i], d = dir[i];
                    if (Math.Abs(d) < 1e-9f)
                    {
                        miss = o < lo[i] || o > hi[i];
                        continue;
                    }
                    float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                    if (Math.Min(t1, t2) > tmin)
                    {
                        tmin = Math.Min(t1, t2);
                        axis = i;
                    }
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                }
                if (miss || axis < 0 || tmin < 0f || tmin > tmax || tmin > maxDistance)
                {
                    continue;
                }
                Vector3 n = Vector3.zero;
                n[axis] = dir[axis] > 0f ? -1f : 1f;
                hits.Add(new RaycastHit { point = b.ClosestPoint(origin + dir * tmin), normal = n, distance = tmin, collider = c });
            }
            // Hits come sorted by distance; Unity leaves the order of RaycastAll, SphereCastAll
            // and BoxCastAll results undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, maxDistance, Vector3.zero, layerMask, queryTriggerInteraction).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(Cast(origin, direction, maxDistance, Vector3.zero, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, maxDistance, Vector3.zero, layerMask, queryTriggerInteraction).ToArray();
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The sphere is swept as a cube of half size radius, so near the corners it reaches
            // what a real sphere would miss; Unity sweeps an actual sphere.
            return First(Cast(ray.origin, ray.direction, maxDistance, new Vector3(radius, radius, radius), layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, maxDistance, new Vector3(radius, radius, radius), layerMask, queryTriggerInteraction).ToArray();
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The rotated query box becomes its enclosing axis-aligned box before the sweep, so
            // once rotated it is larger than Unity's oriented box.
            return First(Cast(center, direction, maxDistance, Collider.Box(center, halfExtents, orientation).extents, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(center, direction, maxDistance, Collider.Box(center, halfExtents, orientation).extents, layerMask, queryTriggerInteraction).ToArray();
        }

        static List<Collider> Sphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q)
        {
            List<Collider> list = Colliders(layerMask, q);
            // Distance to the collider's AABB, not its shape, so the test can pass where Unity's
            // OverlapSphere finds no overlap.
            list.RemoveAll(c => c.bounds.SqrDistance(position) > radius * radius);
            return list;
        }

        static List<Collider> Box(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction q)
        {
            // The query box and the colliders are compared as axis-aligned boxes, wider than
            // Unity's oriented test whenever either is rotated.
            Bounds box = Collider.Box(center, halfExtents, orientation);
            List<Collider> list = Colliders(layerMask, q);
            list.RemoveAll(c => !c.bounds.Intersects(box));
            return list;
        }

        static int Fill(List<Collider> found, Collider[] results)
        {
            int n = Math.Min(found.Count, results.Length);
            found.CopyTo(0, results, 0, n);
            return n;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Sphere(position, radius, layerMask, queryTriggerInteraction).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Sphere(position, radius, layerMask, queryTriggerInteraction), results);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            return OverlapBox(center, halfExtents, Quaternion.identity);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Box(center, halfExtents, orientation, layerMask, queryTriggerInteraction).ToArray();
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Box(center, halfExtents, orientation, layerMask, queryTriggerInteraction).Count > 0;
        }

        // The contact pass skips a pair while it is ignored.
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            var key = new PhysicsWorld.Pair(collider1, collider2);
            if (ignore)
            {
                PhysicsWorld.ignored.Add(key);
            }
            else
            {
                PhysicsWorld.ignored.Remove(key);
            }
        }
    }
}
