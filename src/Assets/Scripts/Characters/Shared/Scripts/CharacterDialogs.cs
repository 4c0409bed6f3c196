/*
 * Adds a DialogPanelHook child, placed 4.4 units above the character, to the shared setup in Init.
 */
using UnityEngine;

public class CharacterDialogs : CharacterBase
{
    public DialogCharacter dialogCharacter;
    public Transform dialogPanelHook;

    public override void Init()
    {
        base.Init();
        gameObject.FindOrCreateChildTransform("DialogPanelHook", ref dialogPanelHook, 
            new Vector3(0f, 4.4f, 0f));
    }
}
