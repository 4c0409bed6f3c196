/*
 * Offers a single interaction that turns a carried dead body into a reanimated character after a
 * delay. The character stored by GetInteractions is reused by the callback, so the interaction
 * must be built before it is chosen. The callback checks the carried body, drops it at lyingPoint
 * and starts a timed coroutine. Only one body tagged both BOUNCER and REANIMATED may exist at a
 * time. When the delay ends, the coroutine revives the body, reports an achievement and, for a
 * BOUNCER, completes the objective and swaps its state machine.
 */
using Interactables.Base;
using UnityEngine;
using System;
using Ui;
using NodeCanvas.StateMachines;
using System.Collections;
using System.Collections.Generic;
using PigeonCoopToolkit.AllTheTags.Internal;
using Interactables.Traps;
using Interactables.Base.Interactions;
using System.Linq;
using Assets.Scripts.Controllers.Game.AchievementController;

namespace Interactables.Other
{
    public class BodyReanimatorInteractable : TrapBase, InteractionSource
    {
        public string reanimateBodyContextHelp;

        public float reanimateDelayTime = 1f;
        public Transform lyingPoint;
        public Transform standingPoint;

        public ObjectiveBase CompleteObjective;
        public FSM bouncerReanimateFSM;

        /// <summary>
        /// Set each time interactions are listed, and read by ReanimateBodyCallback to check the
        /// carrier and to show speech on the HUD.
        /// </summary>
        private CharacterBase currentUser;

        private DynamicLocalizedString iNeedBodyDLString;
        private DynamicLocalizedString iNeedDeadBodyDLString;
        private DynamicLocalizedString itsEnoughDLString;

        private string iNeedBody = "I need body";
        private string iNeedDeadBody = "I need a dead body";
        private string itsEnough = "One pumped up dead is enough for me.";

        public override void Awake()
		{
            // The base setup runs first, then the localized strings are built once here so later
            // calls only read their Value.
            base.Awake();
            io = GetComponent<InteractableObject>();
            contextHelpDLString = new DynamicLocalizedString(reanimateBodyContextHelp, Ui.LocalizationStrings.Category_Interactable);
            iNeedBodyDLString = new DynamicLocalizedString(iNeedBody, Ui.LocalizationStrings.Category_Interactable);
            iNeedDeadBodyDLString = new DynamicLocalizedString(iNeedDeadBody, Ui.LocalizationStrings.Category_Interactable);
            // Unlike the other strings, this one is looked up in the FSM category.
            itsEnoughDLString = new DynamicLocalizedString(itsEnough, Ui.LocalizationStrings.Category_FSM);
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            // Remembers which character asked, because the interaction callback only receives the
            // activator GameObject.
            currentUser = user;

            List<Interaction> buf = new List<Interaction>();
            buf.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.PICK_UP,
                     io,
                     ReanimateBodyCallback, 6));
            return buf;
        }

        private void ReanimateBodyCallback(GameObject activator, Interaction interaction)
        {
            // The first two checks give spoken feedback through the stored user; the checks after
            // them return silently.
            if (!currentUser.carrier.IsCarrying())
            {
                currentUser.hud.Say(iNeedBodyDLString.Value);
                return;
            }
            // A liftable with no health component passes this check and is then rejected below
            // without a message.
            if (currentUser.carrier.CurrentLiftable.characterHealth != null && !currentUser.carrier.CurrentLiftable.characterHealth.IsDead())
            {
                currentUser.hud.Say(iNeedDeadBodyDLString.Value);
                return;
            }
            CharacterCarrier carried = activator.GetComponent<CharacterCarrier>();
            if (carried == null)
            {
                return;
            }
            Liftable body = carried.CurrentLiftable;
            if (body == null)
            {
                return;
            }
            if (body.characterHealth == null)
            {
                return;
            }
            if (body.characterHealth.IsDead())
            {
                carried.Drop();
                body.gameObject.transform.position = lyingPoint.transform.position;
                // The body has already been dropped at lyingPoint at this point. If any actor
                // carries both BOUNCER and REANIMATED, the refusal line is spoken and the body
                // stays there unrevived.
                if (EpisodeController.instance.characters.GetAllActors().Count(a => a.gameObject.HasTag("BOUNCER") == true && a.gameObject.HasTag("REANIMATED") == true) > 0) {
                    currentUser.hud.Say(itsEnoughDLString.Value);
                } else {
                    StartCoroutine(ReanimateBodyTimer(body, activator));
                }
            }
            else
            {
                carried.Drop();
            }
        }

        private IEnumerator ReanimateBodyTimer(Liftable body, GameObject activator)
        {
            // Marks the trap used before the delay, so it is flagged for the whole wait.
            SetUsed(activator, true);
            yield return new WaitForSeconds(reanimateDelayTime);

            body.characterHealth.Reanimate();
            // The tag added here is what the count in ReanimateBodyCallback looks for, so it
            // blocks further reanimations of bouncers.
            body.gameObject.AddTag("REANIMATED");

            if (AchievementController.Instance != null)
            {
                AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.Reanimate);
            }

            if (CompleteObjective != null && body.gameObject.HasTag("BOUNCER") == true)
            {
                CompleteObjective.ShowTask();
                CompleteObjective.SetDone();
                // The FSMOwner is taken from the health component's object and switched to the
                // reanimated behaviour.
                body.characterHealth.GetComponent<FSMOwner>().SwitchBehaviour(bouncerReanimateFSM);
            }
        }
    }
}
