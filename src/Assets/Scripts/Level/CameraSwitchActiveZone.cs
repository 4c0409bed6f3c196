/*
 * Trigger that switches the episode's camera to a given handler while an object on a selected
 * layer is inside, and releases that handler when the object leaves.
 */
using UnityEngine;

public class CameraSwitchActiveZone : MonoBehaviour
{
    public LayerMask layerMask;
    public CameraHandler cameraHandler;
    public bool activated = true;

    void OnTriggerEnter(Collider other)
    {
        if (cameraHandler != null && activated && layerMask == (layerMask | (1 << other.gameObject.layer)))
        {
            EpisodeController.instance.cameras.ActivateCameraHandler(cameraHandler);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Exit ignores activated, so a handler switched on earlier is still released if the zone
        // was deactivated while the object was inside.
        if (cameraHandler != null && layerMask == (layerMask | (1 << other.gameObject.layer)))
        {
            EpisodeController.instance.cameras.DeactivateCameraHandler(cameraHandler);
        }
    }

    public void Awake()
    {
        // No RequireComponent here; a BoxCollider must already be on the object.
        GetComponent<BoxCollider>().isTrigger = true;
    }

    void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = new Color(0.2f, 0.2f, 0.2f, activated ? 0.2f : 0.1f);
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
    }
}
