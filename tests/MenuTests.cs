/*
 * Drives the menus through TestGame's input helpers and checks the results against AppController's
 * state and the save files on disk. ToMainMenu returns the data directory that holds the savegame
 * folder. Passing that directory back to ToMainMenu or Start starts again on the same files, which
 * is how the tests check what survives a restart. NewGameAsDarius builds on ToMainMenu, and
 * BackToMainMenu returns from the screens they open. The tests cover save slots, character and
 * level locks, options, key remapping, the cutscene, the comment screen and the cheat code.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Ui.CharacterSelect;
using Assets.Scripts.Ui.GameResult;
using Assets.Scripts.Ui.LevelSelect;
using CommentServer;
using Engine.SaveGame;
using Rewired;
using Ui;
using Ui.GameResult;
using Ui.LevelSelect;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;
using Character = EpisodeController.CharacterTypeE;

// The menus as the player reaches them from the start: main menu, save slots, characters, levels, options, the rest.
public class MenuTests
{
    /// <summary>
    /// Read through AppController.instance on each use, not cached, so after a Start restart it
    /// reaches whatever instance is current then.
    /// </summary>
    static SaveGameSlotController Slots => AppController.instance.saveGame.saveGameSlotController;

    // From the logo to the main menu, its default button selected.
    static string ToMainMenu(string data = null)
    {
        // Start hands back the directory it runs on, so a caller that passed null still learns
        // where the slot files were written.
        data = Start(data);
        Press("UISubmit");
        Shown("MainMenuUi");
        EngineLoop.RunSeconds(0.5f);
        return data;
    }

    // NEW GAME on the first slot, Darius taken: the level select.
    static string NewGameAsDarius()
    {
        string data = ToMainMenu();
        Press("UISubmit");
        Shown("CharacterSelectUi");
        EngineLoop.RunSeconds(0.5f);
        Press("UISubmit");
        Shown("LevelSelectUi");
        EngineLoop.RunSeconds(0.5f);
        return data;
    }

    /// <summary>
    /// Serves the level select, the options and every screen opened from the main menu; from each
    /// of them UIGoBack leads to MainMenuUi.
    /// </summary>
    static void BackToMainMenu()
    {
        Press("UIGoBack");
        Shown("MainMenuUi");
        EngineLoop.RunSeconds(0.5f);
    }

    static float BusVolume(string path)
    {
        // The first out value is the volume set on the bus; the second, the final mixed volume, is
        // discarded, and so is FMOD's result code. "bus:/" is the master bus.
        FMODUnity.RuntimeManager.GetBus(path).getVolume(out float volume, out _);
        return volume;
    }

    static KeyCode KeyOf(int actionId)
    {
        // Player 0's keyboard map at category 0 and layout 0; First throws if no key is bound to
        // the action. In the remap test, id 2 is what RemapJump rebinds and id 3 what RemapUse
        // would.
        return ReInput.players.GetPlayer(0).controllers.maps.GetMap(ControllerType.Keyboard, 0, 0, 0).ElementMapsWithAction(actionId).First().keyCode;
    }

    /// <summary>
    /// The exit button only opens the warning; dismissing it with UIGoBack leaves QuitRequested
    /// false, and only its Yes button sets it.
    /// </summary>
    [Fact]
    public void ExitAsksFirstAndQuitsOnlyOnYes()
    {
        ToMainMenu();
        Click("UiController/MainMenuUi/ExitApplicationButton");
        Shown("WarningScreenUi");
        Press("UIGoBack");
        EngineLoop.RunSeconds(0.5f);
        Assert.False(EngineLoop.QuitRequested);
        Assert.False(Host.InputScript.Shown("WarningScreenUi"));

        Click("UiController/MainMenuUi/ExitApplicationButton");
        Shown("WarningScreenUi");
        Click("UiController/WarningScreenUi/OnYesPressedButton");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void HowToPlayCreditsAndTwitchMenuOpenAndGoBack()
    {
        ToMainMenu();
        foreach (var (button, screen) in new[] { ("ShowHowToPlay", "HowToPlayUi"), ("ShowCredits", "CreditsUi"), ("ShowTwitchMenu", "TwitchMenuUi") })
        {
            // The button name is built from the pair, e.g. "ShowCredits" gives
            // UiController/MainMenuUi/ShowCreditsButton; each screen is left before the next
            // click, so every click starts from the main menu.
            Click("UiController/MainMenuUi/" + button + "Button");
            Shown(screen);
            BackToMainMenu();
        }
    }

    [Fact]
    public void NewGameStartsTheFirstSlotOnDiskAndContinueAfterARestartSkipsTheCharacter()
    {
        string data = NewGameAsDarius();
        // The slot file is JSON written without a space after the colon, which these raw substring
        // checks depend on.
        string file = File.ReadAllText(Path.Combine(data, "savegame", "savegameSlot1.data"));
        Assert.Contains("\"isEmpty\":false", file);
        Assert.Contains("\"isActive\":true", file);

        // Starting again on the same directory reloads slot 1 with Darius, so CONTINUE can go
        // straight to the level select.
        ToMainMenu(data);
        Assert.Equal(Character.Darius, Slots.GetCurrentSaveGameData().GetPlayerType());
        Press("UISubmit"); // CONTINUE
        Shown("LevelSelectUi");
        Assert.False(Host.InputScript.Shown("CharacterSelectUi"));
    }

    [Fact]
    public void ACorruptSlotFileIsBackedUpAndTheSlotStartsEmpty()
    {
        // A fresh, uniquely named directory, so no earlier save shares it and the corrupt slot 2
        // is the only file found at launch.
        string data = Directory.CreateTempSubdirectory("partyhard-test-").FullName;
        string slot2 = Path.Combine(data, "savegame", "savegameSlot2.data");
        Directory.CreateDirectory(Path.GetDirectoryName(slot2));
        // A JSON object cut off mid-value, which cannot be parsed.
        File.WriteAllText(slot2, "{\"slotId\":2,\"isEmpty\":fal");

        ToMainMenu(data);
        Assert.True(Slots.GetSaveGameSlotById(2).IsEmptySaveGame);
        Assert.Equal(3, Slots.GetSaveGameSlotsList().Count);
        // The unreadable file is kept as one backup matching savegameSlot2.data.*.bak, and a new
        // slot 2 file is written in its place.
        Assert.Single(Directory.GetFiles(Path.GetDirectoryName(slot2), "savegameSlot2.data.*.bak"));
        Assert.Contains("\"slotId\":2", File.ReadAllText(slot2));
    }

    [Fact]
    public void ProfilesStartAnEmptySlotAndDeleteAStartedOne()
    {
        string data = NewGameAsDarius();
        BackToMainMenu();
        Click("UiController/MainMenuUi/startButton"); // PLAY
        Shown("ProfilesMenuUi");
        EngineLoop.RunSeconds(0.5f);
        // One step down from the selected slot 1 reaches slot 2.
        Move("UIVertical", -1f); // slot 2: empty
        Press("UISubmit");
        Shown("CharacterSelectUi");
        Assert.Equal(2, Slots.GetCurrentSaveGameData().SlotId);
        // The slot stops being empty as soon as it is started, before any character is chosen.
        Assert.False(Slots.GetSaveGameSlotById(2).IsEmptySaveGame);

        Press("UIGoBack"); // to the level select
        Shown("LevelSelectUi");
        BackToMainMenu();
        Click("UiController/MainMenuUi/startButton");
        Shown("ProfilesMenuUi");
        EngineLoop.RunSeconds(0.5f);
        Press("UISubmit"); // slot 1: started, so managed
        Shown("ManageProfileMenuUi");
        Click("UiController/ManageProfileMenuUi/PressDeleteButtonButton");
        Shown("WarningScreenUi");
        Click("UiController/WarningScreenUi/OnYesPressedButton");
        Shown("ProfilesMenuUi");

        // Deleting slot 1 empties it both in memory and in its file, while the current slot stays
        // 2, the one started above.
        Assert.True(Slots.GetSaveGameSlotById(1).IsEmptySaveGame);
        Assert.Equal(2, Slots.GetCurrentSaveGameData().SlotId);
        Assert.Contains("\"isEmpty\":true", File.ReadAllText(Path.Combine(data, "savegame", "savegameSlot1.data")));
    }

    [Fact]
    public void ALockedCharacterIsRefusedUntilItsScoreOpensIt()
    {
        ToMainMenu();
        Press("UISubmit");
        Shown("CharacterSelectUi");
        EngineLoop.RunSeconds(0.5f);
        Move("UIHorizontal", 1f); // Predator
        Press("UISubmit");
        EngineLoop.RunSeconds(0.5f);
        Assert.True(Host.InputScript.Shown("CharacterSelectUi"));
        // The refusal keeps the character select open and sets no character on the slot.
        Assert.False(Slots.GetCurrentSaveGameData().IsCharTypeSetted());

        Move("UIHorizontal", -1f); // Darius
        Press("UISubmit");
        Shown("LevelSelectUi");
        LevelObjectivesController.instance.AddObjsPoints(ObjectiveBase.ObjectiveDoneStat.Corrupt, 2750); // as the result screen counts them
        BackToMainMenu();
        Press("UISubmit"); // CONTINUE reads the slot's scores
        Shown("LevelSelectUi");
        // 2750 points open Predator but not PandaMen, so the two characters need different scores.
        Assert.True(Slots.IsCharacterAvailable(Character.Predator));
        Assert.False(Slots.IsCharacterAvailable(Character.PandaMen));

        Click("UiController/LevelSelectUi/OnChangeCharacterBtnButton");
        Shown("CharacterSelectUi");
        EngineLoop.RunSeconds(0.5f);
        Move("UIHorizontal", 1f);
        Press("UISubmit");
        Shown("LevelSelectUi");
        Assert.Equal(Character.Predator, Slots.GetCurrentSaveGameData().GetPlayerType());
    }

    [Fact]
    public void ACompletedLevelOpensTheNextOneOnlyAndTheChosenLevelStarts()
    {
        NewGameAsDarius();
        var levels = AppController.instance.levels;
        // Setting the level to play before completing it lets a level be won whether or not it is
        // open yet, as scn_episode3 is below.
        void Win(string scene) // as the level's end does
        {
            levels.CurrentLevelToPlay = levels.GetLevelMetaBySceneName(scene);
            levels.CompleteCurrentLevel();
            levels.UpdateAvailableLevels();
        }
        Assert.False(Slots.IsLevelAvailable(2));
        Win("scn_episode1");
        Assert.True(Slots.IsLevelAvailable(2));
        Assert.False(Slots.IsLevelAvailable(3));

        BackToMainMenu();
        Press("UISubmit");
        Shown("LevelSelectUi");
        EngineLoop.RunSeconds(0.5f);
        Move("UIHorizontal", 1f);
        // The second step right would reach level 3, which is closed, so the selection stays on
        // level 2.
        Move("UIHorizontal", 1f); // level 3 is not open: the slider stays
        Assert.Equal(2, LevelSelectUi.instance.CurrentLevelMeta.index);
        Press("UISubmit");
        Assert.Equal("scn_episode2", levels.CurrentLevelToPlay.sceneName);
        // Submitting on an open level sets it to play and starts a scene load shown behind the
        // loader screens.
        Assert.True(AppController.instance.scenes.loading);
        Shown("TechnicalUi");
        Shown("GameLoaderUi");
        Win("scn_episode2");
        Win("scn_episode3");
        Assert.True(Slots.IsLevelAvailable(4)); // the next level in the chain
    }

    [Fact]
    public void ADoneObjectiveIsKeptOnceInTheSlotAcrossARestart()
    {
        string data = NewGameAsDarius();
        var objectives = LevelObjectivesController.instance;
        for (int run = 0; run < 2; run++)
        {
            // The same objective is marked and processed twice, yet the slot ends up holding a
            // single entry.
            objectives.SetObjectiveDone("scn_episode1", "Objectives/NoAlarm");
            objectives.ProcessDoneObjectives();
        }

        ToMainMenu(data);
        Press("UISubmit");
        Shown("LevelSelectUi");
        var done = Slots.GetCurrentSaveGameData().GetDoneObjectives();
        Assert.Equal("Objectives/NoAlarm", Assert.Single(done).Title);
        var bank = LevelObjectivesController.instance.Bank.LevelObjectives[0].LevelObjs;
        // Bank entry 1 counts as done and entry 0 does not, matching the one stored title.
        Assert.True(LevelObjectivesController.instance.IsDone(bank[1]));
        Assert.False(LevelObjectivesController.instance.IsDone(bank[0]));
    }

    [Fact]
    public void AnAppliedVolumeGoesToFmodAndSurvivesARestart()
    {
        string data = ToMainMenu();
        Click("UiController/MainMenuUi/ShowOptionsButton");
        Shown("MenuSettings");
        EngineLoop.RunSeconds(0.5f);
        Press("UINext"); // audio
        EngineLoop.RunSeconds(0.5f);
        // Each step left lowers the master volume by 0.05 from 1, so two steps give 1 - 2 × 0.05 =
        // 0.9, already on the FMOD bus before Apply.
        Move("UIHorizontal", -1f);
        Move("UIHorizontal", -1f);
        Assert.Equal(0.9f, BusVolume("bus:/"), 3);
        Click("UiController/MenuSettings/ApplyOptionsButton");
        BackToMainMenu();

        // After the restart both the saved option and the bus read 0.9, so Apply wrote it to the
        // data directory and the loaded value is pushed back to FMOD.
        Start(data);
        Assert.Equal(0.9f, AppController.instance.context.options.values.masterVolume, 3);
        Assert.Equal(0.9f, BusVolume("bus:/"), 3);
    }

    [Fact]
    public void LeavingOptionsWithoutApplyingRevertsTheVolume()
    {
        ToMainMenu();
        Click("UiController/MainMenuUi/ShowOptionsButton");
        Shown("MenuSettings");
        EngineLoop.RunSeconds(0.5f);
        Press("UINext");
        EngineLoop.RunSeconds(0.5f);
        Move("UIHorizontal", -1f);
        // One step gives 0.95 on the bus straight away; leaving without Apply puts back 1 on both
        // the bus and the option value.
        Assert.Equal(0.95f, BusVolume("bus:/"), 3);
        BackToMainMenu();
        Assert.Equal(1f, BusVolume("bus:/"), 3);
        Assert.Equal(1f, AppController.instance.context.options.values.masterVolume, 3);
    }

    [Fact]
    public void ARemappedKeyIsKeptAndAKeyInUseIsRefused()
    {
        string data = ToMainMenu();
        Click("UiController/MainMenuUi/ShowOptionsButton");
        Shown("MenuSettings");
        EngineLoop.RunSeconds(0.5f);
        Press("UINext");
        Press("UINext"); // controls
        EngineLoop.RunSeconds(0.5f);
        Click("UiController/MenuSettings/ControlsOptions/KeyboardRemap/RemapJump");
        // Jump now bound to J, which KeyOf(2) reads back after the restart.
        Key(KeyCode.J);
        Click("UiController/MenuSettings/ControlsOptions/KeyboardRemap/RemapUse");
        Key(KeyCode.W); // moves up already
        Shown("WarningScreenUi");
        // The refused key leaves Use on E; UIGoBack then closes only the warning, so Apply still
        // runs on the options screen.
        Assert.Equal(KeyCode.E, KeyOf(3));
        Press("UIGoBack");
        Click("UiController/MenuSettings/ApplyOptionsButton");
        BackToMainMenu();

        Start(data);
        Assert.Equal(KeyCode.J, KeyOf(2));
        Assert.Equal(KeyCode.E, KeyOf(3));
    }

    [Fact]
    public void TheCutsceneLoadsBehindTheLoaderAndBackSkipsToTheMenu()
    {
        ToMainMenu();
        AppController.instance.scenes.LoadCutsceneScene(); // what a level with a cutscene calls
        Shown("GameLoaderUi");
        Until(() => SceneManager.GetActiveScene().name == "scn_cutscenes" && !AppController.instance.scenes.loading, "the cutscene scene is not loaded");
        Assert.Equal("SKIP", GameObject.Find("Canvas/SkipButton").GetComponent<Text>().text);
        var texts = GameObject.Find("Canvas").GetComponentsInChildren<CreditsUiFollowWorldTransform>();
        // GetComponentsInChildren lists components in hierarchy order, so texts[1] is the second
        // following text under Canvas.
        Assert.Equal(GameObject.Find("CreditsRig/Credit1").transform, texts[1].toFollow);

        EngineLoop.RunSeconds(0.5f);
        // From the cutscene UIGoBack skips straight to the Street_Menu scene rather than playing
        // it out.
        Press("UIGoBack");
        Until(() => SceneManager.GetActiveScene().name == "Street_Menu" && !AppController.instance.scenes.loading, "back did not return to the menu");
    }

    // The result screen's comment button opens the comment screen over it: the comment typed there is posted to the feedback
    // server and the screen closes; the result screen stays as it was, and its continue loads the next level.
    [Fact]
    public void ACommentFromTheResultScreenIsPostedToTheFeedbackServer()
    {
        using var server = new FeedbackServer();
        Level4.Start();
        EpisodeController.instance.FinishGame(); // as the level's escape does
        Shown("GameResultUi");
        Until(() => GameResultUi.instance.winScreenPanel.Success.activeSelf, "the success result does not play");
        Click("UiController/GameResultUi/ClickCommentButtonButton");
        Shown("CommentScreenUi");
        GameObject.Find("UiController/CommentScreenUi/Bg/EmailInput").GetComponent<InputField>().text = "me@example.org";
        GameObject.Find("UiController/CommentScreenUi/Bg/CommentInput").GetComponent<InputField>().text = "the cops are too quick";
        Click("UiController/CommentScreenUi/Bg/SendButton");
        Assert.True(CommentScreenUi.instance.IsCommentSent);
        Assert.True(CommentScreenUi.instance.hidden);
        Assert.False(GameResultUi.instance.hidden);
        Assert.True(server.WaitForComments(1, TimeSpan.FromSeconds(10)));
        // The posted text carries the typed email and comment in this fixed form, so the check
        // covers the whole prefix, not just the comment.
        Assert.Contains("From [PH 2]: me@example.org | Comment: the cops are too quick", server.Comments[0]);

        EngineLoop.RunSeconds(3f);
        Press("UISubmit");
        // After the result screen, continue loads scn_episode10.
        Until(() => SceneManager.GetActiveScene().name == "scn_episode10", "continue does not load the next level");
    }

    [Fact]
    public void TheCheatCodeOpensEveryLevel()
    {
        ToMainMenu();
        foreach (char c in "OPENLEVELS")
        {
            // Each letter is parsed to the KeyCode member of the same name, e.g. 'O' to KeyCode.O;
            // a character with no such member would make Enum.Parse throw.
            Key((KeyCode)Enum.Parse(typeof(KeyCode), c.ToString()));
        }
        Assert.Equal(1, Slots.GetCurrentSaveGameData().SlotId);
        // Every level in levelMetaList ends up open, whatever its place in the chain.
        Assert.All(AppController.instance.levels.levelMetaList, l => Assert.True(Slots.IsLevelAvailable(l.index)));
    }
}
