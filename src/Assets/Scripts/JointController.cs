/*
 * Tracks registered joint objects and rescans the active A* pathfinding graph once removing one
 * leaves the list empty.
 */
using UnityEngine;
using System.Collections.Generic;

public static class JointController
{
    static List<GameObject> jointList = new List<GameObject>();

    static public void RegisterJoint(GameObject obj)
    {
        // Duplicates are ignored, so each object counts once.
        if (!jointList.Contains(obj))
        {
            jointList.Add(obj);
        }
    }

    static public void SprintJoint(GameObject obj)
    {
        // Removing an object that was never registered still triggers a rescan if the list is
        // empty.
        jointList.Remove(obj);
        if (jointList.Count <= 0)
        {
            RescanAstar();
        }
    }
    
    static private void RescanAstar()
    {
        AstarPath.active.Scan();
    }

    /// <summary>
    /// Empties the list without a rescan.
    /// </summary>
    static public void ClearList()
    {
        jointList.Clear();
    }
}
