/*
 * Lets a user push the nearest visible actor within 2 units. GetInteractions picks and stores the
 * target. PushActor makes the user drop what they carry, plays a dance action unless the victim is
 * lying or unconscious, and queues a PushableVictim aimed force units along pushVector's forward.
 * Update advances every enabled queued victim each frame and drops entries whose actor has died.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Interactables.Traps;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

public class PushVictimTrap : TrapBase, InteractionSource
{

    public Transform pushVector;
    public float force;

    List<PushableVictim> victimList = new List<PushableVictim>();
    CharacterBase currentUser;
    Actor victum;
    public IEnumerable<Interaction> GetInteractions(CharacterBase user)
    {
        // currentUser and victum are shared with PushActor, so the push acts on the target chosen
        // at the last GetInteractions call.
        currentUser = user;
        victum = GetTarget();
        if (victum == null)
        {
            return new List<Interaction>();
        }

        var listInteraction = new List<Interaction>();

        listInteraction.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, PushActor));
        return listInteraction;
    }

    void PushActor(GameObject activator, Interaction interaction)
    {
        currentUser.carrier.ForceDrop();
        if (victum != null)
        {
            PrepareActorToDie(victum);
        }
    }

    void PrepareActorToDie(Actor actor)
    {

        AnimatorStateInfo animInfo = actor.animations.anim.GetCurrentAnimatorStateInfo(0);
        if (!animInfo.IsName("Lay"))
        {
            if (!actor.animations.anim.GetCurrentAnimatorStateInfo(0).IsName("Unconcioness"))
            {
                actor.animations.StartAction(CharacterAnimations.ActionAnimationId.DANCE);
            }
        }

        Vector3 targetPos = actor.transform.position + pushVector.forward * force;
        victimList.Add(new PushableVictim(actor, targetPos));
    }

    void Update()
    {
        victimList.ForEach(a =>
        {
            if (a.enabled) a.UpdateThis();
        });
        // Entries stay in the list after arriving, with enabled false, and are removed only once
        // their actor dies.
        victimList.RemoveAll(a => a.actor.health.IsDead());
    }

    Actor GetTarget()
    {
        if (currentUser == null)
            return null;
        IEnumerable<Actor> victims = EpisodeController.instance.interactables.GetAllInteractableActorsInRange(
            currentUser.transform.position, 2);

        // The unsorted check first confirms that at least one actor is visible; only then are
        // actors sorted by distance so that the closest visible one is returned.
        if (victims.FirstOrDefault(CheckRaycast) != null)
        {
            victims = victims.OrderBy(ino => Vector3.Distance(currentUser.transform.position, ino.transform.position));
            return victims.FirstOrDefault(CheckRaycast);
        }
        else
        {
            return null;
        }
    }

    bool CheckRaycast(Actor actor)
    {
        // Actors whose ray points lie under 0.2 units apart count as visible without a raycast.
        if (Vector3.Distance(actor.raycastingPoint.position, currentUser.raycastingPoint.position) < 0.2f)
            return true;
        RaycastHit hit;
        return Physics.Raycast(currentUser.raycastingPoint.position,
                   actor.raycastingPoint.position - currentUser.raycastingPoint.position, out hit, 2) &&
               hit.collider.gameObject == actor.gameObject;
    }
}
