/*
 * Trigger box that forwards objects on selected layers to enter and exit subscribers, and can list
 * everything currently inside it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

[RequireComponent(typeof(BoxCollider))]
public class ActiveZone : MonoBehaviour
{
    public LayerMask layerMask;
    public bool activated = true;

    /// <summary>
    /// Multicast delegates; they are null until someone subscribes, which the trigger handlers
    /// check before invoking.
    /// </summary>
    private OnEntered subscribersOnEnter;
    private OnEntered subscribersOnExit;

    public void Subscribe(OnEntered onEntered)
    {
        subscribersOnEnter += onEntered;
    }

    public void UnSubscrive(OnEntered onEntered)
    {
        subscribersOnEnter -= onEntered;
    }

    public void SubscribeExit(OnEntered onEntered)
    {
        subscribersOnExit += onEntered;
    }

    public void UnSubscribeExit(OnEntered onEntered)
    {
        subscribersOnExit -= onEntered;
    }

    void OnTriggerEnter(Collider other)
    {
        // The mask test holds only if the layer's bit is already in the mask: for layer 8, OR-ing
        // in 1 << 8 leaves the mask unchanged exactly when bit 8 was set.
        if(subscribersOnEnter != null && activated && layerMask == (layerMask | (1 << other.gameObject.layer)))
        {
            subscribersOnEnter(other.gameObject);
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        if(subscribersOnExit != null && activated && layerMask == (layerMask | (1 << other.gameObject.layer)))
        {
            subscribersOnExit(other.gameObject);
        }
    }

    /// <summary>
    /// Runs its own physics query against the box's world-space pose, so it ignores the activated
    /// flag and subscriptions. Abs keeps the extents positive under negative (mirrored) scale.
    /// </summary>
    public List<GameObject> GetAllObjectsInside()
    {
        var box = GetComponent<BoxCollider>();

        Vector3 scale = transform.lossyScale;
        Vector3 halfExtents = new Vector3(Mathf.Abs(box.size.x * scale.x)/2, Mathf.Abs(box.size.y * scale.y)/2, Mathf.Abs(box.size.z * scale.z)/2);
        
        Collider[] colliders =  Physics.OverlapBox(transform.TransformPoint(box.center), halfExtents, transform.rotation, layerMask);

        return colliders.Length > 0 ?  colliders.Select(c => c.gameObject).ToList() : new List<GameObject>();
    }

    public void Awake()
    {
        // Forces the box to be a trigger, so OnTriggerEnter and OnTriggerExit fire instead of a
        // physical collision.
        GetComponent<BoxCollider>().isTrigger = true;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 1, 1, activated ? 0.7f : 0.3f);
        var colliders = GetComponents<Collider>();
        foreach (var c in colliders)
            Gizmos.DrawCube (c.bounds.center, c.bounds.size);
    }

    public delegate void OnEntered(GameObject go);
}
