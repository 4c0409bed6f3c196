using System.Collections.Generic;
using System.Linq;
using Interactables.Items;
using UnityEngine;
using Xunit;
using static TestGame;
using Character = EpisodeController.CharacterTypeE;

// The subway level (scn_episode10): trains with passengers from the actor pool, the player's rides on the station map, the boss's chase.
public class SubwayTests
{
    static SubwayController Subway => SubwayController.Instance;

    static bool AtStation(SubwayTrainArrivalController train)
    {
        // Both must hold, because UntilGone takes the collider turning off as the train leaving.
        return train.collider.enabled && train.anim.GetCurrentAnimatorStateInfo(0).IsName("anim_subwayIdleStation");
    }

    static void UntilAtStation(SubwayTrainArrivalController train)
    {
        // The limit is in frames, not seconds. Until converts seconds to frames.
        Assert.True(EngineLoop.RunUntil(() => AtStation(train), 1500), train.name + " does not stop at the station");
    }

    static bool GameInput()
    {
        // Game input counts as on only while every map of category 0 is enabled.
        return Rewired.ReInput.players.GetPlayer(0).controllers.maps.GetAllMaps().Where(m => m.categoryId == 0).All(m => m.enabled); // the "Default" category
    }

    static void UntilGone(SubwayTrainArrivalController train)
    {
        // The collider turning off marks the train gone, within 1000 frames.
        Assert.True(EngineLoop.RunUntil(() => !train.collider.enabled, 1000), train.name + " does not leave");
    }

    // The level started, and the GPS tracker on the platform picked up: the game's only start of the boss's chase.
    static PlayerCharacter StartChase()
    {
        PlayerCharacter player = StartLevel(Host.SubwayLevel.Name, Character.Darius);
        var gps = Object.FindObjectOfType<ItemGPSTracker>();
        // Half a unit beside the tracker puts it in reach of PickUp. The 0.2 s lets the offered
        // interactions follow the move.
        player.transform.position = gps.transform.position + new Vector3(-0.5f, 0f, 0f);
        EngineLoop.RunSeconds(0.2f);
        Press("PickUp");
        Until(() => Subway.IsChaseStarted, "picking up the GPS tracker does not start the chase");
        return player;
    }

    // Passengers: a train comes with actors from the pool on some of its seats and one waiting on the platform; when it leaves,
    // the seated ones go back to the pool (off the platform), the ones on the platform stay.
    [Fact]
    public void TrainsBringPassengersFromThePoolAndTakeTheSeatedOnesBack()
    {
        StartLevel(Host.SubwayLevel.Name, Character.Darius);
        var trains = new[] { Subway.trainArrivalControllerNext, Subway.trainArrivalControllerPrev };
        var seats = new List<SubwayActorSpawner>(); // a seat is taken at random: the first train with someone seated
        // seats is reassigned on every check, so after the wait it holds the occupied seats of
        // both trains as they were when the first train stood at the station. Boss spawners are
        // left out, and an occupant counts as seated only within 0.5 of its seat.
        Assert.True(EngineLoop.RunUntil(() => AtStation(trains[0]) && (seats = trains.SelectMany(t => t.GetComponentsInChildren<SubwayActorSpawner>())
            .Where(s => !s.bossSpawner && s.actorOccupant != null && Vector3.Distance(s.actorOccupant.transform.position, s.transform.position) < 0.5f).ToList()).Count > 0, 4000), "no train brings passengers");
        // Each train's station spawn point holds the actor waiting on the platform.
        var waiting = trains.Select(t => t.spawnStationPoint.GetComponentInChildren<SubwayActorSpawner>().actorOccupant).ToList();
        // The pool lies at z <= -25, so anything above it is in the level.
        Assert.All(waiting, a => Assert.True(a != null && a.transform.position.z > -25f));
        // The seated actors and the two waiting ones must all differ: three seats give five
        // distinct actors.
        Assert.Equal(seats.Count + 2, seats.Select(s => s.actorOccupant).Concat(waiting).Distinct().Count());

        UntilGone(trains[0]);
        // Half a second for the seated actors to be moved back.
        EngineLoop.RunSeconds(0.5f);
        Assert.All(seats, s => Assert.True(s.actorOccupant.transform.position.z <= -25f, s.actorOccupant.name + " is not back in the pool"));
        Assert.All(waiting, a => Assert.True(a.transform.position.z > -25f, a.name + " left the platform"));
    }

    // A ride: a train leaving while the player is on the platform leaves him there (his beacon stays at S5); he boards the next
    // train to the previous station, rides in its wagon while his beacon moves on the map, and arrives at S4; a ride alone does not end the level.
    [Fact]
    public void ThePlayerRidesToThePreviousStationOnlyInsideTheTrain()
    {
        PlayerCharacter player = StartLevel(Host.SubwayLevel.Name, Character.Darius);
        var beacon = Subway.playerBeacon;
        var train = Subway.trainArrivalControllerPrev;
        Assert.Equal("S5", beacon.currentPosition.stationID);
        UntilAtStation(train);
        UntilGone(train);
        EngineLoop.RunSeconds(1f);
        Assert.Equal("S5", beacon.currentPosition.stationID);
        // Left on the platform, his beacon neither moves nor counts him in a train.
        Assert.False(beacon.IsPlayerMoving || beacon.IsPlayerInTrain);

        // The same train's next stop.
        UntilAtStation(train);
        player.transform.position = train.collider.transform.position; // the player walks in
        UntilGone(train);
        Assert.True(beacon.IsPlayerMoving);
        // On the way his beacon is at no station, and its next position is S4.
        Assert.Null(beacon.currentPosition);
        Assert.Equal("S4", beacon.GetNextPlayerPosition().stationID);
        // He is parented to the train's collider, so he moves with the wagon.
        Assert.Same(train.collider.transform, player.transform.parent);
        UntilAtStation(train);
        Assert.Equal("S4", beacon.currentPosition.stationID);
        Assert.False(beacon.IsPlayerMoving);
        // On arrival he is off the train again.
        Assert.NotSame(train.collider.transform, player.transform.parent);
        // Seven seconds at S4 with no result: a ride alone neither wins nor loses.
        EngineLoop.RunSeconds(7f);
        Assert.Equal(EpisodeController.GameResult.NONE, EpisodeController.instance.gameResult);
    }

    // The chase and the escape: picking up the GPS tracker starts the chase; the boss's beacon rides its road on the map, and
    // when it comes to the player's station the boss is put on the seat of the arriving train going his way. The player boards
    // it; in the tunnel he pulls the emergency brake, which stops the trains and starts the final dialog (input off); its end
    // counts as speaking with the boss (the level's objective), the train moves on and the level is won.
    [Fact]
    public void TheGpsTrackerBringsTheBossByTrainAndTheEmergencyBrakeInTheTunnelEndsTheLevelWithTheFinalDialog()
    {
        PlayerCharacter player = StartChase();
        var enemy = Subway.enemyBeacon;
        var road = enemy.GetCurrentStation();
        Assert.NotNull(road);
        // There is no boss actor until his beacon reaches the player's station.
        Assert.Null(Subway.bossActor);
        Assert.True(EngineLoop.RunUntil(() => Subway.bossActor != null, 6000), "the boss does not come");
        // By then his beacon has left the road it had when the chase started, for the player's
        // station.
        Assert.NotSame(road, enemy.GetCurrentStation());
        Assert.Same(Subway.playerBeacon.currentPosition, enemy.GetCurrentStation());
        // Single fails unless exactly one of the two trains carries him.
        var train = new[] { Subway.trainArrivalControllerNext, Subway.trainArrivalControllerPrev }.Single(t => t.isBossInside);
        // He sits on that train's boss spawner.
        Assert.True(Vector3.Distance(Subway.bossActor.transform.position, train.bossActorSpawner.transform.position) < 0.5f);
        UntilAtStation(train);
        player.transform.position = train.collider.transform.position; // the player walks in
        UntilGone(train);
        Assert.True(train.isPlayerInside && train.isBossInside);
        var objective = Object.FindObjectOfType<SpeakWithCharactersObjective>();
        Assert.Equal(ObjectiveBase.ObjectiveState.ACTIVE, objective.currentState);

        // Half a unit beside the brake puts it in reach of Use.
        player.transform.position = train.brake.transform.position + new Vector3(-0.5f, 0f, 0f);
        EngineLoop.RunSeconds(0.2f);
        Press("Use");
        Assert.True(train.brake.GetEmergencyBreak(), "the brake is not pulled");
        // The final dialog turns game input off.
        Until(() => !GameInput(), "the final dialog does not start");
        Assert.True(EngineLoop.RunUntil(() => objective.currentState == ObjectiveBase.ObjectiveState.FINISHED, 1200), "the dialog does not count");
        // Input is back once the dialog has ended.
        Assert.True(GameInput());
        Assert.True(EngineLoop.RunUntil(() => EpisodeController.instance.gameResult == EpisodeController.GameResult.VICTORY, 600), "the level is not won");
    }

    // The boss at the end of his road: arriving by the previous-station train at the player's station, he takes a new road, gets
    // off and walks to the door of the train going his new way (the next-station train at the platform), boards it and leaves with it.
    [Fact]
    public void TheBossAtTheEndOfHisRoadChangesTrainsAtThePlayersStation()
    {
        PlayerCharacter player = StartChase();
        // Arranged: his road ends at the player's station (none of his ends at S5), and his road map is the G5/S2/S6 one, whose next
        // road (S2 to S6) starts on line S (the map picked at random may start the next road with a change of line, which he can't take).
        typeof(SubwayController).GetField("bossRoadMap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(Subway, new[] { new[] { "G5", "S2" }, new[] { "S2", "S6" }, new[] { "S6", "G5" } });
        // His road runs from S6 to the player's station. Init takes the path FindPath leaves in
        // targetPath.
        SubwaySeeker.Instance.FindPath("S6", "S5");
        Subway.enemyBeacon.Init(SubwaySeeker.Instance.targetPath);
        var prev = Subway.trainArrivalControllerPrev;
        var next = Subway.trainArrivalControllerNext;
        Assert.True(EngineLoop.RunUntil(() => Subway.bossActor != null, 3000), "the boss does not come");
        var boss = Subway.bossActor;
        Assert.True(prev.isBossInside);
        UntilAtStation(prev);
        // Being among the other train's trigger actors means he boarded.
        Assert.True(EngineLoop.RunUntil(() => next.GetComponentInChildren<ChildTriggerController>().actors.Contains(boss), 600), "the boss does not board the other train");
        Assert.False(prev.isBossInside);
        UntilGone(next);
        // With the train gone the controller holds no boss, and he is back in the pool (z <= -25).
        Assert.Null(Subway.bossActor);
        Assert.True(boss.transform.position.z <= -25f, "the boss did not leave with the train");
    }
}
