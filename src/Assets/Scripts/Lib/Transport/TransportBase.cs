/*
 * Base class for the transport components. Each component's Awake caches its sibling components
 * and a DamageTrigger from its children, so every part can reach the others through these fields.
 * The RequireComponent attributes make Unity add the sibling components when one is added.
 */
using UnityEngine;

namespace Assets.Scripts.Lib.Transport
{

[RequireComponent(typeof(Transport))]
[RequireComponent(typeof(TransportInteractable))]
[RequireComponent(typeof(TransportMovement))]
[RequireComponent(typeof(TransportActors))]
[RequireComponent(typeof(TransportNavigationObstacle))]
public class TransportBase : MonoBehaviour {
    [HideInInspector]
    public Transport transport;
    [HideInInspector]
    public TransportInteractable interactables;
    [HideInInspector]
    public TransportMovement movement;
    [HideInInspector]
    public TransportActors actors;
    [HideInInspector]
    public TransportNavigationObstacle navigationObstacle;
    [HideInInspector]
    public DamageTrigger damageTrigger;

    public void Awake()
    {
       
        transport = GetComponent<Transport>();
        interactables = GetComponent<TransportInteractable>();
        movement = GetComponent<TransportMovement>();
        actors = GetComponent<TransportActors>();
        navigationObstacle = GetComponent<TransportNavigationObstacle>();
        // Searches the children as well and can stay null; Transport checks for null before using
        // it.
        damageTrigger = GetComponentInChildren<DamageTrigger>();

    }
}

}
