/*
 * An inventory item that, on pickup, starts the subway chase, shows the map and sets the holder's
 * disableXray flag, and on drop clears that flag and hides the map. Separately, Update adds up
 * frame time from Awake and, once the total passes 120 seconds, attaches an in-game UI pointer
 * with pointerIcon to the item. The pointer is created at most once, because pointerIsShow is
 * never reset.
 */
using UnityEngine;
using Interactables.Base.Interactions;

namespace Interactables.Items
{
    public class ItemGPSTracker : Base.Item
    {

        public Sprite pointerIcon;

        PlayerCharacter player;

        float timer;

        bool pointerIsShow = false;

        Ui.Ingame.PointerUi pointerTo;

        public override void Awake()
        {
            base.Awake();
            timer = 0;
        }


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

        protected override void OnPickupAnimationCallback(CharacterInventory inventory)
        {
            base.OnPickupAnimationCallback(inventory);

            SubwayController.Instance.StartChase();
            SubwayController.Instance.ShowMap();

            

            // DropCallback uses this field to clear disableXray, so the field is set only after a
            // pickup has completed.
            player = owner.GetComponent<PlayerCharacter>();

            player.actions.disableXray = true;

            // Picking the item up removes the pointer if it has already appeared. pointerIsShow
            // stays true, so Update will not create the pointer again.
            if (pointerIsShow)
            {
                Destroy(pointerTo);
            }


        }

        protected override void DropCallback(GameObject activator, Interaction interaction)
        {
            player.actions.disableXray = false;

            base.DropCallback(activator, interaction);
            SubwayController.Instance.HideMap();
        }

        void Update()
        {
            timer += Time.deltaTime;
            if(timer > 120 && pointerIsShow == false)
            {
                ShowPointer();
            }
        }


        void ShowPointer()
        {
            pointerIsShow = true;
            pointerTo = Ui.Ingame.IngameUi.instance.AddPointer(gameObject.transform, pointerIcon);
        }
    }
}
