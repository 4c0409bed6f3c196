/*
 * Makes the target character's ActorAi use a new default FSM, passing true as the second argument.
 * A null target changes nothing, and the action still ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Set New Default Behavior")]
	[Category("PartyHard2")]
	public class SetNewDefaultBehavior : ActionTask

	{
		public NodeCanvas.StateMachines.FSM newBehavior;
		public BBParameter<CharacterBase> target;

		protected override void OnExecute()
		{
			if (target.value != null)
			{
				target.value.gameObject.GetComponent<ActorAi>().SetDefaultBehavior(newBehavior, true);
			}
			EndAction();
		}
	}
}
