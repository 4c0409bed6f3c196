/*
 * Turns a cell of a 0..100 grid into a point on the level and moves an object there. Init sets the
 * grid's corners, and when the two corners are equal it spans the level's location nodes instead.
 * GetWorldPosition interpolates inside the corners and drops the point onto the ground with a
 * raycast. SetCorrectPosition places traps with a random right-angle turn, and warps enabled
 * navmesh agents before it sets the transform.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace Integrations.Twitch
{
    // Maps the viewers' map grid (0..100 on both axes) onto the level's ground.
    [Serializable]
    public class TwitchCoordsConverter
    {
        public const int GridSize = 100;

        public Vector3 min;
        public Vector3 max;

        public void Init(Vector3 mapMin, Vector3 mapMax)
        {
            min = mapMin;
            max = mapMax;
            // Equal corners enclose no area, so the corners are recomputed from the nodes.
            if (min == max) FitToLevel();
        }

        // Without configured corners the grid spans the level's location nodes.
        private void FitToLevel()
        {
            LocationNode[] nodes = UnityEngine.Object.FindObjectsOfType<LocationNode>();
            // With no nodes, the corners stay as they were given.
            if (nodes.Length == 0) return;
            min = max = nodes[0].transform.position;
            foreach (LocationNode node in nodes)
            {
                min = Vector3.Min(min, node.transform.position);
                max = Vector3.Max(max, node.transform.position);
            }
        }

        public Vector3 GetWorldPosition(int x, int z)
        {
            // For example, x = 25 gives fx = 0.25, a quarter of the way from min.x to max.x.
            // Values outside 0..100 are clamped to the edge.
            float fx = Mathf.Clamp(x, 0, GridSize) / (float)GridSize;
            float fz = Mathf.Clamp(z, 0, GridSize) / (float)GridSize;
            Vector3 position = new Vector3(Mathf.Lerp(min.x, max.x, fx), min.y, Mathf.Lerp(min.z, max.z, fz));
            RaycastHit hit; // the ground under the spot, not a character or prop standing on it
            // The ray starts 10 above the top corner and reaches 10 below the bottom one, so it
            // covers the whole height range. On a miss the point keeps min.y.
            float height = max.y - min.y + 10f;
            if (Physics.Raycast(new Vector3(position.x, max.y + 10f, position.z), Vector3.down, out hit, height + 10f, LayerMask.GetMask("Ground", "Environment")))
            {
                position.y = hit.point.y;
            }
            return position;
        }

        public void SetCorrectPosition(int x, int z, GameObject target, bool isTrap)
        {
            Vector3 position = GetWorldPosition(x, z);
            if (isTrap)
            {
                target.transform.position = position;
                // Integer Random.Range excludes its upper bound, so the turn is 0, 90, 180 or 270
                // degrees.
                target.transform.rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0, 4) * 90f, 0f);
                return;
            }
            NavMeshAgent agent = target.GetComponent<NavMeshAgent>();
            if (agent != null && agent.enabled)
            {
                // An enabled agent is warped so that its navmesh position matches the new spot as
                // well as its transform.
                agent.Warp(position);
            }
            target.transform.position = position;
        }
    }
}
