/*
 * Forwards trigger enter and exit events from a child collider to the
 * InteractableTriggerCollisionListener found once in Start on this object or a parent. This lets a
 * trap react to a trigger placed on one of its children.
 */
using UnityEngine;
using Interactables.Base.Interactions;

public class InteractableChildTrigger : MonoBehaviour
{
    private InteractableTriggerCollisionListener triggerColliderListener;

    void Start()
    {
        // GetComponentInParent also checks this object itself before walking up the hierarchy.
        triggerColliderListener = GetComponentInParent<InteractableTriggerCollisionListener>();
        if (triggerColliderListener == null)
        {
            Debug.LogError("InteractableTriggerCollisionListener not found in " + gameObject.name);

        }
    }

    void OnTriggerEnter(Collider other)
    {
        triggerColliderListener.NotifiOnTriggerEnter(other);
    }

    void OnTriggerExit(Collider other)
    {     
        triggerColliderListener.NotifiOnTriggerExit(other);
    }
}
