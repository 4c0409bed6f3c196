/*
 * Stops the line decal on the given drawer when one is set, then ends the action; a null drawer is
 * skipped.
 */
using Character.Abilites.Drawer;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Object = UnityEngine.Object;
using NodeCanvas.StateMachines;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Stop Decal")]
	[Category("PartyHard2/Location Nodes")]
	public class StopDecal : ActionTask
	{
		public BBParameter<Drawer> drawer;
		protected override void OnExecute()
		{
			if (drawer.value != null)
			{
				drawer.value.StopLineDecal();
			}

			EndAction();
		}
	}
}
