using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Interactables.Base.Interactions;
using Rewired;
using UnityEngine;
using Xunit;

// The game runs in one static engine loop: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a fresh persistent data path unless one is given (a restart), and feeds it input.
public static class TestGame
{
    public static string Start(string data = null)
    {
        // Reset first, so the game starts on a fresh engine loop.
        EngineLoop.Reset();
        // Resources sit beside the tests folder. ThisFile gives the path of this source file,
        // filled in at compile time.
        Resources.Root = Path.Combine(Path.GetDirectoryName(ThisFile()), "..", "Resources");
        // Without data, each call gets a new empty directory and so sees no earlier saves. Passing
        // the returned path starts again on the same saves.
        Application.persistentDataPath = data ?? Directory.CreateTempSubdirectory("partyhard-test-").FullName;
        Host.Program.Start();
        EngineLoop.RunSeconds(1f);
        return Application.persistentDataPath;
    }

    // A new game on slot 1 with the character, the level started as LevelSelectUi starts it (after beforeLevel), until the
    // in-level screen shows.
    public static PlayerCharacter StartLevel(string scene, EpisodeController.CharacterTypeE character, Action beforeLevel = null)
    {
        Start();
        var slots = AppController.instance.saveGame.saveGameSlotController;
        slots.StartGameSlotId(1);
        slots.GetCurrentSaveGameData().SetPlayerType(character);
        beforeLevel?.Invoke();
        var levels = AppController.instance.levels;
        levels.CurrentLevelToPlay = levels.GetLevelMetaBySceneName(scene);
        levels.LoadSelectedLevel();
        // EpisodeController.instance is read only once present holds.
        Until(() => EpisodeController.present && EpisodeController.instance.initialized && !Ui.Ingame.IngameUi.instance.hidden, "the level did not start");
        // Half a second for the level to settle.
        EngineLoop.RunSeconds(0.5f);
        return EpisodeController.instance.characters.GetPlayerCharacter(0);
    }

    // A Rewired button down for one frame, then up.
    public static void Press(string action)
    {
        // Down for one frame and up for the next, so the game sees a single press.
        ReInput.Feed.SetButton(0, action, true);
        EngineLoop.Step();
        ReInput.Feed.SetButton(0, action, false);
        EngineLoop.Step();
    }

    public static void Hold(string action, float seconds)
    {
        ReInput.Feed.SetButton(0, action, true);
        EngineLoop.RunSeconds(seconds);
        ReInput.Feed.SetButton(0, action, false);
        // One more frame so the release is seen.
        EngineLoop.Step();
    }

    public static void Move(string axis, float value)
    {
        ReInput.Feed.SetAxis(0, axis, value);
        EngineLoop.Step();
        ReInput.Feed.SetAxis(0, axis, 0f);
        EngineLoop.Step();
    }

    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineLoop.Step();
        Input.SetKey(key, false);
        EngineLoop.Step();
    }

    public static void Click(string path)
    {
        Assert.True(Host.UiInputModule.Click(GameObject.Find(path)), "nothing to click at " + path);
        EngineLoop.Step();
    }

    public static void Until(Func<bool> done, string what, float seconds = 6f)
    {
        // Seconds become frames, truncated. If FrameTime were 0.02, the default 6 s would give 300
        // frames.
        Assert.True(EngineLoop.RunUntil(done, (int)(seconds / EngineLoop.FrameTime)), what);
    }

    public static void Shown(string screen)
    {
        Until(() => Host.InputScript.Shown(screen), screen + " is not shown");
    }

    public static Actor Guest(string name)
    {
        return EpisodeController.instance.characters.GetAllActors().First(a => a.name == name);
    }

    public static Interaction Offered(PlayerCharacter player, InteractionType type)
    {
        return player.sensor.GetActiveInteractions()[type];
    }

    /// <summary>
    /// The compiler fills in the caller's file path, which is this file.
    /// </summary>
    static string ThisFile([CallerFilePath] string path = null) => path;
}
