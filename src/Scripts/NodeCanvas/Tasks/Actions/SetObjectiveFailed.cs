/*
 * Marks the target objective as failed by setting its state field directly. The action itself
 * fails only when no objective is set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;
namespace NodeCanvas.Tasks.Actions
{
	[Name("Set Objective Failed")]
	[Category("PartyHard2")]
	public class SetObjectiveFailed : ActionTask
	{
        public BBParameter<ObjectiveBase> target;

		protected override void OnExecute()
		{
			if (target.value == null)
			{
				EndAction(false);
				return;
			}

      target.value.currentState = ObjectiveBase.ObjectiveState.FAILED;
			EndAction(true);
		}
	}
}
