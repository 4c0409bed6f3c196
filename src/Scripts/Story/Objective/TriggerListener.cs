/*
 * Forwards trigger-enter events from the required BoxCollider to every subscribed delegate,
 * passing the entering GameObject. Nothing is sent while there are no subscribers.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TriggerListener : MonoBehaviour
{
    public delegate void OnEntered(GameObject go);

    public OnEntered subscribers;

    public void Subscrive(OnEntered onEntered)
    {
        subscribers += onEntered;
    }

    public void UnSubscrive(OnEntered onEntered)
    {
        subscribers -= onEntered;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(subscribers != null)
            subscribers(other.gameObject);
    }
}
