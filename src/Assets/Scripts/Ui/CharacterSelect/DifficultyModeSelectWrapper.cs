/*
 * Shows and cycles the difficulty choice on the character screen using two indices. difficultyMode
 * picks the label from values. difficultyModeExtended is the game mode written to the context and
 * the index of the preview sprite. OnShow must run before UpdateCurrentDifficulty, because OnShow
 * fills values.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.UI;

public class DifficultyModeSelectWrapper : MonoBehaviour
{
    public Text difficulty;
    public Image difficultyPreview;
    public Sprite[] difficultyImages;

    private int difficultyMode;
    private int difficultyModeExtended;
    private bool isMultiplayer;
    private List<string> values;

    public void OnShow()
    {
        isMultiplayer = AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer;
        // Single play starts from the save slot's stored mode, with CoopEasy replaced by Normal.
        // Multiplayer starts from the current game mode, with Hard replaced by Normal.
        if (!isMultiplayer)
        {
            difficultyMode = AppController.instance.saveGame.saveGameSlotController.GetActiveSaveGameData().DifficultyMode;
            if (AppController.instance.context.CurrentGameMode == AppControllerContext.GameModeE.CoopEasy)
            {
                difficultyMode = (int) AppControllerContext.GameModeE.Normal;
            }
            difficultyModeExtended = difficultyMode;
            values = AppController.instance.context.options.GetDiffcultyModeListSingleGame();
        }
        else
        {
            difficultyMode = (int)AppController.instance.context.CurrentGameMode;
            if (AppController.instance.context.CurrentGameMode == AppControllerContext.GameModeE.Hard)
            {
                difficultyMode = (int)AppControllerContext.GameModeE.Normal;
            }
            difficultyModeExtended = difficultyMode;
            values = AppController.instance.context.options.GetDiffcultyModeListCoopGame();
        }

        UpdateUi();
    }

    public void UpdateCurrentDifficulty()
    {
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);

        difficultyMode++;
        // Cycles through the list: stepping past the last label goes back to index 0.
        if (difficultyMode > values.Count - 1)
        {
            difficultyMode = 0;
        }

        difficultyModeExtended = difficultyMode;

        // In multiplayer the CoopEasy value is skipped, so the mode and sprite move one past it
        // while the label keeps the unshifted index.
        if (isMultiplayer && difficultyModeExtended == (int) AppControllerContext.GameModeE.CoopEasy)
        { 
            difficultyModeExtended++;    
        }

        AppController.instance.context.CurrentGameMode = (AppControllerContext.GameModeE)difficultyModeExtended;

        // Only single-player games write the choice into the active save slot.
        if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
        {
            AppController.instance.saveGame.saveGameSlotController.GetActiveSaveGameData().DifficultyMode = difficultyModeExtended;
        }

        UpdateUi();
    }

    private void UpdateUi()
    {
        difficulty.text = values[difficultyMode];
        difficultyPreview.sprite = difficultyImages[difficultyModeExtended];
    }
}
