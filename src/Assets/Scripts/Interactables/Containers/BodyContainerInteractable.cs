/*
 * Lets a character deposit a carried body into this container. GetInteractions records the asking
 * character and offers one USE interaction unless the attached Flamable is burning.
 * PutBodyCallback then checks capacity, carrying and the alive rule, and plays the open/close
 * animation. For a body it accepts, it plays a splash, publishes contained messages for a player
 * and removes the character from the game. It then decrements the capacity and bumps the container
 * through the tweener. When burning starts, OnStartBurning marks the interactable used and removes
 * its highlights and HUD.
 */
using System.Collections.Generic;
using UnityEngine;
using Interactables.Base.Interactions;
using Assets.Scripts.Audio;
using PigeonCoopToolkit.AllTheTags.Internal;
using Interactables.Traps;
using Ui;

namespace Interactables.Containers
{
    public class BodyContainerInteractable : TrapBase, InteractionSource
    {
        /// <summary>
        /// Remaining room for bodies. Each accepted deposit decrements it, and at zero or below the
        /// callback only says the full message.
        /// </summary>
        public int bodyCapasity = 5;
        public bool canBeAlive;
        private string iNeedBody = "I need body";
        private string iNeedDeadBody = "I need a dead body";
        private string containerIsFool = "This container is full";

        /// <summary>
        /// Set in GetInteractions and used by the callback for its spoken messages and carrying
        /// checks. The body itself is taken from the activator's CharacterCarrier.
        /// </summary>
        CharacterBase currentUser;
        Animation anim;
        DynamicLocalizedString iNeedBodyDLString;
        DynamicLocalizedString iNeedDeadBodyDLString;
        DynamicLocalizedString containerIsFullDLString;
        public bool copCar;

        Flamable flamable;

        public bool meetRequirement;

        BarrelBodyContainerTweener containerTweener;

        public void Awake()
        {
            // io and contextHelpDLString are not declared here, so they come from TrapBase. Its
            // setup runs first.
            base.Awake();

            anim = GetComponent<Animation>();
            flamable = GetComponent<Flamable>();
            if (flamable != null)
            {
                // This is an assignment, so it replaces any callback already stored in
                // OnStartBurning rather than adding to it.
                flamable.OnStartBurning = OnStartBurning;
            }

            iNeedBodyDLString = new DynamicLocalizedString(iNeedBody, LocalizationStrings.Category_Interactable);
            iNeedDeadBodyDLString = new DynamicLocalizedString(iNeedDeadBody, LocalizationStrings.Category_Interactable);
            containerIsFullDLString = new DynamicLocalizedString(containerIsFool, LocalizationStrings.Category_Interactable);

            containerTweener = this.GetComponent<BarrelBodyContainerTweener>();
        }

        void OnStartBurning()
        {
            io.isUsed = true;
            io.RemoveHighlights();
            GameObject.Destroy(io.hud);
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            currentUser = user;

            // A burning container offers no interactions.
            if (flamable != null && flamable.isBurning)
            {
                return new List<Interaction>();
            }

            var res = new List<Interaction>();
            res.Add(new GenericInteraction(
                contextHelpDLString.Value,
                InteractionType.USE,
                io,
                PutBodyCallback,
                6 // Bonus priority to prevent picking up involuntary other interactables
            ));

            return res;
        }


        void PutBodyCallback(GameObject activator, Interaction interaction)
        {
            if (currentUser == null)
                return;

            if (bodyCapasity <= 0)
            {
                currentUser.hud.Say(containerIsFullDLString.Value);
                return;
            }

            if (!currentUser.carrier.IsCarrying())
            {
                currentUser.hud.Say(iNeedBodyDLString.Value);
                return;
            }

            // Says the dead-body message when the carried character has health, is alive and
            // canBeAlive is false.
            if (currentUser.carrier.CurrentLiftable.characterHealth != null && !canBeAlive && !currentUser.carrier.CurrentLiftable.characterHealth.IsDead())
            {
                currentUser.hud.Say(iNeedDeadBodyDLString.Value);
            }

            if (anim != null)
                anim.Play("anim_garbageContainerOpenClose");
            
            // The deposit works on the activator's carrier. If there is no carrier, no carried
            // object, or no character health on that object, nothing further happens.
            CharacterCarrier caller = activator.GetComponent<CharacterCarrier>();
            if (caller == null)
                return;

            Liftable liftable = caller.CurrentLiftable;
            if (liftable == null)
                return;
            
            if(liftable.characterHealth == null)
                return;

            // Example: with canBeAlive false and a living body, the else branch runs and only
            // drops it. With canBeAlive true, any body with health is contained.
            if (liftable.characterHealth.IsDead() || canBeAlive)
            {
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Body_Splash, gameObject);

                // Messages are published only for an activator tagged PLAYER. When copCar is set,
                // the trunk message is sent in addition to the general one.
                if (AllTheTags.HasTag(activator, "PLAYER"))
                {
                    Messenger.episode.Publish(new BodyContainedMessage(EpisodeControllerCharacters.GetActor(liftable.gameObject)));
                    if(copCar)
                        Messenger.episode.Publish(new BodyContainedCopsTrunkMessage(EpisodeControllerCharacters.GetActor(liftable.gameObject)));
                }

                if (liftable != null)
                {
                    // The character is removed before caller.Drop, and capacity only goes down on
                    // this path. For example, bodyCapasity 1 becomes 0, and the next attempt gets
                    // the full message.
                    EpisodeController.instance.characters.RemoveFromGame(EpisodeControllerCharacters.GetActor(liftable.gameObject), true);
                    SetUsed(activator, true);
                    bodyCapasity--;

                    if (containerTweener != null)
                        containerTweener.StartTween();
                }

                caller.Drop();

            }
            else
            {
                caller.Drop();


            }
        }
    }
}
