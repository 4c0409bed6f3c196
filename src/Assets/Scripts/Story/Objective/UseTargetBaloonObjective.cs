/*
 * Finishes when a portable balloon is used on an actor whose GameObject carries actorTag. The
 * subscription ends at that point, and messages about actors without the tag are ignored.
 */
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui;
using UnityEngine;

public class UseTargetBaloonObjective : ObjectiveBase
{
  public string actorTag;

    TinyMessenger.TinyMessageSubscriptionToken token;

    protected override void BeforeInit()
    {
        token = Messenger.episode.Subscribe<UsePortableBaloonMessage>(onUseItem);
    }

    void onUseItem(UsePortableBaloonMessage owner)
    {
        if (AllTheTags.HasTag(owner.actor.gameObject, actorTag))
        {
            isFinished = true;
            Messenger.episode.Unsubscribe<UsePortableBaloonMessage>(token);
            OnUpdate();
        }
    }
}
