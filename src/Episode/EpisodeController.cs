/*
 * Runs one episode scene as a singleton MonoBehaviour. It initializes its sibling subsystems in a
 * fixed order, starts play, and turns death, arrest or victory into one recorded result followed
 * by the result screen. Init must come before Launch: Init wires the subsystems and broadcasts
 * LevelInitialized, and Launch starts them and hands control to the in-game UI. The first
 * end-of-game call sets gameResult, and later calls return early. Pause, Continue, the gameplay
 * blockers, restart and the exit methods switch UI screen, input, audio and time together.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ui.GameResult;
using Ui.UiController;
using Ui.Ingame;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EpisodeController : EpisodeControllerBase
{
    public enum CharacterTypeE
    {
        None = -1,
        Darius = 0,
        Predator = 1,
        PandaMen = 2,
        PackMen = 3
    }
    
    public enum GameResult
    {
        NONE,
        DEATH,
        ARREST,
        VICTORY
    }

    static EpisodeController _instance;

    /// <summary>
    /// Returns the cached instance, or else finds the object named _EpisodeController and caches
    /// its component; it returns null while no such object exists, which present reports ahead of
    /// time.
    /// </summary>
    public static EpisodeController instance
    {
        get
        {
            if (_instance != null)
                return _instance;

            var episodeController = GameObject.Find("_EpisodeController");
            if (episodeController != null)
            {
                _instance = episodeController.GetComponent<EpisodeController>();
            }

            return _instance;
        }
    }
    public static bool present { get { return GameObject.Find("_EpisodeController") != null; } }

    /// <summary>
    /// Clears the cache so the next access searches the scene again.
    /// </summary>
    static void ResetSingleton()
    {
        _instance = null;
    }

    /// <summary>
    /// Incremented on death and arrest but not on victory.
    /// </summary>
    public int currentGameAttempt;
    /// <summary>
    /// Stays NONE until the first end-of-game event; FinishGame, ProcessCharacterDeath and
    /// ProcessPlayerCharacterArrest each return early once it is set.
    /// </summary>
    public GameResult gameResult;

    [HideInInspector]
    public bool initialized;

    /// <summary>
    /// A list rather than a set, so the same id can be held more than once, and each
    /// UnblockGameplay call removes only one occurrence.
    /// </summary>
    private List<string> gameplayBlockers = new List<string>();
    
    /// <summary>
    /// The subsystems are initialized before the LevelInitialized broadcast, and initialized stays
    /// false until that broadcast is done; input is reassigned only afterwards. locations.Init runs
    /// before cameras.Init, which reads the current location's camera.
    /// </summary>
    public void Init()
    {
        _instance = this;
        initialized = false;
        
        messenger.Init();
        decals.Init();
        locations.Init();
        IngameUi.instance.Reset();
        characters.Init();
        IngameUi.instance.InitTnteractionAndHideMultiplayer();
        statistics.Init();
        cameras.Init();
        interactables.Init();
        events.Init();
      
       
		AppController.instance.audio.InitLevelAudio();
        
        SendOnEpisodeInitialiazed();
        
        initialized = true;


        AppController.instance.input.ClearAllAssign();
        AppController.instance.input.ReAssignInputs();
    }
    /// <summary>
    /// Starts the subsystems, initializes objectives and shows the in-game UI before game input is
    /// enabled.
    /// </summary>
    public void Launch()
    {
        locations.Launch();
        characters.Launch();
        events.Launch();
        objectives.Init();
        timeMachine.Launch();
        UiController.instance.GoToScreen(IngameUi.instance.identifier);
        AppController.instance.input.SetGameInputEnabled(true);
    }

    /// <summary>
    /// BroadcastMessage on each root object reaches that object and all its children, so every
    /// component with a LevelInitialized method is called. DontRequireReceiver avoids errors for
    /// objects that have no such method. The go check skips entries that are already destroyed.
    /// </summary>
    void SendOnEpisodeInitialiazed()
    {
        GameObject[] gos = (GameObject[])FindObjectsOfType(typeof(GameObject));

        foreach (GameObject go in gos)
        {
            if (go && go.transform.parent == null)
            {
                go.gameObject.BroadcastMessage("LevelInitialized", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    /// <summary>
    /// Unlike death and arrest, the victory path saves the game, slows time in every game type,
    /// counts no attempt, and checks the two event-based achievements.
    /// </summary>
    public void FinishGame()
    {
        Debug.Log("FinishGame");
        if (gameResult != GameResult.NONE)
            return;

        gameResult = EpisodeController.GameResult.VICTORY;

        if (AppControllerIntegrations.IsAlienFxIntegratable)
        {
            AlienFxIntegration.instance.PlayScenario(Integrations.AlienFx.Scenarios.AlienFxScenarioId.VICTORY);
        }

        AppController.instance.saveGame.Save();
        timeMachine.SlowTime();
        StartCoroutine(DisableActorsAndSHowGameResult());

        if (events.GetBouncerAttackedAchievement())
        {
            if (Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance != null)
                Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance.ProcessAchievement(Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements.EClientGameState.DontKillSecurity);
        }

        if (events.GetIfPoliceCalledAchievement())
        {
            if (Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance != null)
                Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance.ProcessAchievement(Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements.EClientGameState.NoCops);
        }

        AppController.instance.input.StopAllVibration();
    }

    /// <summary>
    /// Time is slowed only in single-player; other game types go straight to the delayed result
    /// sequence.
    /// </summary>
    public void ProcessCharacterDeath()
    {
        if (gameResult != GameResult.NONE)
            return;

        currentGameAttempt++;
        gameResult = EpisodeController.GameResult.DEATH;

        if (AppControllerIntegrations.IsAlienFxIntegratable)
        {
            AlienFxIntegration.instance.PlayScenario(Integrations.AlienFx.Scenarios.AlienFxScenarioId.DEATH);
        }

        if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
        {
            timeMachine.SlowTime();
        }
        StartCoroutine(DisableActorsAndSHowGameResult());
    }

    /// <summary>
    /// Waits 0.35 seconds of scaled game time, then starts easing time back with
    /// ShowGameResultScreen as the callback and immediately stops and disables every actor's AI.
    /// </summary>
    IEnumerator DisableActorsAndSHowGameResult()
    {
        yield return new WaitForSeconds(0.35f);
        timeMachine.SmoothUnslowTime(ShowGameResultScreen);
        characters.GetAllActors().ToList().ForEach(a =>
        {
            a.ai.StopAi();
            a.ai.DisableAiComponent();
        });
    }
    void ShowGameResultScreen()
    {
        UiController.instance.GoToScreen(GameResultUi.instance.identifier);
    }

    public void ProcessPlayerCharacterArrest()
    {
        if (gameResult != GameResult.NONE)
            return;

        currentGameAttempt++;
        gameResult = EpisodeController.GameResult.ARREST;

        if (AppControllerIntegrations.IsAlienFxIntegratable)
        {
            AlienFxIntegration.instance.PlayScenario(Integrations.AlienFx.Scenarios.AlienFxScenarioId.BUSTED);
        }

        if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
        {
            timeMachine.SlowTime();
        }
        StartCoroutine(DisableActorsAndSHowGameResult());
    }

    /// <summary>
    /// Stops pooled emitters, resets challenge and run objectives, stops AlienFx scenarios,
    /// ambience, level audio triggers and vibration, and then reloads the level from a coroutine.
    /// </summary>
    public void RestartGame()
    {
        Assets.Scripts.Misc.EmmiterPool.EmmiterPoolController.Instance.StopAll();
        Assets.Scripts.LevelChallenges.LevelChallengeObjectiveController.Instance.Restart();
        Assets.Scripts.Ui.LevelSelect.LevelObjectivesController.instance.ResetCurrRunObjs();
        if (AppControllerIntegrations.IsAlienFxIntegratable)
        {
            AlienFxIntegration.instance.StopAll();
        }
        
        AppController.instance.audio.MuteAmbience();
        AppController.instance.audio.StopLevelAudioTriggers();
        StartCoroutine(RestartGameCor());
        AppController.instance.input.StopAllVibration();
    }

    /// <summary>
    /// Stops time and characters and waits one frame before restarting the episode under the active
    /// scene's name, so the same scene loads again.
    /// </summary>
    IEnumerator RestartGameCor()
    {
        timeMachine.StopTime();
        characters.Stop();
        yield return null;

        var actScene = SceneManager.GetActiveScene();              
        if (actScene.name == "scn_twitchEpisodeAlt")
        {
            AppController.instance.scenes.StartEpisode("scn_twitchEpisodeAlt");
        }
        else
        {
            AppController.instance.scenes.StartEpisode(SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// Pause and Continue switch the UI screen, game input, audio mode and time together; Pause
    /// also removes outlines and stops vibration.
    /// </summary>
    public void Pause()
    {
        cakeslice.OutlineEffect.Instance.RemoveAllOutlines();
        UiController.instance.GoToScreen(Ui.InGamePause.InGamePauseUi.instance.identifier);
        AppController.instance.input.SetGameInputEnabled(false);
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Pause);
        timeMachine.StopTime();
        AppController.instance.input.StopAllVibration();
    }
    public void Continue()
    {
        UiController.instance.GoToScreen(IngameUi.instance.identifier);
        AppController.instance.input.SetGameInputEnabled(true);
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.GamePlay);
        timeMachine.StartTime();
    }

    /// <summary>
    /// Player 0 uses the NAV_MESH movement driver while at least one blocker is held, and goes back
    /// to MANUAL only when the last one is removed. For example, with A and B added, removing A
    /// leaves a count of 1, so the driver stays NAV_MESH until B is removed.
    /// </summary>
    public void BlockGameplay(string blockerId)
    {
        gameplayBlockers.Add(blockerId);

        if (gameplayBlockers.Count >= 1)
        {
            characters.GetPlayerCharacter(0).ActivateMovementDriver(MovementDriverType.NAV_MESH);
        }
    }

    public void UnblockGameplay(string blockerId)
    {
        gameplayBlockers.Remove(blockerId);

        if (gameplayBlockers.Count < 1)
        {
            characters.GetPlayerCharacter(0).ActivateMovementDriver(MovementDriverType.MANUAL);
        }
    }

    public bool IsGameplayBlocked()
    {
        return gameplayBlockers.Count > 0;
    }

    /*
        EXITS
    */
    public void ExitToMainMenu()
    {
		// Level audio is stopped and muted before leaving; without an AppController, the menu
		// scene is loaded directly by name.
		AppController.instance.audio.StopLevelAudioTriggers();
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Mute);

        if (!AppController.exists)
        {
            SceneManager.LoadScene("Street_Menu");
        }
        else
        {
            AppController.instance.scenes.LoadMainMenu();
        }
    }

    public void ContinueToCutscene()
    {
        AppController.instance.audio.StopLevelAudioTriggers();
        // Time is started again before the cutscene scene loads, which undoes a StopTime left by
        // Pause.
        instance.timeMachine.StartTime();
        AppController.instance.scenes.LoadCutsceneScene();
    }

    public void ExitToLevelSelection()
    {
        AppController.instance.audio.StopLevelAudioTriggers();
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Mute);
        // The callback passed to LoadMainMenu opens the level selection.
        AppController.instance.scenes.LoadMainMenu(() =>
        {
            Ui.MainMenu.MainMenuUi.instance.ShowLevelSelect();
        });
    }
}
