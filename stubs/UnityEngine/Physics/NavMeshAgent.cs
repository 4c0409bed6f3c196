// Stand-in of UnityEngine.AI.NavMeshAgent: walks the transform in a straight line toward the destination at its speed each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public bool isStopped;
        Vector3 m_Destination;
        [NonSerialized] bool m_HasPath;
        bool m_HasDestination;
        static bool s_Registered;

        public NavMeshAgent()
        {
            if (!s_Registered)
            {
                s_Registered = true;
                EngineLoop.OnUpdate += Tick;
            }
        }

        public Vector3 velocity { get; set; }
        public Vector3 destination { get { return m_HasDestination ? m_Destination : transform.position; } set { SetDestination(value); } }

        /// <summary>
        /// Always true; Unity returns false when the request fails, such as for an agent not on a
        /// navmesh.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            m_HasDestination = true;
            return true;
        }

        public void Resume() { isStopped = false; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_HasPath = false;
            velocity = Vector3.zero;
            return true;
        }

        void Walk(float dt)
        {
            if (!m_HasPath || isStopped || dt <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 from = transform.position;
            // Full speed from the first frame, with no acceleration or braking near the stop,
            // unlike Unity's agent.
            Vector3 to = Vector3.MoveTowards(from, m_Destination, speed * dt);
            m_HasPath = Vector3.Distance(to, m_Destination) > Mathf.Max(stoppingDistance, 1e-4f);
            velocity = (to - from) / dt;
            transform.position = to;
            Vector3 flat = new Vector3(to.x - from.x, 0f, to.z - from.z);
            if (flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            }
        }

        static void Tick()
        {
            var agents = new List<NavMeshAgent>();
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (go != null && go.activeInHierarchy)
                {
                    agents.AddRange(go.GetComponents<NavMeshAgent>());
                }
            }
            foreach (NavMeshAgent agent in agents)
            {
                if (agent.enabled)
                {
                    agent.Walk(Time.deltaTime);
                }
            }
        }
    }
}
