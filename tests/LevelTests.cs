using System.Linq;
using Interactables.Base.Interactions;
using Interactables.Containers;
using Rewired;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // The first level started from level select: the player spawns among the guests and the move axis moves it.
    [Fact]
    public void FirstLevelRunsAndThePlayerMoves()
    {
        PlayerCharacter player = TestGame.StartLevel(Host.LevelScene.Name, EpisodeController.CharacterTypeE.Darius);
        Assert.NotEmpty(EpisodeController.instance.characters.GetAllActors());

        float x = player.transform.position.x;
        ReInput.Feed.SetAxis(0, "Move Horizontal", 1f);
        EngineLoop.RunSeconds(0.5f);
        ReInput.Feed.SetAxis(0, "Move Horizontal", 0f);
        Assert.True(player.transform.position.x > x + 1f);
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

        TestGame.Press("PickUp");
        EngineLoop.RunSeconds(0.5f);
        Assert.False(player.carrier.IsCarrying());
        TestGame.Press("Use");
        Assert.Equal(5, dumpster.bodyCapasity);

        TestGame.Press("UseItem");
        TestGame.Until(() => guest.health.IsDead(), "the knife did not kill the guest");
        Assert.Equal(1, EpisodeController.instance.statistics.killedInitialCharactersAmount);

        EngineLoop.RunSeconds(0.5f);
        TestGame.Press("PickUp");
        TestGame.Until(() => player.carrier.CurrentLiftable == guest.GetComponent<Liftable>(), "the body is not lifted");
        player.transform.position = dumpster.transform.position + new Vector3(-1f, 0f, 1f);
        EngineLoop.RunSeconds(0.3f);
        Assert.Equal(guest.transform.position.x, player.transform.position.x, 1);

        TestGame.Press("Use");
        TestGame.Until(() => guest == null, "the body is not hidden");
        Assert.Equal(4, dumpster.bodyCapasity);
        Assert.False(player.carrier.IsCarrying());
        Assert.DoesNotContain(EpisodeController.instance.characters.GetAllActors(), a => a.name == "Guest_Dancer");
    }
}
