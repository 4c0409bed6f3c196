/*
 * Builds a slash-separated path from the root down by recursing through parents, for example
 * "Root/Arm/Hand".
 */
using UnityEngine;

public static class TransfromExtensions
{
    public static string GetHierarchyAsString(this Transform t)
    {
        var ret = t.name;
        var parent = t.parent;

        if (parent != null)
            ret = parent.GetHierarchyAsString() + "/" + ret;

        return ret;
    }
}
