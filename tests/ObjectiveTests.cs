using System.Linq;
using Assets.Scripts.LevelChallenges;
using Assets.Scripts.Ui.Combo;
using Engine.SaveGame;
using Rewired;
using Ui.GameResult;
using Ui.Ingame;
using Ui.Ingame.Hud;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;
using State = ObjectiveBase.ObjectiveState;
using Stat = ObjectiveBase.ObjectiveDoneStat;

// The level scn_episode4 started as LevelSelectUi starts it, from a save that has reached it; walking and using the lamp by input.
static class Level4
{
    public static SaveGameSlotController Slots => AppController.instance.saveGame.saveGameSlotController;
    /// <summary>
    /// Read anew on each use: a restart brings a new EpisodeController, so a stored character would
    /// belong to the old level.
    /// </summary>
    public static PlayerCharacter Player => EpisodeController.instance.characters.GetPlayerCharacter(0);

    public static PlayerCharacter Start()
    {
        TestGame.Start();
        Slots.StartGameSlotId(1);
        Slots.GetCurrentSaveGameData().SetPlayerType(EpisodeController.CharacterTypeE.Darius);
        var levels = AppController.instance.levels;
        // LoadSelectedLevel is given no level, so this choice must come before it.
        levels.CurrentLevelToPlay = levels.GetLevelMetaBySceneName(Host.ObjectivesLevel.Name);
        Slots.GetCurrentSaveGameData().AddAvailableLevel(levels.CurrentLevelToPlay); // unlocked by earlier play
        levels.LoadSelectedLevel();
        Playing();
        return Player;
    }

    public static void Playing()
    {
        Until(() => EpisodeController.present && EpisodeController.instance.initialized && !IngameUi.instance.hidden, "the level does not start");
        EngineLoop.RunSeconds(0.5f);
    }

    public static ObjectiveBase Objective(string name)
    {
        // GameObject.Find returns null for an unknown name, so a misspelt objective fails here
        // with a NullReferenceException, not an assertion message.
        return GameObject.Find("_EpisodeController/_Objectives/Objective_" + name).GetComponent<ObjectiveBase>();
    }

    // Walks (axis held) until the player's position passes the mark.
    public static void Walk(string axis, float value, System.Func<Vector3, bool> there)
    {
        ReInput.Feed.SetAxis(0, axis, value);
        Until(() => there(Player.transform.position), "the player does not get there by " + axis);
        // The axis is let go and one frame run, so the stop registers before the next input.
        ReInput.Feed.SetAxis(0, axis, 0f);
        EngineLoop.Step();
    }

    // Next to the street lamp (x 1..3, z -3..-1 is the lamp's damage area) or under it, then the lamp dropped.
    public static void DropTheLamp(bool under)
    {
        // With the lamp's area at x 1..3, z -3..-1: under it, the walk stops just past x 1.8 and z
        // -1.8, inside the area; next to it, just past x -0.2, about a unit left of the area.
        Walk("Move Horizontal", 1f, p => p.x > (under ? 1.8f : -0.2f));
        Walk("Move Vertical", -1f, p => p.z < -1.8f);
        EngineLoop.RunSeconds(0.3f);
        Press("Use");
    }
}

public class ObjectiveTests
{
    // The designer's objectives: the lamp dropped on the host and his dancers finishes "kill the host" and "drop the lamp", which
    // starts the escape with a blocking dialog (Jump pages it); the back door then wins: the victory screen, the level completed,
    // its next level unlocked, the objectives' and the combo challenge's points saved, the kill statistics; continue loads the next level.
    [Fact]
    public void CompletingTheObjectivesWinsTheLevel()
    {
        var player = Level4.Start();
        var host = EpisodeController.instance.characters.GetAllActors().First(a => a.name == "Guest_Host");
        Assert.Contains(IngameUi.instance.GetComponentsInChildren<CharacterHudUi>(), h => h.captionText.text.Contains("Welcome to my party!"));
        Assert.Equal(State.ACTIVE, Level4.Objective("KillTheHost").currentState);
        Assert.Equal(State.NOT_ACTIVE, Level4.Objective("Escape").currentState);

        Level4.DropTheLamp(under: false);
        // The escape starts only after the lamp's work is done, so the checks of deaths and
        // objectives below wait on it.
        Until(() => Level4.Objective("Escape").currentState == State.ACTIVE, "the escape does not start");
        Assert.True(host.health.IsDead());
        Assert.Equal(State.FINISHED, Level4.Objective("KillTheHost").currentState);
        Assert.Equal(State.FINISHED, Level4.Objective("DropTheLamp").currentState);
        Assert.Equal(State.ACTIVE, Level4.Objective("SpillTheBooze").currentState);
        // Five of the level's starting characters die, and the host is the one target among them.
        Assert.Equal(5, EpisodeController.instance.statistics.killedInitialCharactersAmount);
        Assert.Equal(1, EpisodeController.instance.statistics.killedTargetCharactersAmount);

        // While the dialog blocks play, half a second of held movement must leave x unchanged to
        // one decimal place.
        Assert.True(EpisodeController.instance.IsGameplayBlocked());
        float x = player.transform.position.x;
        ReInput.Feed.SetAxis(0, "Move Horizontal", 1f);
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(x, player.transform.position.x, 1);
        // The first Jump pages the dialog, which is still playing afterwards; the second Jump ends
        // it.
        Press("Jump");
        EngineLoop.RunSeconds(0.3f);
        Assert.True(EpisodeController.instance.dialogs.DialogIsPlaying());
        Press("Jump");
        Until(() => !EpisodeController.instance.IsGameplayBlocked(), "the dialog does not end");

        Level4.Walk("Move Horizontal", 1f, p => p.x > 8.5f);
        Shown("GameResultUi");
        Assert.Equal(EpisodeController.GameResult.VICTORY, EpisodeController.instance.gameResult);
        Until(() => GameResultUi.instance.winScreenPanel.Success.activeSelf, "the success result does not play");
        var save = Level4.Slots.GetCurrentSaveGameData();
        // The points reach the save some time after the victory, so the test waits before reading
        // them.
        Until(() => save.GetObjsPoints(Stat.Drug) == 1010, "the points are not saved");
        Assert.Equal(1500, save.GetObjsPoints(Stat.Corrupt));
        Assert.Equal(0, save.GetObjsPoints(Stat.Stealth)); // the optional objective was not done
        Assert.True(save.IsLevelCompleted(4));
        // Level 10 is the one that continue loads below as scn_episode10.
        Assert.True(Level4.Slots.IsLevelAvailable(10));

        EngineLoop.RunSeconds(1f);
        Press("UISubmit");
        Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "scn_episode10", "continue does not load the next level");
    }

    // Five guests dying together count as a combo of five: the combo message is published, the x5 challenge completes and shows its
    // message; a restart clears the done challenges.
    [Fact]
    public void AComboOfFiveCompletesItsChallenge()
    {
        Level4.Start();
        int combo = 0;
        Messenger.episode.Subscribe<ComboMessage>(m => combo = m.points);
        Level4.DropTheLamp(under: false);
        Until(() => combo == 5, "the combo is not counted");
        // This dictionary is read again after the restart, so the restart must reset these same
        // challenge objects for the last check to see Idle.
        var challenges = LevelChallengeObjectiveController.Instance.GetChallengeObjectives();
        Assert.Equal(LevelChallengeObjective.LevelChallengeStateE.Done, challenges[LevelChallengeObjective.LevelChallengeTypeE.ComboX5].TriggerState);
        Assert.Equal(LevelChallengeObjective.LevelChallengeStateE.Idle, challenges[LevelChallengeObjective.LevelChallengeTypeE.ComboX10].TriggerState);
        Until(() => ComboUi.instance.transform.Find("Message/Message").GetComponent<Text>().text.Contains("COMBO X5"), "the challenge message does not show");

        EpisodeController.instance.RestartGame(); // the pause menu's restart
        Level4.Playing();
        Assert.Equal(LevelChallengeObjective.LevelChallengeStateE.Idle, challenges[LevelChallengeObjective.LevelChallengeTypeE.ComboX5].TriggerState);
    }

    // A dancer stabbed from the dancers' right: the host sees the body, runs to the level's telephone and calls the police.
    [Fact]
    public void AGuestWhoFindsABodyCallsThePoliceFromTheTelephone()
    {
        Level4.Start();
        PoliceReportMessage report = null;
        Messenger.episode.Subscribe<PoliceReportMessage>(m => report = m);
        // Ends right of the dancers and a little below them, then turns to face left before the
        // stab with item 0.
        Level4.Walk("Move Horizontal", 1f, p => p.x > 3.9f);
        Level4.Walk("Move Vertical", -1f, p => p.z < -1.8f);
        Move("Move Horizontal", -1f);
        Press("Item0");
        Press("UseItem");
        Assert.True(EngineLoop.RunUntil(() => report != null, 600), "nobody calls the police");
        var phone = GameObject.Find("Location_Party/" + Location.NODES_ROOT + "/LocationNode_Telephone").transform.position;
        // The report's sender is the caller, who must be within a unit of the telephone node.
        Assert.InRange(Vector3.Distance(((Component)report.Sender).transform.position, phone), 0f, 1f);
        Assert.True(EpisodeController.instance.events.policeCall);
    }
}
