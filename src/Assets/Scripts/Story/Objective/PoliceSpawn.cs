/*
 * Acts on the first police-coming message received while active. By default it deactivates the
 * objective; with invert set it finishes it instead.
 */
using UnityEngine;

public class PoliceSpawn : ObjectiveBase
{
    public bool invert = false;

    private TinyMessenger.TinyMessageSubscriptionToken token;

    protected override void BeforeInit()
    {
        if (!invert)
        {
            token = Messenger.episode.Subscribe<PoliceComingMessage>((m) => {
                // Messages that arrive while the state is not ACTIVE are ignored and the
                // subscription is kept, so a later message can still trigger it.
                if (currentState == ObjectiveState.ACTIVE)
                {
                    DeActivate();
                    OnUpdate();
                    Messenger.episode.Unsubscribe<PoliceComingMessage>(token);
                }
            });
        }
        else
        {
            token = Messenger.episode.Subscribe<PoliceComingMessage>((m) => {
                if (currentState == ObjectiveState.ACTIVE)
                {
                    isFinished = true;
                    OnUpdate();
                    Messenger.episode.Unsubscribe<PoliceComingMessage>(token);
                }
            });
        }
    }
}
