using System.Linq;
using Assets.Scripts.Audio;
using Interactables.Base.Interactions;
using Interactables.Containers;
using Rewired;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // A level-1 guest comes alive at launch (AI and physics on): its FSM walks it from where it stands to a location node
    // (a walk may time out on the way, then it dances there and walks on), where it dances.
    [Fact]
    public void GuestWalksToANodeAndDances()
    {
        TestGame.StartLevel(Host.LevelScene.Name, EpisodeController.CharacterTypeE.Darius);
        Actor guest = EpisodeController.instance.characters.GetAllActors().First(a => a.name == "Guest_2");
        Vector3 start = guest.transform.position;
        var owner = guest.GetComponent<NodeCanvas.StateMachines.FSMOwner>();
        // Three conditions together: in the Dance state, more than 1 unit from where the guest
        // started (so not dancing in place), and within 1 of a location node.
        Assert.True(EngineLoop.RunUntil(() => owner.currentStateName == "Dance" && Vector3.Distance(guest.transform.position, start) > 1f
            && Location.current.nodes.GetAllNodes().Any(n => Vector3.Distance(n.transform.position, guest.transform.position) < 1f), 1500),
            "the guest does not dance at a node");
    }

    // The first level started from level select: the player spawns among the guests and the move axis moves it; the level camera
    // follows: the chase handler tracks the player and the game camera moves to the handler, keeping its offset.
    [Fact]
    public void FirstLevelRunsAndTheCameraFollowsThePlayer()
    {
        PlayerCharacter player = TestGame.StartLevel(Host.LevelScene.Name, EpisodeController.CharacterTypeE.Darius);
        Assert.NotEmpty(EpisodeController.instance.characters.GetAllActors());
        Transform cam = EpisodeController.instance.cameras.currentCamera.transform;
        // The camera's x offset from the player is measured before any movement. It must come back
        // to within ±0.5 of it.
        float offset = cam.position.x - player.transform.position.x, x = player.transform.position.x;
        ReInput.Feed.SetAxis(0, "Move Horizontal", 1f);
        EngineLoop.RunSeconds(1.5f);
        ReInput.Feed.SetAxis(0, "Move Horizontal", 0f);
        // 3 s after stopping gives the camera time to catch up.
        EngineLoop.RunSeconds(3f);
        Assert.True(player.transform.position.x > x + 3f);
        Assert.InRange(cam.position.x - player.transform.position.x, offset - 0.5f, offset + 0.5f);
    }

    // The music follows pause and continue: the menu button muffles the level music (cut-off and reverb up), again restores it.
    [Fact]
    public void PauseMufflesTheLevelMusicAndContinueRestoresIt()
    {
        TestGame.StartLevel(Host.LevelScene.Name, EpisodeController.CharacterTypeE.Darius);
        var audio = AppController.instance.audio;
        // CutOff is 0 in play and 0.5 while paused, as is Reverb.
        Assert.Equal(0f, audio.GetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff"));
        TestGame.Press("UIMenu");
        TestGame.Shown("InGamePauseUi");
        Assert.Equal(0.5f, audio.GetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff"));
        Assert.Equal(0.5f, audio.GetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb"));
        TestGame.Press("UIMenu");
        TestGame.Shown("InGameUi");
        Assert.Equal(0f, audio.GetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff"));
        // After continue, the menu channel is muted again.
        Assert.Equal(0f, audio.GetVolum(AudioBank.AudioChanel.Menu));
    }

    // The knife kills the dancing guest (counted as killed); a living guest cannot be lifted nor an empty-handed player hide
    // anything; the body is lifted, carried to the dumpster and hidden there: gone from the level, one place less in the dumpster.
    [Fact]
    public void KnifeKillsAGuestAndTheBodyIsHiddenInTheDumpster()
    {
        PlayerCharacter player = TestGame.StartLevel(Host.LevelScene.Name, EpisodeController.CharacterTypeE.Darius);
        Actor guest = EpisodeController.instance.characters.GetAllActors().First(a => a.name == "Guest_Dancer");
        var dumpster = Object.FindObjectOfType<BodyContainerInteractable>();
        player.transform.position = guest.transform.position + new Vector3(-1.5f, 0f, 0f);
        EngineLoop.RunSeconds(0.2f);

        // PickUp next to a living guest lifts nothing.
        TestGame.Press("PickUp");
        EngineLoop.RunSeconds(0.5f);
        Assert.False(player.carrier.IsCarrying());
        TestGame.Press("Use");
        // Use with empty hands hides nothing, so the dumpster still has 5 places.
        Assert.Equal(5, dumpster.bodyCapasity);

        TestGame.Press("UseItem");
        TestGame.Until(() => guest.health.IsDead(), "the knife did not kill the guest");
        Assert.Equal(1, EpisodeController.instance.statistics.killedInitialCharactersAmount);

        // Waits 0.5 s after the kill before trying to lift the body.
        EngineLoop.RunSeconds(0.5f);
        TestGame.Press("PickUp");
        TestGame.Until(() => player.carrier.CurrentLiftable == guest.GetComponent<Liftable>(), "the body is not lifted");
        player.transform.position = dumpster.transform.position + new Vector3(-1f, 0f, 1f);
        EngineLoop.RunSeconds(0.3f);
        // The carried body follows the player's x, to 1 decimal place.
        Assert.Equal(guest.transform.position.x, player.transform.position.x, 1);

        TestGame.Press("Use");
        TestGame.Until(() => guest == null, "the body is not hidden");
        // One body hidden: 5 places become 4.
        Assert.Equal(4, dumpster.bodyCapasity);
        Assert.False(player.carrier.IsCarrying());
        Assert.DoesNotContain(EpisodeController.instance.characters.GetAllActors(), a => a.name == "Guest_Dancer");
    }

    // Level 1's objective, every guest killed, wins it: not while one lives; with the last one the result screen shows the victory,
    // the objective's points are saved and level 2 opens.
    [Fact]
    public void KillingEveryGuestWinsTheFirstLevel()
    {
        // The callback opens level 1 in the slot before the level runs.
        TestGame.StartLevel(Host.LevelScene.Name, EpisodeController.CharacterTypeE.Darius, () => AppController.instance.levels.UpdateAvailableLevels()); // level 1 open
        var guests = EpisodeController.instance.characters.GetAllActors().ToList();
        // Every guest but the first is killed. After 1 s the result must still be NONE.
        foreach (Actor guest in guests.Skip(1))
        {
            guest.health.ReceiveDamage(1000, DamageType.PHYSICAL, true);
        }
        EngineLoop.RunSeconds(1f);
        Assert.Equal(EpisodeController.GameResult.NONE, EpisodeController.instance.gameResult);
        guests[0].health.ReceiveDamage(1000, DamageType.PHYSICAL, true);
        TestGame.Shown("GameResultUi");
        Assert.Equal(EpisodeController.GameResult.VICTORY, EpisodeController.instance.gameResult);
        var slots = AppController.instance.saveGame.saveGameSlotController;
        // The victory saves 1500 Corrupt points.
        TestGame.Until(() => slots.GetCurrentSaveGameData().GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Corrupt) == 1500, "the points are not saved");
        Assert.True(slots.IsLevelAvailable(2));
    }

    // Footsteps: the walk animation's step events play the default steps; in the snow patch the zone's snow steps, out of it
    // the default again.
    [Fact]
    public void StepsSoundOfTheZoneThePlayerWalksIn()
    {
        PlayerCharacter player = TestGame.StartLevel(Host.LevelScene.Name, EpisodeController.CharacterTypeE.Darius);
        var steps = Object.FindObjectOfType<StepAudioController>();
        // The start point lies left of the snow patch, and walking along +x crosses it.
        player.transform.position = new Vector3(-14f, 0f, -7f);
        int regular = Played("Regular"), snow = Played("Snow");
        ReInput.Feed.SetAxis(0, "Move Horizontal", 1f);
        TestGame.Until(() => Played("Regular") > regular, "no steps while walking");
        TestGame.Until(() => steps.GetCurrStepType() == AudioBank.StepType.Snow, "the snow patch is not entered");
        // Re-read once inside the snow. No default step may be added while the player is in it.
        regular = Played("Regular");
        TestGame.Until(() => Played("Snow") > snow, "no snow steps in the snow");
        Assert.Equal(regular, Played("Regular"));
        TestGame.Until(() => steps.GetCurrStepType() == AudioBank.StepType.Default, "the snow patch is not left");
        snow = Played("Snow");
        TestGame.Until(() => Played("Regular") > regular, "no default steps out of the snow");
        ReInput.Feed.SetAxis(0, "Move Horizontal", 0f);
        Assert.Equal(snow, Played("Snow"));
    }

    /// <summary>
    /// Counts every FMOD instance ever made on that event path. The counts only grow, so each check
    /// compares against an earlier reading.
    /// </summary>
    static int Played(string footsteps) => FMODUnity.RuntimeManager.instances.Count(i => i.path == "event:/SFX/Player/Footsteps_" + footsteps);
}
