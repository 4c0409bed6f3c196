/*
 * Shows or hides an item's highlight object. Once Disable has run, SetHighlight(true) can no
 * longer show it.
 */
using UnityEngine;

public class ItemHighlight : MonoBehaviour
{
    public GameObject highlight;

    private bool isDisabled;

    public void SetHighlight(bool state)
    {
        if (highlight != null)
        {
            highlight.SetActive(state && !isDisabled);
        }
    }

    public void Disable()
    {
        SetHighlight(false);
        isDisabled = true;
        enabled = false;
    }
}
