/*
 * Evac target that puts a UI pointer on itself when enabled and hides itself at Start unless
 * disableOnStart is cleared.
 */
using Ui.Ingame;
using UnityEngine;

public class EvacZone : MonoBehaviour
{
    public Sprite pointerIcon;
    private PointerUi pointer;

    public void Start()
    {
        gameObject.SetActive(!disableOnStart);
    }

    public void OnEnable()
    {
        // Makes sure the UI exists before IngameUi is used.
        Ui.UiController.UiController.Ensure();

        // OnEnable runs before Start, so the pointer is created once even when Start then hides
        // the zone.
        if (pointer == null)
        {
           pointer = IngameUi.instance.AddPointer(transform, pointerIcon);
        }
    }

    public bool disableOnStart = true;
}
