/*
 * Moves the game between episode, main-menu and cutscene scenes, with a loading overlay, audio
 * mode changes and progress reporting, and tracks which scene is current. Each public load method
 * sets loading, then starts a coroutine that shows the loader overlay and waits one real-time
 * second. The coroutine then loads the scene asynchronously in Single mode while reporting
 * progress, makes it the active scene and records currentSceneId. Each path clears loading through
 * CompleteSceneLoading. Init records the startup scene, which IsThisStartupScene compares against.
 */
using System;
using System.Collections;
using Assets.Scripts.Ui.AddonReboot;
using Assets.Scripts.Ui.Game;
using Assets.Scripts.Ui.TwitchScreen;
using Assets.Scripts.Ui.TwitchSpawn;
using Assets.Scripts.Ui.TwitchVoteSubway;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.TwitchControllers.ScriptableObjects;
using Overlay;
using Ui.GameLoader;
using Ui.LevelSelect;
using Ui.MainMenu;
using Ui.Technical;
using Ui.UiController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class AppControllerScenes : AppControllerBase {
    public string startupSceneId { get; private set; }
    public string currentSceneId { get; private set; }
    
    /// <summary>
    /// Set by StartEpisode and never cleared in this class. IsThisStartupScene therefore stays
    /// false after the first episode start, even if the scene id matches the startup one again.
    /// </summary>
    private bool sceneWasChanged = false;
    /// <summary>
    /// True from a load request until its coroutine calls CompleteSceneLoading.
    /// </summary>
    public bool loading = false;
    
    public void Init() {
        currentSceneId = SceneManager.GetActiveScene().name;
        startupSceneId = currentSceneId;
    }

    public bool IsThisStartupScene() {
        return ( startupSceneId == currentSceneId  && !sceneWasChanged);
    }

    public void StartEpisode(string episodeId) {
        loading = true;
        sceneWasChanged = true;
        StartCoroutine(StartEpisodeCor(episodeId));
    }

    public IEnumerator StartEpisodeCor(string episodeId) {
        // Both episode 6 ids load the "scn_episode6_4n" scene.
        if (  episodeId == "scn_episode6" || episodeId == "scn_episode6_4n") {
            episodeId = "scn_episode6_4n";
        }
        UiController.instance.UpdateScreenScaler(true);
        UiController.instance.GoToScreen(TechnicalUi.instance.identifier);
        UiController.instance.ShowOverlayScreen(GameLoaderUi.instance.identifier);
        
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Loading);
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
        // Single mode unloads the previous scenes. AsyncOperation progress is reported every frame
        // until isDone, and then set to 1.
        var async = SceneManager.LoadSceneAsync(episodeId, LoadSceneMode.Single);
        GameLoaderUi.instance.SetProgress(0);
        while ( !async.isDone ) {
            GameLoaderUi.instance.SetProgress(async.progress);
            yield return null;
        }
        GameLoaderUi.instance.SetProgress(1);
        
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(episodeId));
        // Kickstarter is looked up in the freshly loaded scene and launched only if present.
        Kickstarter kickstarter = FindObjectOfType(typeof(Kickstarter)) as Kickstarter;
        if ( kickstarter != null ) {
            kickstarter.Launch();
        }
        currentSceneId = episodeId;
        yield return null;
        yield return null;
        yield return null;

        // With Twitch enabled, the screen scene only switches to the Twitch UI. The alt scene
        // starts spawning, hides the overlay and plays gameplay track 0. Every other scene, and
        // every scene without Twitch, goes through DefaultLoad.
        if ( TwitchController.Instance != null && TwitchController.Instance.TWITCH_ENABLED ) {
            if ( currentSceneId == "scn_twitchEpisodeScreen" ) {
                UiController.instance.GoToScreen(TwitchScreenUi.instance.identifier);
                CompleteSceneLoading();
            } else if ( currentSceneId == "scn_twitchEpisodeAlt" ) {
                TwitchController.Instance.StartSpawn();
                UiController.instance.HideOverlayScreen();
                AppController.instance.audio.SetGameplayTrack(0);
                AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.GamePlay);
                CompleteSceneLoading();
            } else {
                DefaultLoad();
            }
        } else {
            DefaultLoad();
        }
    }

    void CompleteSceneLoading() {
        loading = false;
    }
    
    /// <summary>
    /// Requires CurrentLevelToPlay to be set. The gameplay track equals the level index, except
    /// that index 15 uses track 1. Example: index 4 plays track 4, and index 15 plays track 1.
    /// </summary>
    void DefaultLoad() {
        CompleteSceneLoading();
        Debug.Log("AppController.instance.levels.CurrentLevelToPlay.index" + AppController.instance.levels.CurrentLevelToPlay.index);
        UiController.instance.HideOverlayScreen();
        
        if ( AppController.instance.levels.GetCurrLevelMeta().index == 15)
            AppController.instance.audio.SetGameplayTrack(1);
        else
            AppController.instance.audio.SetGameplayTrack(AppController.instance.levels.CurrentLevelToPlay.index);
        
        
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.GamePlay);
    }

    /// <summary>
    /// The optional action runs after the menu has loaded and the overlay is hidden, plus another
    /// 0.2 seconds, and before loading is cleared.
    /// </summary>
    public void LoadMainMenu(Action action = null) {
        loading = true;

        StartCoroutine(LoadMainMenuCor(action));
    }

    public IEnumerator LoadMainMenuCor(Action action) {
        UiController.instance.UpdateScreenScaler(false);
        UiController.instance.ShowOverlayScreen(GameLoaderUi.instance.identifier);
        
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Loading);
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
        var async = SceneManager.LoadSceneAsync("Street_Menu", LoadSceneMode.Single);
        GameLoaderUi.instance.SetProgress(0);
        while ( !async.isDone ) {
            GameLoaderUi.instance.SetProgress(async.progress);
            yield return null;
        }
        GameLoaderUi.instance.SetProgress(1);

        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Street_Menu"));
        currentSceneId = "Street_Menu";        
        MainMenuController.instance.StartMenuMusic();

        yield return null;
        UiController.instance.HideOverlayScreen();
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Menu);
        if ( action != null ) {
            // WaitForSeconds counts scaled game time.
            yield return new WaitForSeconds(0.2f);
            action.Invoke();
        }

        CompleteSceneLoading();
    }

    public void LoadCutsceneScene() {
        loading = true;
        StartCoroutine(LoadCutsceneSceneCor());
    }

    /// <summary>
    /// Audio is muted for the cutscene load, and no other audio mode is set on this path.
    /// </summary>
    public IEnumerator LoadCutsceneSceneCor() {
        Debug.Log("LoadCutsceneSceneCor");
        UiController.instance.ShowOverlayScreen(GameLoaderUi.instance.identifier);
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Mute);
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
        var async = SceneManager.LoadSceneAsync("scn_cutscenes", LoadSceneMode.Single);
        GameLoaderUi.instance.SetProgress(0);
        while ( !async.isDone ) {
            GameLoaderUi.instance.SetProgress(async.progress);
            yield return null;
        }
        GameLoaderUi.instance.SetProgress(1);

        SceneManager.SetActiveScene(SceneManager.GetSceneByName("scn_cutscenes"));
        currentSceneId = "scn_cutscenes";

        yield return null;
        UiController.instance.HideOverlayScreen();
        CompleteSceneLoading();
    }

    /// <summary>
    /// True only when the current scene id is exactly "scn_hub".
    /// </summary>
    public bool IsHub() {
        return ( currentSceneId == "scn_hub" );
    }
}
