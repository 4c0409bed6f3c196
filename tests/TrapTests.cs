using System.Linq;
using Assets.Scripts.Interactables.Other;
using Interactables.Base.Interactions;
using Interactables.Items;
using Interactables.Items.Base;
using Interactables.Shortcuts;
using Interactables.Traps;
using PigeonCoopToolkit.AllTheTags.Internal;
using Rewired;
using Ui.Ingame;
using UnityEngine;
using Xunit;
using static TestGame;

// The traps and interactables of scn_episode3, each used as the player uses it: standing by it, the Use (or PickUp) button pressed.
public class TrapTests
{
    static PlayerCharacter StartLevel(Vector3 at)
    {
        PlayerCharacter player = TestGame.StartLevel(Host.TrapsLevel.Name, EpisodeController.CharacterTypeE.Darius);
        player.transform.position = at; // the player walks there
        // 0.3 s lets the offered interactions follow the move.
        EngineLoop.RunSeconds(0.3f);
        return player;
    }

    static T Find<T>(string name) where T : Component
    {
        // GameObject.Find returns null for a missing or inactive object, and GetComponent then
        // throws.
        return GameObject.Find(name).GetComponent<T>();
    }

    static bool Dead(Actor guest, bool accident)
    {
        // DEATH_BY_ACCIDENT tells an accident (true) from a murder (false). The health state and
        // the DEAD tag must both agree.
        return guest.health.IsDead() && guest.gameObject.HasTag("DEAD") && guest.gameObject.HasTag("DEATH_BY_ACCIDENT") == accident;
    }

    static bool DecalAt(DecalFXObj.DecalE element, Vector3 at)
    {
        // A decal of that element within 1.5 units of the spot, among the children of EnvDecals.
        return Find<EnvDecalsController>("EnvDecals").GetComponentsInChildren<DecalFXObj>()
            .Any(d => d.GetcurrElement() == element && Vector3.Distance(d.transform.position, at) < 1.5f);
    }

    // The tutorial poster opens on Use and closes when a trap is used; the electric box shocks the guest in its area to death (an
    // accident), and its sparks turn the leaking water into electric water that kills the guest standing in it; it is then spent.
    [Fact]
    public void ElectricTrapShocksItsAreaAndElectrifiesTheWater()
    {
        PlayerCharacter player = StartLevel(new Vector3(-7f, 0f, 0f));
        var poster = Find<TutorialUseTrapInteractable>("Tutorial_UseTrap");
        var wetSpot = new Vector3(-5f, 0f, -2f);
        // Up to 15 s, since the pipe's water decal takes time to appear.
        Until(() => DecalAt(DecalFXObj.DecalE.Water, wetSpot), "the pipe spilled no water", 15f);

        // The first Use opens the poster. The USE then offered is a GenericInteraction, and the
        // second Use works the box and closes the poster.
        TestGame.Press("Use");
        Assert.True(poster.border.activeSelf, "the tutorial poster did not open");
        Assert.IsType<GenericInteraction>(Offered(player, InteractionType.USE));

        TestGame.Press("Use");
        Assert.False(poster.border.activeSelf, "using a trap did not close the tutorial");
        Until(() => DecalAt(DecalFXObj.DecalE.ElectricWater, wetSpot), "the water was not electrified");
        Until(() => Dead(Guest("Guest_Shock"), true) && Dead(Guest("Guest_Wet"), true), "the shocked guests are not dead");
        // Guest_Boom, outside the box's area, lives.
        Assert.False(Guest("Guest_Boom").health.IsDead());
        Assert.False(player.health.IsDead());
        // Spent, the box offers the player nothing more.
        Assert.Empty(Find<InstantWaterElectroTrapInteractable>("Trap_ElectricBox").GetInteractions(player));
    }

    // The armed gift blows up when a guest comes near: the blast kills him (a murder, not an accident) and sets off the fuel barrel in
    // reach, whose flames burn the guest by it to death and leave fire on the floor; the player who walked off is unharmed.
    [Fact]
    public void ExplosiveTrapKillsAroundItAndSetsTheBarrelAflame()
    {
        PlayerCharacter player = StartLevel(new Vector3(1.3f, 0f, 0f));
        Actor boom = Guest("Guest_Boom"), burn = Guest("Guest_Burn");
        TestGame.Press("Use");
        // Walking toward -x for a second takes the player out of the blast.
        ReInput.Feed.SetAxis(0, "Move Horizontal", -1f);
        EngineLoop.RunSeconds(1f);
        ReInput.Feed.SetAxis(0, "Move Horizontal", 0f);

        // A murder: the accident tag must be absent.
        Until(() => Dead(boom, false), "the blast did not kill the guest");
        var barrel = Find<Flamable>("Barrel_Fuel");
        Until(() => barrel.isBurning, "the barrel did not catch fire");
        Assert.True(DecalAt(DecalFXObj.DecalE.Fire, barrel.transform.position), "no fire on the floor");
        Until(() => Dead(burn, true), "the guest by the barrel did not burn to death");
        Assert.False(player.health.IsDead());
    }

    // The chest gives an item of its loot that the level allows (never the booze), which the player picks up; the crate drops its
    // booze; the closet lets out its guests; each only once.
    [Fact]
    public void ChestCrateAndClosetGiveTheirContentOnce()
    {
        PlayerCharacter player = StartLevel(new Vector3(-10.2f, 0f, 0f));
        TestGame.Press("Use");
        // Once opened, the chest offers no USE.
        Assert.Null(Offered(player, InteractionType.USE));
        // Time for the item to come out before PickUp.
        EngineLoop.RunSeconds(0.3f);
        TestGame.Press("PickUp");
        Until(() => player.inventory.items.Any(i => i is KnifeItem), "the chest's knife is not in the inventory");

        player.transform.position = new Vector3(-10.2f, 0f, 4f);
        EngineLoop.RunSeconds(0.3f);
        int boozes = Object.FindObjectsOfType<BoozeItem>().Length;
        TestGame.Press("Use");
        // Exactly one more booze item in the scene.
        Assert.Equal(boozes + 1, Object.FindObjectsOfType<BoozeItem>().Length);
        Assert.Null(Offered(player, InteractionType.USE));

        player.transform.position = new Vector3(-10.2f, 0f, -4f);
        EngineLoop.RunSeconds(0.3f);
        int guests = EpisodeController.instance.characters.GetAllActors().Count();
        TestGame.Press("Use");
        // Two guests come out: 20 actors become 22.
        Until(() => EpisodeController.instance.characters.GetAllActors().Count() == guests + 2, "the closet's guests did not come out");
        // Emptied, the closet offers no USE.
        Assert.Null(Offered(player, InteractionType.USE));
    }

    // In the garbage bin the player is out of sight; getting out is all that is offered to him, and it shows him again.
    [Fact]
    public void HideoutHidesThePlayerAndLetsHimOut()
    {
        PlayerCharacter player = StartLevel(new Vector3(-8f, 0f, -2.6f));
        TestGame.Press("PickUp");
        Until(() => player.animations.isHidden, "the player is not hidden");
        // Getting out is exclusive, so nothing else is offered.
        Assert.True(Offered(player, InteractionType.PICK_UP).isExclusive);
        Assert.Null(Offered(player, InteractionType.USE)); // the tutorial poster nearby is not offered to a hidden player
        // The marker is hidden with him.
        Assert.False(player.animations.visuals.Find("PlayerMarker").gameObject.activeSelf);

        TestGame.Press("PickUp");
        Until(() => !player.animations.isHidden, "the player did not get out");
        Assert.True(player.animations.visuals.Find("PlayerMarker").gameObject.activeSelf);
    }

    // The shortcut's entrances move the player to the other end, and back; once its lock is set (a blast by it) the shortcut closes.
    [Fact]
    public void ShortcutMovesThePlayerUntilItsLockIsSet()
    {
        PlayerCharacter player = StartLevel(new Vector3(-6f, 0f, 4.6f));
        var shortcut = Find<LevelShortcut>("Shortcut_Wall");
        TestGame.Press("Use");
        // Vector3 == allows only a tiny difference, so he must come out exactly at the entrance.
        Until(() => player.transform.position == shortcut.entranceB.transform.position, "the player did not come out at the other end");
        // A pause before using the shortcut again.
        EngineLoop.RunSeconds(0.5f);
        TestGame.Press("Use");
        Until(() => player.transform.position == shortcut.entranceA.transform.position, "the player did not come back");

        // Put at B: if the shortcut still worked, Use would move him to A.
        player.transform.position = shortcut.entranceB.transform.position;
        // An explosion at the lock sets it.
        Object.Instantiate(Resources.Load<GameObject>("DamageDealers/pref_Explosion"), shortcut.lockable.transform.position, Quaternion.identity);
        EngineLoop.RunSeconds(0.5f);
        Assert.True(shortcut.locked);
        TestGame.Press("Use");
        EngineLoop.RunSeconds(1f);
        // Locked, it leaves him at B.
        Assert.Equal(shortcut.entranceB.transform.position, player.transform.position);
    }

    // Started, the snowmobile drives off on its own and knocks out the guest on its way.
    [Fact]
    public void SnowmobileDrivesAndRunsOverTheGuest()
    {
        StartLevel(new Vector3(13.3f, 0f, -4f));
        var sled = GameObject.Find("Snowmobile").transform;
        float x = sled.position.x;
        TestGame.Press("Use");
        Until(() => Guest("Guest_Road").health.IsUnconcious(), "the guest was not run over");
        // Driven more than 2 units toward -x.
        Assert.True(sled.position.x < x - 2f);
        // Run over, the guest is knocked out, not killed.
        Assert.False(Guest("Guest_Road").health.IsDead());
    }

    // On the forklift the player rides it: accelerating drives it (fork first) with him on it; getting off leaves it where it stopped.
    [Fact]
    public void ForkliftDrivesWithThePlayerOnIt()
    {
        PlayerCharacter player = StartLevel(new Vector3(5f, 0f, -6.6f));
        var forklift = GameObject.Find("Forklift").transform;
        TestGame.Press("PickUp");
        Until(() => player.animations.isDriving, "the player did not get on");
        Vector3 start = forklift.position;
        ReInput.Feed.SetAxis(0, "Move Vertical", 1f);
        // Accelerating for 1.5 s, then 1 s to roll out.
        EngineLoop.RunSeconds(1.5f);
        ReInput.Feed.SetAxis(0, "Move Vertical", 0f);
        EngineLoop.RunSeconds(1f);
        // Fork first means toward +x.
        Assert.True(forklift.position.x > start.x + 1f, "the forklift did not drive: " + forklift.position);
        // He is parented to the forklift while driving.
        Assert.Equal(forklift, player.transform.parent);

        TestGame.Press("PickUp");
        Until(() => !player.animations.isDriving, "the player did not get off");
        Vector3 stop = forklift.position;
        EngineLoop.RunSeconds(1f);
        Assert.Null(player.transform.parent);
        Assert.True(Vector3.Distance(forklift.position, stop) < 0.1f, "the forklift went on without its driver");
        // He is put down more than a unit from where it stopped.
        Assert.True(Vector3.Distance(player.transform.position, stop) > 1f);
    }

    // Tipped over, the toxic barrel spills its acid on the guest by it, who dissolves (acid damage: dying, then dead by accident).
    [Fact]
    public void ToxicBarrelDissolvesTheGuestInItsAcid()
    {
        PlayerCharacter player = StartLevel(new Vector3(0f, 0f, -5.5f));
        Actor guest = Guest("Guest_Acid");
        TestGame.Press("Use");
        // Acid damage leaves him dying first.
        Until(() => guest.health.dying, "the acid did not reach the guest");
        Assert.False(guest.health.IsDead()); // the acid takes its time
        Until(() => Dead(guest, true), "the guest did not dissolve");
        Assert.Empty(Find<ToxicBarrelTrapInteractable>("Trap_ToxicBarrel").GetInteractions(player));
        Assert.False(player.health.IsDead());
    }

    // The chandelier, its rope cut, falls on the guest below it and kills him; the player who cut it is unharmed.
    [Fact]
    public void ChandelierFallsOnTheGuestBelow()
    {
        PlayerCharacter player = StartLevel(new Vector3(0f, 0f, 5.5f));
        TestGame.Press("Use");
        Until(() => Guest("Guest_Below").health.IsDead(), "the chandelier did not kill the guest below");
        Assert.False(Guest("Guest_Acid").health.IsDead());
        Assert.False(player.health.IsDead());
        Assert.Empty(Find<FallTrapInteractable>("Trap_Chandelier").GetInteractions(player));
    }

    // The grinder is offered only to the player on its step; used, it grinds the guest at hand: dead, and out of the game.
    [Fact]
    public void GrinderGrindsTheGuestAtHand()
    {
        PlayerCharacter player = StartLevel(new Vector3(17f, 0f, 3f));
        // From z = 3 the grinder offers nothing. At z = 4.8, on its step, it does.
        Assert.Null(Offered(player, InteractionType.USE));
        player.transform.position = new Vector3(17f, 0f, 4.8f);
        EngineLoop.RunSeconds(0.3f);
        Actor guest = Guest("Guest_Grind");
        TestGame.Press("Use");
        Until(() => guest.health.IsDead(), "the grinder did not kill the guest");
        // Ground, he is gone from the actors as well as dead.
        Assert.DoesNotContain(guest, EpisodeController.instance.characters.GetAllActors());
        Assert.False(player.health.IsDead());
    }

    // Darius rides the bike: the vertical axis drives it forward and its front kills the guest it runs over; getting off puts him
    // down at a free side of the bike.
    [Fact]
    public void BikeRunsOverTheGuestAndLetsDariusOff()
    {
        PlayerCharacter player = StartLevel(new Vector3(-15.6f, 0f, -7f));
        var bike = GameObject.Find("Bike").transform;
        TestGame.Press("PickUp");
        Until(() => player.animations.isDriving, "Darius did not get on");
        Assert.Equal(bike, player.transform.parent);
        float z = bike.position.z;
        ReInput.Feed.SetAxis(0, "Move Vertical", 1f);
        // The axis stays held until the guest is dead, and the death counts as a murder.
        Until(() => Dead(Guest("Guest_Bike"), false), "the guest was not run over");
        // That kill also finishes the run-over objective.
        Until(() => Find<KillDriveObjective>("Objective_RunOver").GetState() == ObjectiveBase.ObjectiveState.FINISHED, "the drive kill was not counted");
        ReInput.Feed.SetAxis(0, "Move Vertical", 0f);
        // Checked after the axis is released.
        Assert.True(bike.position.z > z + 2f, "the bike did not drive: " + bike.position);

        TestGame.Press("PickUp");
        Until(() => !player.animations.isDriving, "Darius did not get off");
        Assert.Null(player.transform.parent);
        // 1.5 units from the bike to one decimal: 1.46 passes, 1.6 fails.
        Assert.Equal(1.5f, Vector3.Distance(player.transform.position, bike.position), 1);
    }

    // The bike is Darius's: another character's ride is refused and the bike stays where it is, still offered.
    [Fact]
    public void BikeRefusesAnotherCharacter()
    {
        // Predator, not Darius.
        PlayerCharacter player = TestGame.StartLevel(Host.TrapsLevel.Name, EpisodeController.CharacterTypeE.Predator);
        player.transform.position = new Vector3(-15.6f, 0f, -7f);
        EngineLoop.RunSeconds(0.3f);
        var bike = GameObject.Find("Bike").transform;
        Vector3 at = bike.position;
        TestGame.Press("PickUp");
        EngineLoop.RunSeconds(1f);
        Assert.False(player.animations.isDriving);
        Assert.Null(player.transform.parent);
        Assert.True(Vector3.Distance(at, bike.position) < 0.1f, "the bike moved");
        // Refused, the bike is still offered.
        Assert.NotNull(Offered(player, InteractionType.PICK_UP));
    }

    // Pushed off, the wheelchair rolls back into the guest behind it and hurts him; after its drive time it stops there, kinematic.
    [Fact]
    public void WheelchairRollsIntoTheGuestAndStops()
    {
        PlayerCharacter player = StartLevel(new Vector3(-5.3f, 0f, -4.8f));
        var chair = Find<Rigidbody>("Trap_Wheelchair");
        Actor guest = Guest("Guest_Chair");
        float health = guest.health.currentHealth;
        TestGame.Press("Use");
        // Pushed, it is no longer kinematic, so physics moves it.
        Assert.False(chair.isKinematic);
        Until(() => guest.health.currentHealth < health, "the wheelchair did not hit the guest");
        Until(() => chair.isKinematic, "the wheelchair did not stop");
        Vector3 stop = chair.position;
        EngineLoop.RunSeconds(1f);
        // Kinematic again, it stays exactly where it stopped.
        Assert.Equal(stop, chair.position);
        // Rolled back past z = -6.
        Assert.True(stop.z < -6f, "the wheelchair did not roll: " + stop);
        // Used once, it offers nothing more.
        Assert.Empty(Find<WheelchairInteractable>("Trap_Wheelchair").GetInteractions(player));
    }
}
