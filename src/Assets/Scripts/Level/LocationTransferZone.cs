/*
 * Trigger box with an entry point stored as an offset from the transform.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class LocationTransferZone : MonoBehaviour
{
    public Vector3 entrancePoint;
    public bool activated = true;

    public void Awake()
    {
        GetComponent<BoxCollider>().isTrigger = true;
    }

    /// <summary>
    /// The offset is added in world axes, without the transform's rotation or scale.
    /// </summary>
    public Vector3 GetEntrancePoint()
    {
        return transform.position + entrancePoint;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 1, activated ? 0.7f : 0.2f);
        Gizmos.DrawWireSphere(transform.position + entrancePoint, 5f);
        // The sphere above is drawn in world space; only the cube after this uses local space.
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
    }
}
