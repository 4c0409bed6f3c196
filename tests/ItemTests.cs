using System;
using System.Linq;
using Interactables.Items.Base;
using Rewired;
using Ui.Ingame;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ItemTests
{
    readonly ITestOutputHelper o;
    public ItemTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Probe()
    {
        TestGame.Start();
        var slots = AppController.instance.saveGame.saveGameSlotController;
        slots.StartGameSlotId(1);
        slots.GetCurrentSaveGameData().SetPlayerType(EpisodeController.CharacterTypeE.Darius);
        var levels = AppController.instance.levels;
        levels.CurrentLevelToPlay = levels.GetLevelMetaBySceneName(Host.LevelScene.Name);
        levels.LoadSelectedLevel();
        Assert.True(EngineLoop.RunUntil(() => EpisodeController.present && EpisodeController.instance.initialized && !IngameUi.instance.hidden, 500));
        EngineLoop.RunSeconds(0.5f);
        PlayerCharacter p = EpisodeController.instance.characters.GetPlayerCharacter(0);
        o.WriteLine("player at " + p.transform.position);
        var d = p.sensor.GetActiveInteractions();
        foreach (var kv in d) o.WriteLine(kv.Key + " -> " + (kv.Value == null ? "null" : kv.Value.GetType().Name));
        TestGame.Press("PickUp");
        EngineLoop.RunSeconds(1f);
        o.WriteLine("items: " + string.Join(",", p.inventory.items.Select(i => i == null ? "-" : i.name)));
    }
}
