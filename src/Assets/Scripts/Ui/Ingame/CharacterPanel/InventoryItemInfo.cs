/*
 * Draws one inventory slot each frame from fields that the owning inventory view sets: the item's
 * icon (disabled when the slot is empty), a selection highlight, a craft highlight and a dimmed
 * icon when disabled. Awake caches the icon's canvas group and starts the craft highlight
 * invisible.
 */
using Interactables.Items.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.CharacterPanel
{
    public class InventoryItemInfo : MonoBehaviour
    {
        [HideInInspector]
        public Item itemToShow;

        public Image itemIcon;

        [HideInInspector]
        public bool isSelected;
        [HideInInspector]
        public bool isCraftSelected;
        [HideInInspector]
        public bool isDisable;

        public CanvasGroup selectorCG;
        public CanvasGroup craftSelectorCG;

        private CanvasGroup iconCG;

        void Awake()
        {
            if (craftSelectorCG != null)
            {
                craftSelectorCG.alpha = 0f;
            }

            iconCG = itemIcon.GetComponent<CanvasGroup>();
        }

        public void Update()
        {
            if (itemToShow != null)
            {
                itemIcon.enabled = true;
                itemIcon.sprite = itemToShow.iconSprite;
            }
            else
            {
                itemIcon.enabled = false;
            }

            // A factor of 0.5 halves the gap each frame, e.g. an alpha of 0 moves to 0.25, 0.375,
            // 0.4375 toward 0.5.
            selectorCG.alpha = Mathf.Lerp(selectorCG.alpha, isSelected ? 0.5f : 0.0f, 0.5f);

            if (isDisable)
            {
                iconCG.alpha = 0.1f;
            }
            else
            {
                iconCG.alpha = 1f;
            }

            // The normal selection takes precedence, so a slot never shows both highlights at
            // once.
            if (isSelected)
            {
                isCraftSelected = false;
            }
            craftSelectorCG.alpha = Mathf.Lerp(craftSelectorCG.alpha, isCraftSelected ? 0.5f : 0.0f, 0.5f);
        }
    }
}
