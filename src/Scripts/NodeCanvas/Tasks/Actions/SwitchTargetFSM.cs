/*
 * Gives the target character's actor a new FSM through its ai, always without reset. A missing
 * target, FSM or registered actor ends the action with failure when FailIfNull is true and with
 * success when it is false.
 */
using Assets.Scripts.Characters.CharacterActor.Ai;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Switch Target FSM")]
    [Category("PartyHard2")]
    public class SwitchTargetFSM : ActionTask
    {
        public BBParameter<CharacterBase> target;
        public BBParameter<FSM> FSM;
        public bool FailIfNull = true;

        protected override void OnExecute()
        {
            if (target.value == null || FSM.value == null)
            {
                EndAction(!FailIfNull);
                return;
            }

            Actor actor = EpisodeControllerCharacters.GetActor(target.value.gameObject);
            if (actor == null)
            {
                EndAction(!FailIfNull);
                return;
            }

            actor.ai.SetNewBehavior(FSM.value,false);
            EndAction(true);
        }
    }
}
