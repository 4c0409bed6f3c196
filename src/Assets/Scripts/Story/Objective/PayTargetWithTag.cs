/*
 * Marks the objective finished once a payment message arrives whose object carries both the
 * "PAYED" tag and the configured tag, then unsubscribes.
 */
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;

public class PayTargetWithTag : ObjectiveBase
{
    private TinyMessenger.TinyMessageSubscriptionToken token;

    public string tag;

    protected override void BeforeInit()
    {
        token = Messenger.episode.Subscribe<PayActorMessage>(onItemGot);
    }

    private void onItemGot(PayActorMessage obj)
    {
        if (obj.goItem.gameObject.HasTag("PAYED") && obj.goItem.gameObject.HasTag(tag))
        {
            ShowTask();
            isFinished = true;
            OnUpdate();

            // Unsubscribing here keeps later payments from running the completion steps again.
            Messenger.episode.Unsubscribe<PayActorMessage>(token);
        }
    }
}
