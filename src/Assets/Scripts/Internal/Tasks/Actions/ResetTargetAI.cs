/*
 * Resets the AI of a character given on the blackboard. It fails when no character is set or when
 * that character's actor has no movement component.
 */
using Assets.Scripts.CharacterControllers;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Reset Target AI")]
    [Category("PartyHard2/Location Nodes")]
    public class ResetTargetAI : ActionTask
    {
        public BBParameter<CharacterBase> targetCharacter;
        private Actor actor;

        protected override void OnExecute()
        {
            if (targetCharacter.value == null)
            {
                EndAction(false);
                return;
            }

            actor = EpisodeControllerCharacters.GetActor(targetCharacter.value.gameObject);
            if (actor.movement == null)
            {
                EndAction(false);
                return;
            }

            actor.ai.Reset();
            // The parameterless EndAction reports success.
            EndAction();
        }
    }
}
