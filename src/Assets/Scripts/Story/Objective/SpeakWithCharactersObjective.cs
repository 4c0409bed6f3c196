/*
 * Completes after talking with a set number of listed actors, and fails if listed actors die
 * first. Each dialogue message with a remaining target removes that target and lowers count. At
 * zero the objective is marked finished and both subscriptions end. Death messages only matter for
 * actors still in targets. GetText can show progress as done versus total.
 */
using System.Collections.Generic;
using Ui;
using UnityEngine;

public class SpeakWithCharactersObjective : ObjectiveBase
{
    int totalCount;
    TinyMessenger.TinyMessageSubscriptionToken token;
    TinyMessenger.TinyMessageSubscriptionToken tokenDeath;

    [Header("Objective specific")] public bool UseCounters = true;

    public bool OneFromList;

    public int count = 1;

    public List<Actor> targets = new List<Actor>();

    protected override void BeforeInit()
    {
        if (targets.Count == 0)
        {
            Debug.LogError("REPORT MORROW");
        }

        // This keeps the starting goal, because count is decremented as talks happen and the
        // displayed progress is derived from the difference.
        totalCount = count;
        token = Messenger.episode.Subscribe<SpeakWithCharMessage>(OnDialogue);
        tokenDeath = Messenger.episode.Subscribe<ActorDeathMessage>(OnDeath);
    }


    //When character is speaking. 
    private void OnDialogue(SpeakWithCharMessage obj)
    {
        // Remove returns false for strangers and for targets already spoken to, so each target
        // counts once. For example, count 2 with targets A, B and C finishes after talking to A
        // then B.
        if (!targets.Remove(obj.goItem))
            return;
        count--;
        if (count <= 0)
        {
            isFinished = true;
            Messenger.episode.Unsubscribe<SpeakWithCharMessage>(token);
            Messenger.episode.Unsubscribe<ActorDeathMessage>(tokenDeath);
        }

        OnUpdate();
    }

    void OnDeath(ActorDeathMessage target)
    {
        bool targetFound = false;

        if (targets.Contains(target.actor))
        {
            // With OneFromList, dead targets are removed one by one and the objective fails only
            // when the list is empty. Targets removed by dialogue also shrink that list. Otherwise
            // any listed death fails the objective.
            if (OneFromList)
            {
                targets.Remove(target.actor);
                if (targets.Count == 0)
                    targetFound = true;
            }
            else
            {
                targetFound = true;
            }


            if (targetFound)
            {
                currentState = ObjectiveState.FAILED;
                OnUpdate();
                Messenger.episode.Unsubscribe<ActorDeathMessage>(tokenDeath);
                AppController.instance.input.SetGameInputEnabled(true);
            }
        }


    }

    public override string GetText()
    {
        // The localized text acts as a format string: {0} is talks done and {1} is the goal. For
        // example, a goal of 3 with one talk made gives 1 and 3.
        return UseCounters ? string.Format(base.GetText(), GetActivatedCount(), totalCount) : base.GetText();
    }

    int GetActivatedCount()
    {
        return totalCount - count;
    }
}
