/*
 * Lets a user pull an actor standing in the trap's trigger onto the trap's position. Trigger
 * events arrive through the listener interface: the actor that entered is stored, and it is
 * cleared on exit unless a pull is running. An interaction is offered only while an actor is
 * stored. Using it makes the actor dance unless it lies or is unconscious, makes a carrying player
 * drop the load, and lets Update drag the actor to the trap and hand it to physics on arrival.
 */
using DranenorGames.CodeZapperUtils.RuntimeDebugTool.Debugger.Values;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Traps;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InvisiblePushNpcTrap : TrapBase, InteractionSource, InteractableTriggerCollisionListener
{
    private Actor actor;
    private bool moveActor;
    private float time;
    private bool inProgress;

    private void Awake()
    {
        base.Awake();
   
    }

    public IEnumerable<Interactables.Base.Interactions.Interaction> GetInteractions(CharacterBase user)
    {
        if (actor == null)
        {
            return new Interactables.Base.Interactions.Interaction[] { };
        }

        List<Interactables.Base.Interactions.Interaction> interactions = new List<Interactables.Base.Interactions.Interaction>();
        interactions.Add(new Interactables.Base.Interactions.GenericInteraction(this.contextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE, io, new Interactables.Base.Interactions.GenericInteraction.InteractionActivationCallback(PushActor)));

        return interactions;
    }

    private void PushActor(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
    {
        if (actor != null)
        {
            PrepareActorToDie(activator);
            SetUsed(activator, true);

        }
    }

    private void PrepareActorToDie(GameObject activator)
    {
        moveActor = true;
        inProgress = true;
        var sleep = actor.animations.anim.GetCurrentAnimatorStateInfo(0);
        // Reads layer 0 of the actor's animator; an actor in the Lay or Unconcioness state keeps
        // its current animation.
        if (!sleep.IsName("Lay"))
        {
            var sleep2 = actor.animations.anim.GetCurrentAnimatorStateInfo(0);
            if (!sleep2.IsName("Unconcioness"))
            {
                actor.animations.StartAction(CharacterAnimations.ActionAnimationId.DANCE);
            }
        }


        // The activator is dereferenced here, so the callback expects a non-null GameObject.
        PlayerCharacter pc = activator.GetComponent<PlayerCharacter>();
        if (pc != null)
        {
            if (pc.carrier.IsCarrying())
            {
                pc.carrier.ForceDrop();
            }


        }

    }
    private void Update()
    {
        if (actor != null)
        {

            if (moveActor)
            {

                Vector3 startPos = actor.transform.position;
                Vector3 endPos = gameObject.transform.position;
                // time grows by twice the frame time and each frame lerps from the actor's current
                // position; at 60 fps the first frame covers about 3% of the gap, and at time 1
                // (about 0.5 s) the actor lands on the trap.
                time += Time.deltaTime * 2f;

                actor.transform.position = Vector3.Lerp(startPos, endPos, time);
                // Distance is measured before this frame's move, so the stop happens the frame
                // after the actor is within 0.2 units; gravity and a non-kinematic body then take
                // over.
                if (Vector3.Distance(startPos, endPos) < 0.2f)
                {
                    moveActor = false;
                    time = 0f;
                    Rigidbody rigidbody = actor.GetComponent<Rigidbody>();
                    rigidbody.isKinematic = false;
                    rigidbody.useGravity = true;
                    inProgress = false;
  
                }

            }
        }
    }
    public void NotifiOnTriggerEnter(Collider other)
    {
        Debug.Log("NotifiOnTriggerEnter" + other.gameObject.name);

        Actor actor = EpisodeControllerCharacters.GetActor(other.gameObject);
        // Only an actor replaces the stored one, so the last actor to enter is the one pulled.
        if (actor != null)
        {
           this.actor = actor;
        }
    }
    public void NotifiOnTriggerExit(Collider other)
    {
        Actor actor = EpisodeControllerCharacters.GetActor(other.gameObject);
        // While a pull is in progress the actor stays stored even if it leaves the trigger.
        if (actor != null && !inProgress)
        {
            this.actor = null;
        }
    }
}
