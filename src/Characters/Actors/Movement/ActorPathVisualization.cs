/*
 * Draws the actor's current Seeker path with a LineRenderer on this object, finding ActorMovement
 * on a parent. After Start, Update redraws at most once per pathUpdatePeriod, copying each path
 * node's position into the line.
 */
using UnityEngine;

namespace Characters.Actors
{
    public class ActorPathVisualization : MonoBehaviour
    {
        private ActorMovement movement;
        private LineRenderer lineRenderer;
        public float pathUpdatePeriod;

        private float lastPathUpdate;

        private bool isInit;


        void Start()
        {
            movement = GetComponentInParent<ActorMovement>();
            lineRenderer = GetComponent<LineRenderer>();

            isInit = true;
        }

        void Update()
        {
            if(!isInit) return;

            if (Time.time > lastPathUpdate + pathUpdatePeriod)
            {
                UpdatePath();
            }
        }

        void UpdatePath()
        {
            // With no path, lastPathUpdate is not advanced, so the check repeats every frame until
            // a path exists.
            if (movement.Seeker.GetCurrentPath() == null) return;

            lineRenderer.positionCount = movement.Seeker.GetCurrentPath().path.Count;

            int i = 0;

            movement.Seeker.GetCurrentPath().path.ForEach(a =>
            {
                lineRenderer.SetPosition(i, (Vector3)a.position);
                i++;
            });

            lastPathUpdate = Time.time;
        }
    }
}
