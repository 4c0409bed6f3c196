using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;
using Rewired;
using Ui.Ingame;
using UnityEngine;
using Xunit;
using static TestGame;

public class PoliceTests
{
    /// <summary>
    /// Every level here is played as Darius.
    /// </summary>
    static PlayerCharacter StartLevel(string scene) => TestGame.StartLevel(scene, EpisodeController.CharacterTypeE.Darius);

    /// <summary>
    /// Walks right only, so x must lie right of the player. The limit's result is not checked: if
    /// the player falls short of x, the walk just stops and later assertions fail.
    /// </summary>
    static void WalkTo(PlayerCharacter player, float x)
    {
        ReInput.Feed.SetAxis(0, "Move Horizontal", 1f);
        EngineLoop.RunUntil(() => player.transform.position.x >= x, 200);
        ReInput.Feed.SetAxis(0, "Move Horizontal", 0f);
        EngineLoop.Step();
    }

    // The player stabs a guest in sight of another: the witness calls the police, who come by car with two cops; the cops search,
    // recognize the player, beat him down and carry him to the car: the game ends in an arrest and the result screen shows.
    [Fact]
    public void AWitnessCallsThePoliceWhoComeByCarAndArrestThePlayer()
    {
        PlayerCharacter player = StartLevel(Host.PoliceLevel.Name);
        var victim = Guest("Guest_Victim");
        // The item picked up at x -7.3 is what the UseItem below kills the victim with.
        WalkTo(player, -7.3f);
        TestGame.Press("PickUp");
        // Stops 1.5 left of the victim, facing right, close enough for the stab.
        WalkTo(player, victim.transform.position.x - 1.5f);
        TestGame.Press("UseItem");
        EngineLoop.RunSeconds(0.5f);
        Assert.True(victim.health.IsDead());
        var events = EpisodeController.instance.events;
        Until(() => events.policeEvent != null, "nobody called the police");
        Assert.True(AllTheTags.HasTag(victim.gameObject, "BODY_COUNTED"));
        var car = events.policeEvent.currentTransport;
        // Only actors from this raid's car that carry the POLICE tag count, and there must be
        // exactly two.
        Until(() => EpisodeController.instance.characters.GetAllActors().Count(a => a.sourceTransport == car && a.gameObject.HasTag("POLICE")) == 2,
            "no cops came by the police car");
        Until(() => EpisodeController.instance.gameResult == EpisodeController.GameResult.ARREST, "the player was not arrested");
        TestGame.Shown("GameResultUi");
    }

    // A report with the police switched off only marks them called; a report while the police are here calls no second raid.
    [Fact]
    public void ReportsCallThePoliceOnceAndNotWhenSwitchedOff()
    {
        StartLevel(Host.LevelScene.Name);
        var events = EpisodeController.instance.events;
        // A report with null arguments. In this level the police are switched off, so it only sets
        // policeCall and makes no event.
        Messenger.episode.Publish(new PoliceReportMessage(null, null, null, false));
        Assert.True(events.policeCall);
        Assert.Null(events.policeEvent);

        // Starting a level replaces the controller, so events must be fetched again.
        StartLevel(Host.PoliceLevel.Name);
        events = EpisodeController.instance.events;
        Messenger.episode.Publish(new PoliceReportMessage(null, null, null, false));
        PoliceEvent raid = events.policeEvent;
        Assert.NotNull(raid);
        // A second report during the raid keeps the same event, and only one PoliceEvent exists.
        Messenger.episode.Publish(new PoliceReportMessage(null, null, null, false));
        Assert.Same(raid, events.policeEvent);
        Assert.True(events.PoliceSpawned);
        Assert.Single(Object.FindObjectsOfType<PoliceEvent>());
    }

    // A guest told to panic runs the panic reaction; one who has found a body keeps to that reaction and ignores a panic.
    [Fact]
    public void PanicIsTheGuestsReactionUnlessHeFoundABody()
    {
        StartLevel(Host.PoliceLevel.Name);
        var witness = Guest("Guest_Witness");
        witness.actorReactions.SendPanicReaction();
        Until(() => witness.ai.owner.behaviour.name == "ProcessPanicTaskFsm", "the guest did not panic");

        StartLevel(Host.PoliceLevel.Name);
        witness = Guest("Guest_Witness");
        // The victim is hurt directly rather than by the player, so the witness reacts to the body
        // alone.
        Guest("Guest_Victim").health.ReceiveDamage(10, DamageType.PHYSICAL, true);
        Until(() => witness.ai.owner.behaviour.name == "ProcessDeadBodyDiscoveryTaskFsm", "the witness did not react to the body");
        witness.actorReactions.SendPanicReaction();
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal("ProcessDeadBodyDiscoveryTaskFsm", witness.ai.owner.behaviour.name);
    }
    // The other world events: the cops of two raids killed (two a car), their car leaves empty (the first raid is sent to catch a
    // guest: his catcher killed, the other cop takes the task over); the next report calls a police helicopter besides the police,
    // as more than two cops died, and its cop shows the police badge; a carpet message sends the flying carpet, which crosses the
    // level, drops an item over the party and ends its event at the far side.
    [Fact]
    public void DeadCopsBringTheHelicopterAndTheCarpetDropsAnItem()
    {
        PlayerCharacter player = StartLevel(Host.PoliceLevel.Name);
        var events = EpisodeController.instance.events;
        for (int raid = 0; raid < 2; raid++)
        {
            // the first raid is to catch a guest, the second searches the territory
            Messenger.episode.Publish(new PoliceReportMessage(null, null, raid == 0 ? Guest("Guest_Witness") : player, raid == 0));
            var car = events.policeEvent.currentTransport;
            Until(() => EpisodeController.instance.characters.GetAllActors().Count(a => a.sourceTransport == car && a.gameObject.HasTag("POLICE")) == 2,
                "no cops came by the police car");
            // The cops get half a second to leave the car before their tasks are read.
            EngineLoop.RunSeconds(0.5f); // out of the car
            var cops = EpisodeController.instance.characters.GetAllActors().Where(a => a.sourceTransport == car).ToList();
            if (raid == 0) // the cop running after the guest is killed: the other takes his task over
            {
                // Single demands exactly one cop on the catch task.
                Actor catcher = cops.Single(c => c.ai.owner.behaviour.name == "CatchSuspectTaskFsm");
                catcher.health.ReceiveDamage(1000, DamageType.PHYSICAL, true);
                // Checked at once, without waiting: the takeover happens within the catcher's
                // death.
                Assert.Equal("CatchSuspectTaskFsm", cops.Single(c => c != catcher).ai.owner.behaviour.name);
            }
            // The dead catcher is skipped so that each cop is hit only once.
            foreach (Actor cop in cops.Where(c => !c.health.IsDead()))
            {
                cop.health.ReceiveDamage(1000, DamageType.PHYSICAL, true);
            }
            Until(() => events.policeEvent == null, "the police car did not leave without its cops", 30f);
            // Two dead cops are not yet enough for the helicopter.
            Assert.Null(events.helicopterEvent);
        }
        // With four cops dead, this report brings the helicopter as well as the police car.
        Messenger.episode.Publish(new PoliceReportMessage(null, null, null, false));
        Assert.NotNull(events.policeEvent);
        var helicopter = Assert.IsType<HelicopterEvent>(events.helicopterEvent);
        Until(() => EpisodeController.instance.characters.GetAllActors().Any(a => a.sourceTransport == helicopter.currentTransport), "the helicopter brought nobody");
        Actor heliCop = EpisodeController.instance.characters.GetAllActors().First(a => a.sourceTransport == helicopter.currentTransport);
        // The HUD is matched to the cop by its follow hook; the badge is an instance of the
        // EmotionIcon_POLICE prefab.
        Until(() => IngameUi.instance.GetComponentsInChildren<Ui.Ingame.Hud.CharacterHudUi>().Any(h => h.toFollow == heliCop.hud.hudHook
            && h.emotionsRoot.Find("EmotionIcon_POLICE(Clone)") != null), "the helicopter's cop shows no police badge");

        // The carpet drops its item when it passes a random point of its section, which a fast pass can miss: a few carpets.
        int bottles = Object.FindObjectsOfType<Interactables.Items.BoozeItem>().Length;
        // Stops at the first carpet that adds a bottle, after at most five.
        for (int i = 0; i < 5 && Object.FindObjectsOfType<Interactables.Items.BoozeItem>().Length == bottles; i++)
        {
            Messenger.episode.Publish(new CarpetMessage(null));
            // Publishing starts the carpet event at once.
            Assert.NotNull(events.carpetEvent);
            Until(() => events.carpetEvent == null, "the carpet did not cross the level");
        }
        Assert.Equal(bottles + 1, Object.FindObjectsOfType<Interactables.Items.BoozeItem>().Length);
    }
    // The cellphone item, used from the inventory, is spent and starts one of its events: here the terminator's, which opens his portal.
    [Fact]
    public void ThePhoneCallsTheTerminator()
    {
        PlayerCharacter player = StartLevel(Host.PoliceLevel.Name);
        var phone = Object.FindObjectOfType<Interactables.Items.CellphoneItem>();
        // Placed half a unit left of the phone, within pick-up reach.
        player.transform.position = phone.transform.position + new Vector3(-0.5f, 0f, 0f);
        EngineLoop.RunSeconds(0.2f);
        TestGame.Press("PickUp");
        Until(() => phone.owner == player.inventory, "the phone is not picked up");
        EngineLoop.RunSeconds(0.3f);
        TestGame.Press("Item1");
        // Checks that Item1 selected the phone before it is used.
        Assert.Same(phone, player.inventory.GetCurrentItem());
        TestGame.Press("UseItem");
        Until(() => Object.FindObjectOfType<TerminatorEvent>() != null, "the phone called nobody");
        Assert.NotNull(GameObject.Find("pref_TerminatorPortal(Clone)"));
        // The spent phone leaves the inventory.
        Assert.DoesNotContain(phone, player.inventory.items);
    }
}
