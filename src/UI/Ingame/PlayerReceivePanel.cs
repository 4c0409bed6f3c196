/*
 * Binds a follow helper among this object's children to the child transform named HudHook (1) on
 * one player character.
 */
using Interactables.Base;
using Ui;
using Ui.Ingame.Interactions;
using UnityEngine;
using UnityEngine.UI;
using Ui.Ingame.Objectives;

public class SetupInteractionPromptToFolowPlayer : MonoBehaviour
{

    public void Init(int playerID)
    {
        GameObject player = EpisodeController.instance.characters.GetPlayerCharacter(playerID).gameObject;

        if (player == null) return;

        // Transform.Find returns null when no such child exists, which leaves the helper with no
        // target.
        Transform hud = player.transform.Find("HudHook (1)");
        UiFollowWorldTransform uiFollow = GetComponentInChildren<UiFollowWorldTransform>();
        uiFollow.toFollow = hud;
    }
}
