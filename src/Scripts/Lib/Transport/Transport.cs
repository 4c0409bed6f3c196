/*
 * Top-level transport component. Init subscribes to explosion messages and initializes the actors,
 * interactables, navigation obstacle and movement parts in that order. When this object explodes,
 * it finishes the interactables and movement, marks itself destroyed and announces it. Destroy
 * does the same teardown without the message and then removes the object.
 */
using NodeCanvas.StateMachines;
using System;
using TinyMessenger;
using TinyMessenger.Messages;
using UnityEngine;

namespace Assets.Scripts.Lib.Transport {
[RequireComponent(typeof(Explodable))]
public class Transport : TransportBase {

    private TinyMessageSubscriptionToken onExplodeToken;
    #region Initialize

    public bool IsDestroyed { get; set; }

	public void Init(TransportQueue transportQueue, GameObject transportMotorPrefab)
    {
        onExplodeToken = Messenger.episode.Subscribe<ObjectExplodedMessage>(OnExplode);

        if (damageTrigger != null)
        {
            damageTrigger.Activate();
        }

        actors.Init();
        interactables.Init();
        navigationObstacle.Init();
        movement.Init(transportQueue, transportMotorPrefab);
    }

    #endregion

    #region Event Handlers

    private void OnExplode(ObjectExplodedMessage message)
    {
        // Every explosion in the episode reaches this handler, so messages about other objects are
        // ignored.
        if (message.explodable.gameObject != gameObject)
        {
            return;
        }
        
        interactables.Finish();
        movement.Finish();

        // IsDestroyed is set before publishing, so listeners of TransportDestroyedMessage already
        // see it as true.
        IsDestroyed = true;
        Messenger.episode.Publish(new TransportDestroyedMessage(this));
        Messenger.episode.Unsubscribe<ObjectExplodedMessage>(onExplodeToken);

        if (damageTrigger != null)
        {
            damageTrigger.Deactivate();
        }
    }

    #endregion

    public void Destroy()
    {
        interactables.Finish();
        movement.Finish();

        Messenger.episode.Unsubscribe<ObjectExplodedMessage>(onExplodeToken);

        GameObject.Destroy(gameObject);
    }

}

}
