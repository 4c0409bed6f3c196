/*
 * Moves the target transform to a position, read either as local to its parent or as world space
 * depending on PosType. A missing target just ends the action without moving anything.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;
namespace NodeCanvas.Tasks.Actions
{
	[Name("Set Position")]
	[Category("PartyHard2")]
	public class SetPosition : ActionTask
	{
		public enum PositionTypeE
		{
			Local,
			World
		}
		public BBParameter<Vector3> position;
		public BBParameter<Transform> target;
		public PositionTypeE PosType;
		protected override void OnExecute()
		{
			if (target != null && target.value != null)
			{
				if (PosType == PositionTypeE.Local)
				{
					target.value.transform.localPosition = position.value;
				}
				else
				{
					target.value.transform.position = position.value;
				}
			}
			EndAction();
		}
	}
}
