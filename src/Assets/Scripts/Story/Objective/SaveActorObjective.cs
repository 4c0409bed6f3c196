/*
 * Fails the objective when an actor whose name contains any entry of actorNames dies. With an
 * empty list nothing is subscribed, so it can never fail this way.
 */
using System.Linq;
using Ui;
using UnityEngine;

public class SaveActorObjective : ObjectiveBase
{
    [Header("Objective specific")] public System.Collections.Generic.List<string> actorNames = new System.Collections.Generic.List<string>();

    TinyMessenger.TinyMessageSubscriptionToken token;

    protected override void BeforeInit()
    {
        if (actorNames.Count == 0)
            return;

        token = Messenger.episode.Subscribe<ActorDeathMessage>(OnActorDead);
    }

    private void OnActorDead(ActorDeathMessage obj)
    {
        // This is a substring match, so the entry "Guard" also matches an actor named "Guard_02".
        // Deaths of other actors still refresh the objective through OnUpdate.
        if (actorNames.Any(e => obj.actor.name.Contains(e)))
        {
            DeActivate();
            Messenger.episode.Unsubscribe<ActorDeathMessage>(token);
        }

        OnUpdate();
    }
}
