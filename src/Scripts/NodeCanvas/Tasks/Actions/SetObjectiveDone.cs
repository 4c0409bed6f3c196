/*
 * Marks the target objective as done. A null target ends the action with failure when FailIfNull
 * is true and with success when it is false.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Set Objective Done")]
	[Category("PartyHard2")]
	public class SetObjectiveDone : ActionTask
	{
        public BBParameter<ObjectiveBase> target;
		public bool FailIfNull = true;

		protected override void OnExecute()
		{
			if (target.value == null)
			{
				EndAction(!FailIfNull);
				return;
			}

      target.value.SetDone();
			EndAction(true);
		}
	}
}
