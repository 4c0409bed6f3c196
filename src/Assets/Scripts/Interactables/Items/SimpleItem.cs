/*
 * Declares a plain item with no interactions of its own: the inventory use, world use and aim
 * builders all return null, so it offers no use or aim action.
 */
using UnityEngine;

namespace Interactables.Items
{
    public class SimpleItem : Interactables.Items.Base.Item
    {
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
