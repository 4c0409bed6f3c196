/*
 * Mirrors a CharacterInventory into a list of slot views and briefly shows the current item's
 * localized name. Init supplies the inventory and finds the child destroy animation; Update does
 * nothing until then. Each frame every slot receives its item and highlight flags, and a change of
 * the selected index fades the name in for 1.5 s, after which Update fades it out.
 */
using DG.Tweening;
using Interactables.Items.Base;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.CharacterPanel
{
    public class InventoryUi : MonoBehaviour
    {
        public CanvasGroup ItemNameCg;
        public Text ItemNameText;

        private CharacterInventory inventory;

        public List<InventoryItemInfo> items;

        private DestoryItemIconAnim destoryItemIconAnim;

        private int lastItemCount = -1;

        /// <summary>
        /// Starting at -1 makes the first Update count as a selection change, so the title shows at
        /// once.
        /// </summary>
        private int lastSelectedIndex = -1;

        private float timeToHideItemName;

        private bool IsItemNameShow = false;

        public void Init(CharacterInventory inventory)
        {
            this.inventory = inventory;
            this.destoryItemIconAnim = GetComponentInChildren<DestoryItemIconAnim>();
        }

        public void Update()
        {
            if (inventory == null)
            {
                return;
            }

            UpdateSelectedItem();

            if (timeToHideItemName < Time.timeSinceLevelLoad)
            {
                HideItemTitle();
            }
        }

        private void UpdateSelectedItem()
        {
            // items must hold at least as many entries as inventory.items, or the list indexer
            // throws.
            for (int i = 0; i < inventory.items.Length; i++)
            {
                Item it = inventory.items[i];
                items[i].itemToShow = it;
                items[i].isSelected = false;
                items[i].isCraftSelected = false;

                if (inventory.inventoryCraftController.inventorySlotToHighLight == i)
                {
                    items[i].isCraftSelected = true;
                }
            }
            // Set after the loop, because the loop clears isSelected on every slot.
            items[inventory.currentItemIndex].isSelected = true;

            if (lastSelectedIndex != inventory.currentItemIndex)
            {
                ShowItemTitle();
            }
            lastSelectedIndex = inventory.currentItemIndex;
        }

        void ShowItemTitle()
        {
            // An empty current slot hides the name instead of showing a blank label.
            if (inventory.GetCurrentItem() == null)
            {
                HideItemTitle();
                return;
            }

            ItemNameText.text = LocalizationStrings.Get(inventory.GetCurrentItem().ItemName, LocalizationStrings.Category_Interactable);

            // Uses level time to match the check in Update; the 0.3 s fade-in runs inside the 1.5
            // s window.
            timeToHideItemName = Time.timeSinceLevelLoad + 1.5f;

            DOTween.To(() => ItemNameCg.alpha, x => ItemNameCg.alpha = x, 1f, 0.3f);
            IsItemNameShow = true;
        }

        void HideItemTitle()
        {
            IsItemNameShow = false;
            DOTween.To(() => ItemNameCg.alpha, x => ItemNameCg.alpha = x, 0f, 0.3f);
        }

        public void DestroyIcon(int index, Sprite sprite)
        {
            // The slot's own position places the animation over the slot being emptied.
            var itemPos = items[index].GetComponent<RectTransform>().position;

            destoryItemIconAnim.DestroyIcon(itemPos, sprite);
        }

        public void Show(bool value)
        {
            var cg = GetComponent<CanvasGroup>();
            cg.alpha = value? 1f : 0f;
        }
    }
}
