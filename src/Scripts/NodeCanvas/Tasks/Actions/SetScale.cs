/*
 * Sets the target transform's local scale to the given vector. With no target it does nothing and
 * still ends the action.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Object = UnityEngine.Object;
using NodeCanvas.StateMachines;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Set Scale")]
	[Category("PartyHard2")]
	public class SetScale : ActionTask
	{
		public BBParameter<Vector3> scale;
		public BBParameter<Transform> target;
		protected override void OnExecute()
		{
			if (target != null && target.value != null)
			{
				target.value.localScale = scale.value;
			}
			EndAction();
		}
	}
}
