/*
 * Alarm that sends every female-tagged character away through a shared state machine. The
 * interaction is offered only to non-player users while the trap is unused. Activating it marks
 * the trap used, and for each such character that resolves to an Actor it stops the AI, installs
 * leaveFSM and restarts the AI.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Episode.Controllers.Characters;
using Interactables.Base.Interactions;
using NodeCanvas.StateMachines;
using ParadoxNotion;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace Interactables.Traps
{
    public class PunchClubAlarmTrap : TrapBase, InteractionSource
    {
        public FSM leaveFSM;
        private IEnumerator delayedAction;

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            // Users tagged PLAYER never see the interaction, so only non-player users can raise
            // the alarm.
            if (isUsed || user.gameObject.HasTag("PLAYER"))
            {
                return new List<Interaction>();
            }
            var listInteraction = new List<Interaction>();

            listInteraction.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,
                ActivateAlarm));
            return listInteraction;
        }

        private void ActivateAlarm(GameObject activator, Interaction interactio)
        {
            SetUsed(activator, false);
            var targetWomen = (EpisodeController.instance.characters.GetAllCharactersWithTag("FEMALE"));
            foreach (var npc in targetWomen)
            {
                Actor actor = EpisodeControllerCharacters.GetActor(npc.gameObject);

                if (actor != null)
                {
                    actor.ai.StopAi();
                    actor.ai.SetNewBehavior(leaveFSM, false);
                    actor.ai.StartAi();
                }
            }
        }

        private IEnumerator DelayedAction(int delay, System.Action act, System.Action tickAct = null)
        {
            // Calls tickAct once per second for delay seconds, then act; a delay of zero or less
            // runs act on the coroutine's first step.
            for (int i = 0; i < delay; i++)
            {
                if (tickAct != null)
                    tickAct();
                yield return new WaitForSeconds(1);
            }
            if (act != null)
                act();
        }
    }
}
