/*
 * Counts activations of listed traps and finishes when count reaches zero, revealing the task if
 * it was hidden. A direction arrow can point at the first listed trap. GetText can show progress
 * against the starting amount.
 */
using System.Collections.Generic;
using Interactables.Traps;
using Ui;
using UnityEngine;

public class UseTargetTrapObjective : ObjectiveBase
{
    int _totalAmount;

    [Header("Objective specific")]
    TinyMessenger.TinyMessageSubscriptionToken token;

    public bool UseCounters;
    public List<TrapBase> trapsExample;

    public int count = 1; //How many times you need to activate a trap before completing the objective

    protected override void BeforeInit()
    {
        _totalAmount = count;

        // Only the first trap gets a direction arrow, and only when it is present and not null.
        if (trapsExample != null && trapsExample.Count > 0 && trapsExample[0] != null)
        {
            CreateObjectiveDirection(trapsExample[0].gameObject.transform, this);
        }

        token = Messenger.episode.Subscribe<UseTrapMessage>(onItemGot);
    }

    void onItemGot(UseTrapMessage obj)
    {
        if (isFinished)
            return;

        foreach (var trap in trapsExample)
        {
            if (trap == null)
            {
                Debug.LogError("Element is null");
                // A null entry aborts the whole message before the completion check, so that
                // activation is not counted.
                return;
            }

            // Traps are matched by GameObject name. Two list entries with the same name both
            // decrement count for one activation, so a count of 2 would complete at once.
            if (trap.name == obj.goTrap.name)
            {
                count--;
                OnUpdate();
            }
        }

        if (count <= 0)
        {
            isFinished = true;
            if (isHidden)
                ShowTask();
            OnUpdate();
            Messenger.episode.Unsubscribe<UseTrapMessage>(token);
        }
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
