/*
 * Offers a USE interaction that sends the boss actor back to SubwayActorPool. GetInteractions
 * returns an empty list in two cases: when the player beacon has no other-line station, or when
 * the asking character is tagged PlayerCharacter. Otherwise it returns a single interaction, and
 * its callback calls ReturnBossActor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Interactables.Base.Interactions;

public class SubwayTransitToStation : MonoBehaviour
{
    public GameObject spawnPosition;

    public Interactables.Base.InteractableObject io;
    private BoxCollider collider;

    void Awake()
    {
        // Overwrites any InteractableObject assigned in the inspector with the one on this object.
        // The interaction is built around this reference.
        io = GetComponent<Interactables.Base.InteractableObject>();
        collider = GetComponent<BoxCollider>();
    }

    public IEnumerable<Interaction> GetInteractions(CharacterBase user)
    {
        if (SubwayController.Instance.playerBeacon.otherLineStation == null)
        {
            return new List<Interaction>();
        }

        if (user.gameObject.CompareTag("PlayerCharacter"))
        {
            return new List<Interaction>();
        }


        List<Interaction> interactions = new List<Interaction>();
        interactions.Add(new GenericInteraction("USE", InteractionType.USE, io, UseCallBack));

        return interactions;
    }

    void UseCallBack(GameObject activator, Interaction interaction)
    {
        ActivateInteraction();
    }

    void ActivateInteraction()
    {
        Debug.Log("SubwayTransitToStation");
        SubwayActorPool.Instance.ReturnBossActor();
    }
}
