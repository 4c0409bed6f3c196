using UnityEngine;

// Marks a field that the inspector shows but does not let edit.
public class ReadOnlyAttribute : PropertyAttribute
{
}
