/*
 * Gives a character a new FSM behavior through its ActorAi, or restores its starting behavior when
 * setStart is on. The character defaults to the agent. setStart takes priority and succeeds
 * without needing a behavior; otherwise a missing behavior fails the action.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Object = UnityEngine.Object;
using NodeCanvas.StateMachines;
namespace NodeCanvas.Tasks.Actions
{
    [Name("Switch Behavior Characters ")]
    [Category("PartyHard2/AI")]
    public class SwitchBehaviorCharacter : ActionTask
    {
        public BBParameter<CharacterBase> character;
        public BBParameter<NodeCanvas.StateMachines.FSM> behavior;
        public bool reset;
        public bool setStart;

        protected override void OnExecute()
        {
            if (character.isNull)
            {
                // Assigning a component replaces the parameter itself, so later runs of this task
                // reuse the agent's character.
                character = agent.gameObject.GetComponent<CharacterBase>();
            }
            if (setStart)
            {
                character.value.GetComponent<ActorAi>().ResetBehavior();
                EndAction(true);
                return;
            }
            if (behavior.isNull)
            {
                EndAction(false);
                return;
            }
            character.value.GetComponent<ActorAi>().SetNewBehavior(behavior.value, reset);
            EndAction(true);
        }
    }
}
