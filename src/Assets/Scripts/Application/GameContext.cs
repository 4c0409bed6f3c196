/*
 * Tracks level progress as two in-memory lists of scene names, one for levels the player may enter
 * and one for levels already completed. MarkLevelFinished moves a name from the first list to the
 * second, and the two Is... queries test membership by exact string match.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameContext
{
    private List<string> availableLevels = new List<string>();
    private List<string> finishedLevels = new List<string>();

    public bool gameStarted;
    public int hubStateId;
    public int hubCheckpointStateId;

    private static string CONTEXT_SAVE_FILE_NAME = "context.gc";

    public GameContext()
    {
    }

    private void InitDefaults()
    {
        hubStateId = 0;
        gameStarted = false;
        SaveFields();
    }

    public void Load()
    {
    }

    public void Save()
    {
        SaveFields();
    }

    public void MarkLevelAvailable(string sceneName)
    {
        availableLevels.Add(sceneName);
    }

    public void MarkLevelFinished(string sceneName)
    {
        // Remove drops only the first matching entry and does nothing if the name was never marked
        // available. Add does not check for duplicates, so marking the same level twice stores it
        // twice.
        availableLevels.Remove(sceneName);
        finishedLevels.Add(sceneName);
    }

    public bool IsLevelAvailable(string sceneName)
    {
        return availableLevels.Contains(sceneName);
    }

    public bool IsLevelFinished(string sceneName)
    {
        return finishedLevels.Contains(sceneName);
    }

    private void SaveFields()
    {
    }

    private void LoadFields()
    {
    }
}
