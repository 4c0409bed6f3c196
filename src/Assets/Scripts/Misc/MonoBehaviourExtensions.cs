using UnityEngine;

public static class MonoBehaviourExtensions
{
    // Keeps the transform if set, else finds the child by name, else creates it at the local position.
    public static Transform FindOrCreateChildTransform(this GameObject go, string childName, ref Transform child, Vector3 localPosition = default(Vector3))
    {
        if (child != null) return child;

        child = go.transform.Find(childName);
        if (child == null)
        {
            child = new GameObject(childName).transform;
            child.SetParent(go.transform, false);
            child.localPosition = localPosition;
        }
        return child;
    }
}
