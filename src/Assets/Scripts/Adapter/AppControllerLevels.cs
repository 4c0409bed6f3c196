/*
 * Holds the ordered level metadata and the player's place in the campaign, and turns a level
 * completion into unlocked levels and a next level to play. Init loads both lists from Resources,
 * sorted by index. A completion then flows from CompleteCurrentLevel to the save game's
 * SetLevelComplete and on to UpdateAvailableLevels, which unlocks levels, picks the next level and
 * saves. CheckFinalLevelMainCampaign runs after that and can replace the next level with a credits
 * level. LoadSelectedLevel then starts the chosen level, either directly or through its cutscene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Ui.LevelSelect;
using Ui.LevelSelect;
using Ui.UiController;
using UnityEngine;

public class AppControllerLevels : AppControllerBase {

    public List<LevelMeta> levelMetaList;
    public List<LevelMeta> creditsLevelMetaList;
    public LevelMeta CurrentLevelToPlay;
    /// <summary>
    /// Set only by CompleteCurrentLevel. UpdateAvailableLevels uses its nextSceneName to choose the
    /// following level.
    /// </summary>
    private LevelMeta PrevLevelToPlay;
    
    public bool skipCutsceneVideo = false;

    /// <summary>
    /// Unlocks levels in two passes: first every level with a non-zero defaultAvailable, then the
    /// next scene of every completed level. A completed level whose nextSceneName is X unlocks the
    /// level whose sceneName is X. With no current save data, the method returns without unlocking
    /// or saving anything.
    /// </summary>
    public void UpdateAvailableLevels() {
        Debug.Log("UpdateAvailableLevels");
        var saveGameData = AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData();
        if ( saveGameData == null ) return;
        
        foreach ( var level in levelMetaList ) {
            if ( level.defaultAvailable == 0 ) continue;
            saveGameData.AddAvailableLevel(level);
        }

        foreach ( var level in levelMetaList ) {
            // An empty nextSceneName marks a level that unlocks nothing.
            if ( saveGameData.IsLevelCompleted(level.index) && !level.nextSceneName.Equals(string.Empty) ) {
                var newLevel = GetLevelMetaBySceneName(level.nextSceneName);
                saveGameData.AddAvailableLevel(newLevel);
            }
        }

        if ( PrevLevelToPlay != null ) {
            // After a completion, the next level becomes current. A next scene name that matches
            // no entry ends up as the first level, through the fallback in
            // GetLevelMetaBySceneName.
            CurrentLevelToPlay = GetLevelMetaBySceneName(PrevLevelToPlay.nextSceneName);
        }
        
        AppController.instance.saveGame.Save();
    }
    
    /// <summary>
    /// Linear search by exact scene name. When nothing matches, it logs an error and returns the
    /// first level instead of null. First throws if the list is empty.
    /// </summary>
    public LevelMeta GetLevelMetaBySceneName(string sceneName) {
        foreach ( var levelMeta in levelMetaList ) {
            if ( levelMeta.sceneName.Equals(sceneName) )
                return levelMeta;
        }

        Debug.LogError("Level meta with scene name "+sceneName+" not found");
        return levelMetaList.First();
    }

    public void Init() {
        // Sorting by index matters because the fallbacks take the first element, and the credits
        // list is read by positions 0 and 1.
        levelMetaList = Resources.LoadAll<LevelMeta>("LevelMeta").ToList();
        levelMetaList = levelMetaList.OrderBy(l => l.index).ToList();

        creditsLevelMetaList = Resources.LoadAll<LevelMeta>("LevelMetaCredits").ToList();
        creditsLevelMetaList = creditsLevelMetaList.OrderBy(l => l.index).ToList();
    }

    public LevelMeta GetCurrLevelMeta() {
        return CurrentLevelToPlay;
    }

    /// <summary>
    /// Order matters here. PrevLevelToPlay is recorded and CurrentLevelToPlay cleared before
    /// SetLevelComplete, because that call leads to UpdateAvailableLevels, which sets the next
    /// level from PrevLevelToPlay.
    /// </summary>
    public void CompleteCurrentLevel() {
        var sceneName = AppController.instance.levels.CurrentLevelToPlay.sceneName;
        PrevLevelToPlay = CurrentLevelToPlay;
        AppController.instance.levels.CurrentLevelToPlay = null;
        AppController.instance.saveGame.SetLevelComplete(sceneName);

        CheckFinalLevelMainCampaign();        
    }

    /// <summary>
    /// Acts only after the level with index 14 and overrides the next level UpdateAvailableLevels
    /// chose. Credits entry 0 is chosen when corruption points exceed drug points, and entry 1
    /// otherwise. Example: corruption 5 and drugs 5 select entry 1.
    /// </summary>
    private void CheckFinalLevelMainCampaign() {
        if ( PrevLevelToPlay.index == 14 ) {
            var corruptionMax = LevelObjectivesController.instance.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Corrupt);
            var drugsMax = LevelObjectivesController.instance.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Drug);
            if ( corruptionMax > drugsMax ) {
                CurrentLevelToPlay = creditsLevelMetaList[0];
            } else {
                CurrentLevelToPlay = creditsLevelMetaList[1];
            }
        }
    }

    /// <summary>
    /// "scn_episode10" is always played as single player. customChangeGameType records that the
    /// switch was forced, so the next level load restores multiplayer. Then a level with an empty
    /// CutsceneVideo starts directly, and any other goes to EpisodeController's cutscene path.
    /// </summary>
    public void LoadSelectedLevel() {
        if ( AppController.instance.levels.CurrentLevelToPlay.sceneName == "scn_episode10" &&
             AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer ) {
            AppController.instance.context.CurrentGameType = AppControllerContext.GameTypeE.Single;
            AppController.instance.context.customChangeGameType = true;
        }
        else if ( AppController.instance.context.customChangeGameType ) {
            AppController.instance.context.CurrentGameType =  AppControllerContext.GameTypeE.Multiplayer;
            AppController.instance.context.customChangeGameType = false;
        }
        
        Debug.Log("LoadSelectedLevel"+CurrentLevelToPlay.sceneName+" "+CurrentLevelToPlay.CutsceneVideo);
        UiController.instance.HideAllScreeens();

        var preCheck = false;
        
        if ( skipCutsceneVideo && preCheck) {
            AppController.instance.scenes.StartEpisode(CurrentLevelToPlay.sceneName);
            Debug.LogError("CUTSCENE SKIPPED");
            return;
        }

        if ( CurrentLevelToPlay.CutsceneVideo.Equals(string.Empty) ) {
            LevelSelectUi.instance.CurrentLevelMeta = CurrentLevelToPlay;
            AppController.instance.scenes.StartEpisode(CurrentLevelToPlay.sceneName);
        } else {
            EpisodeController.instance.ContinueToCutscene();
        }
    }

    /// <summary>
    /// If no save slot is active, slot 1 is started first so there is save data to unlock into.
    /// Then every level is made available and the game is saved.
    /// </summary>
    public void CheatOpenAllLevels() {
        var saveGameData = AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData();

        if ( saveGameData == null ) {
            AppController.instance.saveGame.saveGameSlotController.StartGameSlotId(1);
        }

        saveGameData = AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData();

        foreach ( var level in levelMetaList ) {
            saveGameData.AddAvailableLevel(level);
        }
        
        AppController.instance.saveGame.Save();
    }
}
