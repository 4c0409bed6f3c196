using UnityEngine;

namespace Interactables.Base.Interactions
{
    /// <summary>
    /// Lets another component forward its trigger enter and exit events to this listener.
    /// </summary>
    public interface InteractableTriggerCollisionListener
    {
        void NotifiOnTriggerEnter(Collider other);
        void NotifiOnTriggerExit(Collider other);
    }
}
