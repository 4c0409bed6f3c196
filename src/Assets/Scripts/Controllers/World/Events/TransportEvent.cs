/*
 * Runs one transport visit as an event: StartEvent spawns the transport prefab, subscribes to
 * episode messages and tells the transport to enter. Transport messages are ignored unless they
 * name currentTransport; on arrival the transport spawns characters, and the actor list comes back
 * later through onSpawnComplete. Each spawned actor that dies or is removed is dropped from
 * spawnedActors, and once the list is empty the transport is sent to leave. The event ends when
 * the transport reports it left, or when it is destroyed and no spawned actors remain; EndEvent
 * then destroys the borrowed location nodes and drops every subscription.
 */
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using Assets.Scripts.Controllers.Game.AchievementController;
using TinyMessenger.Messages;
using UnityEngine;
using static Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements;
using Assets.Scripts.Lib.Transport;
public class TransportEvent : EventBase
{
    public delegate void OnTransportArrivedDel();

    public GameObject transportPrefab;
    public GameObject transportMotorPrefab;
    public List<GameObject> charactersToSpawn;
    public bool ForceAchievement;
    public EClientGameState achievementToProcess;

    /// <summary>
    /// Starts empty so the Length checks in the node helpers hold before StartEvent fills it.
    /// </summary>
    private LocationNode[] locationNodes = new LocationNode[0];

    [ReadOnly]
    public Transport currentTransport;

    [ReadOnly]
    private List<Actor> spawnedActors;
    /// <summary>
    /// Stored so that EndEvent can unsubscribe each handler; StartEvent sets all six.
    /// </summary>
    TinyMessenger.TinyMessageSubscriptionToken transportArriviedToken, transportDriveInToken, transportDestroyedToken, transportLeftToken, actorDeathToken, actorRemovedToken;

    /// <summary>
    /// Only OnTransportDestroyed sets this; EndEventIfPossible also needs an empty actor list.
    /// </summary>
    private bool transportLeft;
    private Transform locationNodeDefaultParent;
    public OnTransportArrivedDel onTransportArrivedDel;

    public override void Init()
    {
        // Init must run before any actor message arrives, because ProcessActorRemoval reads this
        // list.
        spawnedActors = new List<Actor>();
    }

    public override void StartEvent()
    {
        // Created at 10000 on every axis, away from the scene, before Init and Enter run.
        var t = Instantiate(transportPrefab, new Vector3(10000, 10000, 10000), Quaternion.identity);
        currentTransport = t.GetComponent<Transport>();

        currentTransport.Init(EpisodeController.instance.events.transportQueue, transportMotorPrefab);

        actorDeathToken = Messenger.episode.Subscribe<ActorDeathMessage>(ActorDeath);
        actorRemovedToken = Messenger.episode.Subscribe<ActorRemovedFromGameMessage>(ActorRemoved);
        transportArriviedToken = Messenger.episode.Subscribe<TransportArrivedMessage>(OnTransportArrived);
        transportDriveInToken = Messenger.episode.Subscribe<TransportDriveInSlotMessage>(OnTransportDriveIn);
        transportDestroyedToken = Messenger.episode.Subscribe<TransportDestroyedMessage>(OnTransportDestroyed);
        transportLeftToken = Messenger.episode.Subscribe<TransportLeftMessage>(OnTransportLeft);
        // The transport's child nodes are collected and disabled, so they stay inactive until
        // arrival moves them into the location.
        locationNodes = t.GetComponentsInChildren<LocationNode>();
        EnableLocationNodeComponent(false);

        currentTransport.movement.Enter();

        // The achievement is granted at start only when ForceAchievement is set and the controller
        // instance exists.
        if (ForceAchievement && AchievementController.Instance != null)
        {
            AchievementController.Instance.ProcessAchievement(achievementToProcess);
        }
    }

    private void ActorDeath(ActorDeathMessage message)
    {
        ProcessActorRemoval(message.actor);
    }

    private void ActorRemoved(ActorRemovedFromGameMessage message)
    {
        ProcessActorRemoval(message.actor);
    }

    private void ProcessActorRemoval(Actor actor)
    {
        // Runs for every death or removal in the episode, not only for this event's actors; the
        // Contains check skips the rest.
        Debug.Log("ProcessActorRemoval total=" + spawnedActors.Count + " " + actor.gameObject.name);

        if (spawnedActors.Contains(actor))
        {
            spawnedActors.Remove(actor);

            // When the last spawned actor is gone the transport is sent away; the event itself
            // ends only once transportLeft is also set.
            if (spawnedActors.Count == 0)
            {
                ReturnTransport();
            }

            EndEventIfPossible();
        }
    }

    private void OnTransportArrived(TransportArrivedMessage message)
    {
        if (message.transport != currentTransport) return;
        // Listeners run before the transport is marked as arrived and before any character spawns.
        if (onTransportArrivedDel != null) onTransportArrivedDel();
        currentTransport.movement.Arrived();
        Debug.Log("characters to spawn " + charactersToSpawn.Count);
        currentTransport.actors.SpawnCharacters(charactersToSpawn);
        // Replaces spawnedActors with the delivered list and publishes it together with this
        // transport.
        currentTransport.actors.onSpawnComplete = delegate (List<Actor> actorList)
        {
            Debug.Log("OnTransportArrived spawned " + actorList.Count);
            spawnedActors.Clear();
            spawnedActors.AddRange(actorList);
            Messenger.episode.Publish(new TransportActorsSpawnedMessage(currentTransport, spawnedActors));
        };
        // Nodes join the current location only once the transport has arrived.
        PlaceLocationNodesInRoot();
    }

    private void OnTransportDriveIn(TransportDriveInSlotMessage message)
    {
        if (message.transport != currentTransport) return;
        currentTransport.movement.DriveIn();
    }

    private void OnTransportDestroyed(TransportDestroyedMessage message)
    {
        if (message.transport != currentTransport) return;
        // A destroyed transport counts as gone, but the event still waits for any remaining
        // spawned actors.
        transportLeft = true;
        EndEventIfPossible();
    }

    private void OnTransportLeft(TransportLeftMessage message)
    {
        if (message.transport != currentTransport) return;
        // A normal departure ends the event at once, without waiting for spawned actors.
        currentTransport.Destroy();
        EndEvent();
    }

    private void EndEventIfPossible()
    {
        if (spawnedActors.Count == 0 && transportLeft)
        {
            EndEvent();
        }
    }

    public override void EndEvent()
    {
        // Each collected node is unregistered from the current location and its GameObject
        // destroyed.
        ReturnLocationNodes();
        Messenger.episode.Unsubscribe<TransportArrivedMessage>(transportArriviedToken);
        Messenger.episode.Unsubscribe<TransportDriveInSlotMessage>(transportDriveInToken);
        Messenger.episode.Unsubscribe<TransportDestroyedMessage>(transportDestroyedToken);
        Messenger.episode.Unsubscribe<TransportLeftMessage>(transportLeftToken);
        Messenger.episode.Unsubscribe<ActorRemovedFromGameMessage>(actorRemovedToken);
        Messenger.episode.Unsubscribe<ActorDeathMessage>(actorDeathToken);
        base.EndEvent();
    }

    private void ReturnTransport()
    {
        // Leave is not called on a transport that is already destroyed.
        if (currentTransport.IsDestroyed) return;

        currentTransport.movement.Leave();
    }

    private void EnableLocationNodeComponent(bool s)
    {
        if (locationNodes.Length <= 0) return;
        foreach (var node in locationNodes)
        {
            node.enabled = s;
        }
    }

    private void PlaceLocationNodesInRoot()
    {
        if (locationNodes.Length <= 0) return;
        foreach (var node in locationNodes)
        {
            // Moves each node under the location's _Nodes child and enables it again before
            // registering it.
            node.transform.parent = EpisodeController.instance.locations.currentLocation.transform.FindChild("_Nodes");
            node.enabled = true;
            EpisodeController.instance.locations.currentLocation.nodes.RegisterNode(node);
        }
    }

    private void ReturnLocationNodes()
    {
        if (locationNodes.Length <= 0) return;
        foreach (var node in locationNodes)
        {
            EpisodeController.instance.locations.currentLocation.nodes.UnRegisterNode(node);
            Destroy(node.gameObject);
        }
    }
}
