using UnityEngine;

public static class ComponentExtensions
{
    // The component of type T on the same object, added if it is not there yet.
    public static T GetOrCreateComponent<T>(this Component component) where T : Component
    {
        var existing = component.GetComponent<T>();
        return existing != null ? existing : component.gameObject.AddComponent<T>();
    }
}
