/*
 * Counts distinct actors reported poisoned through PoisonVegasMessage on the episode messenger,
 * and finishes once the configured count is reached. BeforeInit saves count as the total and
 * subscribes. Each newly poisoned actor lowers the remaining count, and GetText can show progress
 * as done out of total.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoisonPeopleOnVegasObjective : ObjectiveBase
{
    [Header("Objective specific")]
    private TinyMessenger.TinyMessageSubscriptionToken token;

    public bool UseCounters;

    private int _totalAmount = 0;

    public int count = 1; 
    /// <summary>
    /// Actors already counted. A repeated message for the same actor leaves count unchanged.
    /// </summary>
    private List<Actor> poisoned = new List<Actor>();

    protected override void BeforeInit()
    {
        _totalAmount = count;
        token = Messenger.episode.Subscribe<PoisonVegasMessage>(onItemGot);
    }

    private void onItemGot(PoisonVegasMessage obj)
    {
        if (isFinished)
        {
            return;
        }

        if (!poisoned.Contains(obj.poisonAct))
        {
            poisoned.Add(obj.poisonAct);
            count--;
            OnUpdate();
        }

        if (count <= 0)
        {
            isFinished = true;

            if (isHidden)
            {
                ShowTask();
            }
            Messenger.episode.Unsubscribe<PoisonVegasMessage>(token);
            OnUpdate();
        }
    }

    public override string GetText()
    {
        // With UseCounters, a count of 3 and two distinct actors poisoned gives the format
        // arguments 2 and 3.
        return UseCounters ? string.Format(base.GetText(), GetActivatedCount(), _totalAmount) : base.GetText();
    }

    private int GetActivatedCount()
    {
        return _totalAmount - count;
    }

}
