using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Integrations.Twitch
{
    // A patrol path for a viewer's partygoer: a loop through the level's location nodes nearest to where it was spawned.
    public static class TwitchPatrolPath
    {
        public const int NodesCount = 4;

        public static LocationNodePath Create(Vector3 position)
        {
            List<LocationNode> free = Object.FindObjectsOfType<LocationNode>()
                .Where(n => n.GetComponentInParent<LocationNodePath>() == null).ToList();
            if (free.Count == 0) return null;

            // Nearest node first, then always the nearest of the rest, so the loop does not cross itself much.
            var route = new List<LocationNode>();
            Vector3 from = position;
            while (route.Count < NodesCount && free.Count > 0)
            {
                LocationNode next = free.OrderBy(n => (n.transform.position - from).sqrMagnitude).First();
                free.Remove(next);
                route.Add(next);
                from = next.transform.position;
            }

            Location location = Location.GetParentLocation(route[0].transform);
            var pathObject = new GameObject("TwitchPatrolPath");
            pathObject.transform.SetParent(location != null ? location.transform : route[0].transform.parent, true);
            LocationNodePath path = pathObject.AddComponent<LocationNodePath>();
            for (int i = 0; i < route.Count; i++)
            {
                var nodeObject = new GameObject("TwitchPatrolNode_" + i);
                nodeObject.transform.SetParent(pathObject.transform, false);
                nodeObject.transform.position = route[i].transform.position;
                LocationNode node = nodeObject.AddComponent<LocationNode>();
                node.nodeType = route[i].nodeType;
                node.fraction = route[i].fraction;
            }
            return path;
        }
    }
}
