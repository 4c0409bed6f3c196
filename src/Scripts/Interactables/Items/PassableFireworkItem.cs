/*
 * Turns a carried firework into a rocket charge placed in the world at the item's spot. The
 * inventory interaction needs no target and is hidden from the over-player UI. Use destroys the
 * held item, then spawns the rocket and registers it.
 */
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Interactables.Traps;

namespace Interactables.Items {
	public class PassableFireworkItem : Item {

		public TrapBase rocketCharge;
		private Actor targetActor;

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
		{
			
			// No target is required, so the interaction is always available while the item is
			// held.
			Interactables.Base.Interactions.Interaction newInteraction = new TargetedInteraction<Actor>(useContextHelpDLString.Value,
			                                                                                            InteractionType.USE_ITEM, null, Use, 0, null);
			newInteraction.hideOverPlayerUI = true;
			return newInteraction;
		}

		protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
		{
			return null;
		}

		protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
		{
			return null;
		}

		private void Use(GameObject activator, Interactables.Base.Interactions.Interaction interaction, Actor target)
		{
			owner.animations.ShowPickupAnim();
			owner.DestoryCurrentItem();
			
			// The rocket keeps the item's x and z but is placed at a fixed height of 5, with the
			// prefab's own rotation.
			GameObject newRocket = (GameObject) Instantiate(rocketCharge.gameObject, new Vector3(transform.position.x, 5f, transform.position.z), rocketCharge.transform.rotation);
			// Registration makes the new rocket known to the interactables system so it can be
			// interacted with.
			EpisodeController.instance.interactables.RegisterInteractabe(newRocket.GetComponent<Interactables.Base.InteractableObject>());
		}
	}
}
