using System.IO;
using System.Runtime.CompilerServices;
using Rewired;
using Ui.Ingame;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // A new game on slot 1 with Darius, the first level started as LevelSelectUi starts it: the player spawns, the in-level
    // screen shows, and the move axis moves the player.
    [Fact]
    public void FirstLevelRunsAndThePlayerMoves()
    {
        EngineLoop.Reset();
        Resources.Root = Path.Combine(Path.GetDirectoryName(ThisFile()), "..", "Resources");
        Application.persistentDataPath = Directory.CreateTempSubdirectory("partyhard-test-").FullName;
        Host.Program.Start();
        EngineLoop.RunSeconds(1f);

        var slots = AppController.instance.saveGame.saveGameSlotController;
        slots.StartGameSlotId(1);
        slots.GetCurrentSaveGameData().SetPlayerType(EpisodeController.CharacterTypeE.Darius);
        var levels = AppController.instance.levels;
        levels.CurrentLevelToPlay = levels.GetLevelMetaBySceneName(Host.LevelScene.Name);
        levels.LoadSelectedLevel();

        Assert.True(EngineLoop.RunUntil(() => EpisodeController.present && EpisodeController.instance.initialized && !IngameUi.instance.hidden, 500));
        PlayerCharacter player = EpisodeController.instance.characters.GetPlayerCharacter(0);
        Assert.NotNull(player);
        Assert.NotEmpty(EpisodeController.instance.characters.GetAllActors());
        EngineLoop.RunSeconds(0.5f);

        float x = player.transform.position.x;
        ReInput.Feed.SetAxis(0, "Move Horizontal", 1f);
        EngineLoop.RunSeconds(0.5f);
        ReInput.Feed.SetAxis(0, "Move Horizontal", 0f);
        Assert.True(player.transform.position.x > x + 1f);
    }

    static string ThisFile([CallerFilePath] string path = null) => path;
}
