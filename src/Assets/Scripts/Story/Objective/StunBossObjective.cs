/*
 * Finishes once the amounts carried by stun messages add up to count. If the task was hidden it is
 * revealed at that point. GetText can show progress against the starting amount.
 */
using Ui;
using UnityEngine;

public class StunBossObjective : ObjectiveBase
{
    int _totalAmount;

    TinyMessenger.TinyMessageSubscriptionToken token;

    public bool UseCounters;

    public int count = 1;

    protected override void BeforeInit()
    {
        _totalAmount = count;
        token = Messenger.episode.Subscribe<StunBossMessage>(onItemGot);
    }

    void onItemGot(StunBossMessage obj)
    {
        if (isFinished) return;
        
        // goItem is subtracted as an amount, so count 3 and a message of 2 leaves 1. Count can
        // drop below zero, which makes the progress figure exceed the total.
        count -= obj.goItem;
        if (count <= 0)
        {
            isFinished = true;
            if (isHidden)
                ShowTask();
            Messenger.episode.Unsubscribe<StunBossMessage>(token);
        }

        OnUpdate();
    }

    public override string GetText()
    {
        return UseCounters ? string.Format(base.GetText(), GetActivatedCount(), _totalAmount) : base.GetText();
    }

    int GetActivatedCount()
    {
        return _totalAmount - count;
    }
}
