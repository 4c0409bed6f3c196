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
        return train.collider.enabled && train.anim.GetCurrentAnimatorStateInfo(0).IsName("anim_subwayIdleStation");
    }

    static void UntilAtStation(SubwayTrainArrivalController train)
    {
        Assert.True(EngineLoop.RunUntil(() => AtStation(train), 1500), train.name + " does not stop at the station");
    }

    static void UntilGone(SubwayTrainArrivalController train)
    {
        Assert.True(EngineLoop.RunUntil(() => !train.collider.enabled, 1000), train.name + " does not leave");
    }

    // The subway: the first train stops while the player is on the platform and does not take the level; the player boards it,
    // and when it arrives again with the player inside, the level is won.
    [Fact]
    public void TheTrainArrivingWithThePlayerInsideFinishesTheSubwayLevel()
    {
        PlayerCharacter player = StartLevel(Host.SubwayLevel.Name, Character.Darius);
        var train = SubwayController.Instance.trainArrivalControllerNext;
        EngineLoop.RunSeconds(5f);
        Until(() => train.collider.enabled && train.anim.GetCurrentAnimatorStateInfo(0).IsName("anim_subwayIdleStation"), "the train does not stop");
        player.transform.position = train.collider.transform.position; // the player walks in
        EngineLoop.RunSeconds(7f);
        Assert.True(train.isPlayerInside && SubwayController.Instance.playerBeacon.IsPlayerInTrain);
        Assert.Equal(EpisodeController.GameResult.NONE, EpisodeController.instance.gameResult);
        Assert.True(EngineLoop.RunUntil(() => EpisodeController.instance.gameResult == EpisodeController.GameResult.VICTORY, 1500), "the level is not won");
    }

    // Passengers: a train comes with actors from the pool on some of its seats and one waiting on the platform; when it leaves,
    // the seated ones go back to the pool (off the platform), the ones on the platform stay.
    [Fact]
    public void TrainsBringPassengersFromThePoolAndTakeTheSeatedOnesBack()
    {
        StartLevel(Host.SubwayLevel.Name, Character.Darius);
        var trains = new[] { Subway.trainArrivalControllerNext, Subway.trainArrivalControllerPrev };
        var seats = new List<SubwayActorSpawner>(); // a seat is taken at random: the first train with someone seated
        Assert.True(EngineLoop.RunUntil(() => AtStation(trains[0]) && (seats = trains.SelectMany(t => t.GetComponentsInChildren<SubwayActorSpawner>())
            .Where(s => !s.bossSpawner && s.actorOccupant != null && Vector3.Distance(s.actorOccupant.transform.position, s.transform.position) < 0.5f).ToList()).Count > 0, 4000), "no train brings passengers");
        var waiting = trains.Select(t => t.spawnStationPoint.GetComponentInChildren<SubwayActorSpawner>().actorOccupant).ToList();
        Assert.All(waiting, a => Assert.True(a != null && a.transform.position.z > -25f));
        Assert.Equal(seats.Count + 2, seats.Select(s => s.actorOccupant).Concat(waiting).Distinct().Count());

        UntilGone(trains[0]);
        EngineLoop.RunSeconds(0.5f);
        Assert.All(seats, s => Assert.True(s.actorOccupant.transform.position.z <= -25f, s.actorOccupant.name + " is not back in the pool"));
        Assert.All(waiting, a => Assert.True(a.transform.position.z > -25f, a.name + " left the platform"));
    }

    // A ride: a train leaving while the player is on the platform leaves him there (his beacon stays at S5); he boards the next
    // train to the previous station, rides in its wagon while his beacon moves on the map, and arrives at S4.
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
        Assert.False(beacon.IsPlayerMoving || beacon.IsPlayerInTrain);

        UntilAtStation(train);
        player.transform.position = train.collider.transform.position; // the player walks in
        UntilGone(train);
        Assert.True(beacon.IsPlayerMoving);
        Assert.Null(beacon.currentPosition);
        Assert.Equal("S4", beacon.GetNextPlayerPosition().stationID);
        Assert.Same(train.collider.transform, player.transform.parent);
        UntilAtStation(train);
        Assert.Equal("S4", beacon.currentPosition.stationID);
        Assert.False(beacon.IsPlayerMoving);
        Assert.NotSame(train.collider.transform, player.transform.parent);
    }

    // The chase: picking up the GPS tracker starts it; the boss's beacon rides its road on the map, and when it comes to the
    // player's station the boss is put on the seat of the arriving train going his way.
    [Fact]
    public void TheGpsTrackerStartsTheChaseAndTheBossComesByTrainToThePlayersStation()
    {
        PlayerCharacter player = StartLevel(Host.SubwayLevel.Name, Character.Darius);
        var gps = Object.FindObjectOfType<ItemGPSTracker>();
        player.transform.position = gps.transform.position + new Vector3(-0.5f, 0f, 0f);
        EngineLoop.RunSeconds(0.2f);
        Press("PickUp");
        Until(() => Subway.IsChaseStarted, "picking up the GPS tracker does not start the chase");
        var enemy = Subway.enemyBeacon;
        var road = enemy.GetCurrentStation();
        Assert.NotNull(road);
        Assert.Null(Subway.bossActor);

        Assert.True(EngineLoop.RunUntil(() => Subway.bossActor != null, 6000), "the boss does not come");
        Assert.NotSame(road, enemy.GetCurrentStation());
        Assert.Same(Subway.playerBeacon.currentPosition, enemy.GetCurrentStation());
        var train = new[] { Subway.trainArrivalControllerNext, Subway.trainArrivalControllerPrev }.Single(t => t.isBossInside);
        Assert.True(Vector3.Distance(Subway.bossActor.transform.position, train.bossActorSpawner.transform.position) < 0.5f);
    }
}
