using UnityEngine;

// A path through location nodes (its children, in order); each call gives the next node, wrapping around.
public class LocationNodePath : MonoBehaviour
{
    public bool loop = true;

    private LocationNode[] nodes;
    /// <summary>
    /// Starts at -1 so the first call returns the first child.
    /// </summary>
    private int current = -1;

    public LocationNode GetNextLocationNode()
    {
        if (nodes == null)
        {
            nodes = GetComponentsInChildren<LocationNode>();
        }
        if (nodes.Length == 0)
        {
            return null;
        }

        if (current < nodes.Length - 1)
        {
            current++;
        }
        else if (loop)
        {
            current = 0;
        }
        return nodes[current];
    }
}
