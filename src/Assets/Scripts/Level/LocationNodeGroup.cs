using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A group of location nodes (its children) that AI tasks draw a node from, optionally locking it for the actor.
public class LocationNodeGroup : MonoBehaviour
{
    private List<LocationNode> nodes;

    /// <summary>
    /// Children are collected once, on the first call; nodes added later are not seen.
    /// </summary>
    public List<LocationNode> GetNodes()
    {
        if (nodes == null)
        {
            nodes = GetComponentsInChildren<LocationNode>().ToList();
        }
        return nodes;
    }

    public LocationNode GetLocationNodeFromGroup(Actor lockBy = null)
    {
        // Null entries are skipped, which covers destroyed nodes.
        var free = GetNodes().Where(n => n != null && !n.IsLocked()).ToList();
        if (free.Count == 0)
        {
            return null;
        }

        var node = free[Random.Range(0, free.Count)];
        // When lockBy is given, the node is locked before it is returned.
        if (lockBy != null)
        {
            node.LockBy(lockBy, true);
        }
        return node;
    }
}
