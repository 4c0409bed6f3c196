/*
 * An item with no interactions: inventory use, aim and world use all return null, so holding it
 * offers no action through these hooks. It keeps a TrapBase reference field.
 */
using FMOD.Studio;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Interactables.Traps;
using UnityEngine;

namespace Interactables.Items
{
    public class HakerChipItem : Item
    {
        private TrapBase targetTrap;

        protected override Interaction GetInventoryUseInteraction()
        {
            return null;
        }

        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }
    }
}
