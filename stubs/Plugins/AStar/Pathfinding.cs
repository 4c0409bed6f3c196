// Stand-in of the A* Pathfinding Project: a Seeker that answers each request, one frame later, with a straight path.
using System.Collections.Generic;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    void Awake()
    {
        active = this;
    }

    void OnDestroy()
    {
        if (active == this)
        {
            active = null;
        }
    }

    // There is no graph: paths are straight lines, so scans and graph updates have nothing to rebuild.
    public void Scan()
    {
    }

    public void UpdateGraphs(Bounds bounds)
    {
    }
}

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    // An obstacle that tells the graph to update where it stood when it goes away.
    public class DynamicGridObstacle : MonoBehaviour
    {
        public void OnDestroy()
        {
            var coll = GetComponent<Collider>();
            if (AstarPath.active != null && coll != null)
            {
                AstarPath.active.UpdateGraphs(coll.bounds);
            }
        }
    }

    public class GraphNode
    {
        public Vector3 position;
    }

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public List<GraphNode> path = new List<GraphNode>();
        public bool error;
        public string errorLog = "";
        internal readonly List<object> claimedBy = new List<object>();
        internal bool done;

        // A path is done once the seeker has computed it (or dropped it for a newer one).
        public bool IsDone()
        {
            return done;
        }

        public void Claim(object o)
        {
            if (!claimedBy.Contains(o))
            {
                claimedBy.Add(o);
            }
        }

        public void Error()
        {
            error = true;
        }

        public float GetTotalLength()
        {
            float length = 0f;
            for (int i = 1; i < vectorPath.Count; i++)
            {
                length += Vector3.Distance(vectorPath[i - 1], vectorPath[i]);
            }
            return length;
        }
    }

    public class StartEndModifier
    {
        public enum Exactness
        {
            Original,
            ClosestOnNode
        }

        public Exactness exactStartPoint = Exactness.ClosestOnNode;
        public Exactness exactEndPoint = Exactness.ClosestOnNode;
    }

    public class Seeker : MonoBehaviour
    {
        static readonly List<(Seeker seeker, Path path, Vector3 start, Vector3 end, OnPathDelegate callback)> pending = new List<(Seeker, Path, Vector3, Vector3, OnPathDelegate)>();

        /// <summary>
        /// This stub ignores startEndModifier, so paths always run exactly from start to end. The
        /// A* Pathfinding Project moves path ends according to these settings.
        /// </summary>
        public StartEndModifier startEndModifier = new StartEndModifier();

        Path currentPath;

        // Paths complete at the end of the frame in which they were asked for.
        static Seeker()
        {
            EngineLoop.OnUpdate += () =>
            {
                var done = pending.ToArray();
                pending.Clear();
                foreach (var p in done)
                {
                    p.path.done = true;
                    // A path replaced by a newer request, or whose Seeker was destroyed, is marked
                    // done but stays empty and gets no callback.
                    if (p.seeker != null && p.seeker.currentPath == p.path)
                    {
                        p.path.vectorPath.Add(p.start);
                        p.path.vectorPath.Add(p.end);
                        p.path.path.Add(new GraphNode { position = p.start });
                        p.path.path.Add(new GraphNode { position = p.end });
                        p.callback?.Invoke(p.path);
                    }
                }
            };
        }

        public Path StartPath(Vector3 start, Vector3 end)
        {
            return StartPath(start, end, null);
        }

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            currentPath = new Path();
            pending.Add((this, currentPath, start, end, callback));
            return currentPath;
        }

        public Path GetCurrentPath()
        {
            return currentPath;
        }

        public void ReleaseClaimedPath()
        {
            currentPath?.claimedBy.Remove(this);
        }
    }
}

namespace Pathfinding.Examples
{
    public class ExamplesPlaceholder
    {
    }
}

namespace Pathfinding.Util
{
    public class UtilPlaceholder
    {
    }
}

namespace Pathfinding.RVO.Sampled
{
    public class SampledPlaceholder
    {
    }
}
