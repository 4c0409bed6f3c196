/*
 * Shows the remaining charges of the item held by an InventoryItemInfo ancestor, and sets that
 * info's isDisable flag from the charge count.
 */
using Ui.Ingame.CharacterPanel;
using UnityEngine;
using UnityEngine.UI;

public class ItemUseCounterUi : MonoBehaviour
{
    private Text countTxt;
    private CanvasGroup cg;
    private InventoryItemInfo inventoryItemInfo;
    
    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
        cg.alpha = 0;
        countTxt = GetComponentInChildren<Text>();
        countTxt.text = 1.ToString();
        inventoryItemInfo = GetComponentInParent<InventoryItemInfo>();
    }

    void Update()
    {
        // The counter shows only above one charge. At 3 it shows 3; at 1 it hides but keeps the
        // slot enabled; at 0 it hides and marks the slot disabled. With no item, isDisable is left
        // as it was.
        if (inventoryItemInfo.itemToShow != null &&  inventoryItemInfo.itemToShow.chargesLeft > 1)
        {
            cg.alpha = 1;
            countTxt.text = inventoryItemInfo.itemToShow.chargesLeft.ToString();
            inventoryItemInfo.isDisable = false;
        }
        else
        {
            if (inventoryItemInfo.itemToShow != null)
            {
                if (inventoryItemInfo.itemToShow.chargesLeft == 0)
                {
                    inventoryItemInfo.isDisable = true;
                } 
                else
                {
                    inventoryItemInfo.isDisable = false;
                }
            }
            cg.alpha = 0;
        }
    }
}
