using Ui.GameResult;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;
using Result = EpisodeController.GameResult;

public class ResultTests
{
    /// <summary>
    /// Read anew each time, as a restart replaces the controller.
    /// </summary>
    static EpisodeController Episode => EpisodeController.instance;

    // A click on a button once its screen has shown it.
    static void Tap(string path)
    {
        // A click before the screen shows the button would find nothing.
        Until(() => GameObject.Find(path) != null, path + " is not shown");
        Click(path);
    }

    // The lamp dropped from under it kills the player: time slows, the death result plays (dead panel, red ramp), a later finish
    // does not turn it into a victory, and continue restarts the level afresh. An arrest there plays the busted result, and the
    // result screen's restart button restarts too.
    [Fact]
    public void ADeathShowsTheDeathResultAndRestartRestarts()
    {
        var player = Level4.Start();
        Level4.DropTheLamp(under: true);
        Until(() => player.health.IsDead(), "the lamp does not kill the player");
        Assert.Equal(Result.DEATH, Episode.gameResult);
        // At death, time slows below half speed and is back to 1 by the time the dead panel plays.
        Until(() => Time.timeScale < 0.5f, "time does not slow down");
        Shown("GameResultUi");
        Until(() => GameResultUi.instance.winScreenPanel.Dead.activeSelf, "the death result does not play");
        Assert.True(GameResultUi.instance.ramp.enabled);
        Assert.Equal(1f, Time.timeScale);
        // A finish after the death leaves the result at DEATH.
        Episode.FinishGame();
        Assert.Equal(Result.DEATH, Episode.gameResult);

        EngineLoop.RunSeconds(3.5f);
        Press("UISubmit");
        // Continue restarts afresh: no result, the player alive, and the first objective active
        // again.
        Level4.Playing();
        Assert.Equal(Result.NONE, Episode.gameResult);
        Assert.False(Level4.Player.health.IsDead());
        Assert.Equal(ObjectiveBase.ObjectiveState.ACTIVE, Level4.Objective("KillTheHost").currentState);

        Episode.ProcessPlayerCharacterArrest(); // as the police's arrest does
        Shown("GameResultUi");
        Until(() => GameResultUi.instance.winScreenPanel.Busted.activeSelf, "the busted result does not play");
        Assert.Equal(Result.ARREST, Episode.gameResult);
        Tap("UiController/GameResultUi/RestartButton");
        Level4.Playing();
        Assert.Equal(Result.NONE, Episode.gameResult);
    }

    // The pause menu: the menu button pauses (time stops, the player does not move) and again continues; options open from it and
    // back returns to it; restart starts the level again; exit, confirmed, leaves for the level select.
    [Fact]
    public void ThePauseMenuContinuesRestartsShowsOptionsAndExitsToTheLevelSelect()
    {
        var player = Level4.Start();
        Press("UIMenu");
        Shown("InGamePauseUi");
        Until(() => Time.timeScale == 0f, "time does not stop");
        float x = player.transform.position.x;
        Move("Move Horizontal", 1f);
        // Exact equality holds, as no time passes while paused.
        Assert.Equal(x, player.transform.position.x);
        Press("UIMenu");
        Shown("InGameUi");
        Until(() => Time.timeScale == 1f, "time does not start again");

        Press("UIMenu");
        Shown("InGamePauseUi");
        Tap("UiController/InGamePauseUi/ShowOptionsButton");
        Shown("MenuSettings");
        Press("UIGoBack");
        Shown("InGamePauseUi");

        var first = Episode;
        Tap("UiController/InGamePauseUi/RestartFromBeginningButton");
        Level4.Playing();
        // A restart makes a new EpisodeController.
        Assert.NotSame(first, Episode);
        Assert.Equal(1f, Time.timeScale);

        Press("UIMenu");
        Shown("InGamePauseUi");
        Tap("UiController/InGamePauseUi/ExitToMenuButton");
        Shown("WarningScreenUi");
        Tap("UiController/WarningScreenUi/OnYesPressedButton");
        Shown("LevelSelectUi");
        Assert.Equal("Street_Menu", SceneManager.GetActiveScene().name);
    }
}
