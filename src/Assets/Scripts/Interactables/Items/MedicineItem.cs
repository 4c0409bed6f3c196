/*
 * An item with two target-specific uses, checked in order: poisoning a gas input vent with
 * gasEffect, or activating a flower trap. Either use consumes the owner's current inventory item.
 * Both interactions and their localized labels are built once in Awake and reused for every
 * lookup.
 */
using UnityEngine;
using Interactables.Base.Interactions;
using Interactables.Traps.Flower;
using Interactables.Traps.Gas;
using Ui;

namespace Interactables.Items
{
    public class MedicineItem : Base.Item
    {
        public GasEffect gasEffect;
        public string poisonVentContextHelp;
        public string feedFlowerContextHelp;

        ItemToInteractableInteraction<GasInputTrapInteractable> poisonVentInteraction;
        ItemToInteractableInteraction<FlowerTrapInteractable> feedFlowerInteraction;
        DynamicLocalizedString poisonVentContextHelpDLString;
        DynamicLocalizedString feedFlowerContextHelpDLString;
        public override void Awake()
        {
            base.Awake();
            poisonVentContextHelpDLString = new DynamicLocalizedString(poisonVentContextHelp, LocalizationStrings.Category_Interactable);
            feedFlowerContextHelpDLString = new DynamicLocalizedString(feedFlowerContextHelp, LocalizationStrings.Category_Interactable);

            // The labels are read from DynamicLocalizedString.Value only here, so their text is
            // fixed from Awake on.
            poisonVentInteraction = new ItemToInteractableInteraction<GasInputTrapInteractable>(poisonVentContextHelpDLString.Value, InteractionType.USE_ITEM, null, PoisonVent, 0, typeof(GasInputTrapInteractable));
            feedFlowerInteraction = new ItemToInteractableInteraction<FlowerTrapInteractable>(feedFlowerContextHelpDLString.Value, InteractionType.USE_ITEM, null, FeedFlower, 0, typeof(FlowerTrapInteractable));
        }

        void PoisonVent(GameObject activator, Interaction interaction, GasInputTrapInteractable gasInputTrapInteractable)
        {
            // Only vent poisoning publishes a UseItemMessage on the episode messenger, and it does
            // so before the poison is applied.
            Messenger.episode.Publish(new UseItemMessage(this));
            gasInputTrapInteractable.Poison(gasEffect);
            owner.inventory.ConsumeCurrentItem();
        }

        void FeedFlower(GameObject activator, Interaction interaction, FlowerTrapInteractable target)
        {
            target.Activate();
            // The owner's current item is consumed, which presumes the medicine is the selected
            // item when the use happens.
            owner.inventory.ConsumeCurrentItem();
        }

        protected override Interaction GetInventoryUseAim()
        {
            return null;
        }
        protected override Interaction GetInventoryUseInteraction()
        {
            // With ??, the vent interaction wins whenever both are available. The flower
            // interaction is offered only when the vent lookup returns null.
            return GetItemToTargetInteraction(poisonVentInteraction) ?? GetItemToTargetInteraction(feedFlowerInteraction);
        }
        protected override Interaction GetWorldUseInteraction()
        {
            return null;
        }
    }
}
