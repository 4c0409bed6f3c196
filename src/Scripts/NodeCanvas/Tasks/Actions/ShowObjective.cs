/*
 * Asks the target objective to show its task, failing when no objective is set and succeeding
 * otherwise.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;
namespace NodeCanvas.Tasks.Actions
{
	[Name("Show Objective")]
	[Category("PartyHard2")]
	public class ShowObjective : ActionTask
	{
		public BBParameter<ObjectiveBase> target;

		protected override void OnExecute()
		{
			if (target.value == null)
			{
				EndAction(false);
				return;
			}

			target.value.ShowTask();
			EndAction(true);
		}
	}
}
