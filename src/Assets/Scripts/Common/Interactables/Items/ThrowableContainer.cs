/*
 * Holds a fixed or unlimited number of throwables and spawns one fresh copy of
 * `throwableItemTemplate` per throw. `Init` copies `currentCount` into `chargesLeft`. Each use
 * then spends one charge, registers and positions the new copy at the player's drop hook, and
 * hands it the throw. The container destroys itself when the charges reach zero. The throw is
 * offered only while charges remain, the owner is aiming, and player character 0 is not driving.
 */
namespace Interactables.Items {
    using Assets.Scripts.Controllers;
    using Interactables.Base;
    using Interactables.Base.Interactions;
    using Interactables.Items.Base;
    using UnityEngine;
    
    public class ThrowableContainer : ThrowableItem {
        public bool infinityCharges = false;
        /// <summary>
        /// Starting charges. With the default of 2, the first throw leaves `chargesLeft` at 1 and
        /// the second leaves it at 0, which destroys the container.
        /// </summary>
        public int currentCount = 2;
        public ThrowableItem throwableItemTemplate;

        private ThrowableItem currentItem;

        private void Start() {
            Init();
        }

        protected void Init() {
            player = GetComponentInParent<PlayerCharacter>();
            itemType = ItemTypeE.ThrowableContainer;
            chargesLeft = currentCount;
        }

        protected override Interaction GetWorldUseInteraction() {
            return null;
        }

        private void InstantiateItem() {
            currentItem = Instantiate(throwableItemTemplate);
            EpisodeController.instance.interactables.RegisterInteractabe(currentItem.GetComponent<InteractableObject>());
            currentItem.transform.position = player.inventory.dropHook.position;
            currentItem.owner = player.inventory;
            currentItem.SetPlayerManually(player);
            currentItem.ThrowCallback(gameObject, null);
        }

        protected override Interaction GetInventoryUseInteraction() {
            if (chargesLeft <= 0) {
                return null;
            }
            // The driving check reads player character 0, not `player`.
            if (!player.input.GetAim() || EpisodeController.instance.characters.GetPlayerCharacter(0).animations.isDriving) {
                return null;
            }
            return new GenericInteraction(throwContextHelpDLString.Value, InteractionType.USE_ITEM, null, TrowableContainerInventoryInteraction, 0);
        }

        private void TrowableContainerInventoryInteraction(GameObject activator, Interaction nteraction) {
            // With `infinityCharges` the count never drops, so the destroy branch below is never
            // reached once a throw has been offered.
            if (!infinityCharges) {
                chargesLeft--;
            }
            // `InstantiateItem` already calls the copy's `ThrowCallback` once with the container
            // as activator. The interaction built below routes a second call through the actual
            // activator.
            InstantiateItem();
            GenericInteraction interaction = new GenericInteraction(throwContextHelpDLString.Value, InteractionType.USE_ITEM, null, currentItem.ThrowCallback);
            interaction.ActivateInteraction(activator);
            if (chargesLeft <= 0) {
                DestroyItem();
            }
        }
    }
}
