/*
 * Makes a character body carryable. GetInteractions offers a pick-up interaction when the body is
 * liftable and has no carrier, or a put-down interaction to the character carrying it. The
 * callbacks find a CharacterCarrier on the activator, play the matching sound and ask that carrier
 * to lift or drop. Awake caches sibling components and builds the localized prompts from the
 * inspector keys, so it must run before GetInteractions.
 */
using UnityEngine;

using Interactables.Base;
using Interactables.Base.Interactions;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using static Assets.Scripts.Audio.AudioBank;
using PigeonCoopToolkit.AllTheTags.Internal;

using Ui;

public class Liftable : MonoBehaviour, InteractionSource
{
    /// <summary>
    /// This auto-property defaults to false, so no interaction is offered until something sets it.
    /// </summary>
    public bool liftable { get; set; }
    public bool lifted { get; set; }

    public string liftContextHelp;
    public string dropContextHelp;

    public CharacterCarrier ownerCarrier;
    public CharacterHealth characterHealth;

    InteractableObject io;

    CharacterAnimations characterAnimator;
    
    DynamicLocalizedString liftContextHelpDLString;
    DynamicLocalizedString dropContextHelpDLString;

    private string liftText = "Lift the body";
    private string dropText = "Put the body down";

    public void Awake()
    {
        characterHealth = GetComponent<CharacterHealth>();
        io = GetComponent<InteractableObject>();
        characterAnimator = GetComponent<CharacterAnimations>();

        lifted = false;

        liftContextHelpDLString = new DynamicLocalizedString(liftContextHelp, LocalizationStrings.Category_Interactable);
        dropContextHelpDLString = new DynamicLocalizedString(dropContextHelp, LocalizationStrings.Category_Interactable);
    }

    public void ShowLifted()
    {
        characterAnimator.BecameLifted();
    }

    public void ShowLayDown()
    {
        characterAnimator.BecameUnLifted();
    }

    public IEnumerable<Interaction> GetInteractions(CharacterBase user)
    {
        var list = new List<Interaction>();

        if (!liftable)
        {
            return list;
        }

        // Lift is offered only while the body is not lifted and no carrier is recorded. Drop is
        // offered only to the user whose GameObject is the recorded carrier, so any other
        // character gets an empty list while the body is carried.
        if (!lifted && ownerCarrier == null)
        {
            list.Add(new GenericInteraction(liftContextHelpDLString.Value, InteractionType.PICK_UP, io, Lift));
        }

        else if (ownerCarrier != null && user.gameObject == ownerCarrier.gameObject)
        {
            list.Add(new GenericInteraction(dropContextHelpDLString.Value, InteractionType.PICK_UP, null, Drop));
        }
        return list;
    }

    void Lift(GameObject activator, Interaction interaction)
    {
        var carrier = activator.GetComponent<CharacterCarrier>();

        if (carrier)
        {
            AppController.instance.audio.PlayOneShot(AudioSample.Body_PickUp, activator.transform.position);

            // ownerCarrier is recorded only when the carrier accepts the lift; the pickup sound
            // plays even if the lift is refused.
            if (carrier.Lift(this))
            {
                ownerCarrier = activator.GetComponent<CharacterCarrier>();
            }

            // Picking up the body clears its REPORTED tag whenever the activator has a carrier,
            // whether or not the lift succeeds.
            if (AllTheTags.HasTag(gameObject, "REPORTED"))
            {
                AllTheTags.RemoveTag(gameObject, "REPORTED");
            }
        }
    }

    void Drop(GameObject activator, Interaction interaction)
    {
        var carrier = activator.GetComponent<CharacterCarrier>();

        if (carrier)
        {
            AppController.instance.audio.PlayOneShot(AudioSample.Body_PutDown, activator.transform.position);
            carrier.Drop();
        }
    }

    /// <summary>
    /// Lets other code force the recorded carrier to drop the body; it does nothing when no carrier
    /// is recorded.
    /// </summary>
    public void ForceCarrierToDrop()
    {
        if (ownerCarrier != null)
        {
            ownerCarrier.Drop();
        }
    }
}
