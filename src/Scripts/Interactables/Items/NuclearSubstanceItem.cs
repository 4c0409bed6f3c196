/*
 * Defines an item with no use action of its own: its inventory, world and aim interactions all
 * return null.
 */
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Traps;
using Interactables.Items.Base;
using Assets.Scripts.Characters;

namespace Interactables.Items {
	public class NuclearSubstanceItem : Item {

		private TrapBase targetTrap;

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
		{
			return null;
		}

		protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
		{
			return null;
		}

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
		{
			return null;
		}
	}
}
