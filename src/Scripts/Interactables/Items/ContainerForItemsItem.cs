/*
 * A world container that holds at most one item. Its world interaction switches between placing
 * the user's current item inside and handing the stored item back, depending on whether storedItem
 * is set. A stored item is hidden by moving it 100 units down and making its rigidbody kinematic,
 * and taking it reverses the kinematic flag.
 */
using Characters.Player;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;

namespace Interactables.Items
{
	public class ContainerForItemsItem : Item
	{
		private GameObject storedItem;

		protected override Interaction GetInventoryUseInteraction()
		{
			return null;
		}

		protected override Interaction GetWorldUseInteraction()
		{
			// The interaction is rebuilt each time it is requested, so the chosen callback follows
			// the current value of storedItem.
			if(storedItem==null)
			    return new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE, this.io, PlaceItemInContainer);
		    return new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE, this.io, TakeItemFromContainer);
		}

	    protected override Interaction GetInventoryUseAim()
		{
			return null;
		}

		void PlaceItemInContainer(GameObject activator, Interaction interaction)
		{
			var inventory = activator.GetComponent<CharacterInventory>();
			var item= inventory.GetCurrentItem();
			if (item == null)
				return;
			inventory.DropCurrentItem();
			storedItem = item.gameObject;
			storedItem.transform.position += new Vector3(0, -100, 0);
			storedItem.GetComponent<Rigidbody>().isKinematic = true;
		}

		void TakeItemFromContainer(GameObject activator, Interaction interaction)
		{
			var inventory = activator.GetComponent<CharacterInventory>();
			storedItem.GetComponent<Rigidbody>().isKinematic = false;
			inventory.TakeItem(storedItem.GetComponent<Item>());
			storedItem = null;
	    }
	}
}
