/*
 * Counts deaths of actors tagged actorsTag toward totalAmount, but a police report that arrives
 * while the state is not FINISHED marks the objective failed. Reaching the total sets isFinished
 * without unsubscribing from deaths, so later tagged deaths still raise the count that is shown.
 */
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using System.Collections.Generic;

public class KillActorsWithTagCountNoPolice : ObjectiveBase
{
    [Header("Objective specific")] public string actorsTag; 

    public int curentAmount = 0; 

    public int totalAmount = 10;

    List<CharacterBase> _charactersToKill;
    List<CharacterBase> _originalCharactersToKill;
    private TinyMessenger.TinyMessageSubscriptionToken token;

    protected override void BeforeInit()
    {
        Messenger.episode.Subscribe<ActorDeathMessage>(OnCharacterDeath);
        token = Messenger.episode.Subscribe<PoliceReportMessage>(FailTask);
    }

    private void OnCharacterDeath(ActorDeathMessage message)
    {
        ProcessCharacterDeath(message.actor);
    }

    private void ProcessCharacterDeath(Actor owner)
    {
        if (owner.actor.gameObject.HasTag(actorsTag))
        {
            curentAmount++;
            OnUpdate();
        }

        if (curentAmount >= totalAmount)
        {
            isFinished = true;
            OnUpdate();
        }
    }

    private void FailTask(PoliceReportMessage mes)
    {
        // Guarded by currentState rather than isFinished; once the state is FINISHED, a report
        // changes nothing and the subscription stays.
        if (currentState != ObjectiveState.FINISHED)
        {
            Messenger.episode.Unsubscribe<PoliceReportMessage>(token);
            // Failure sets the state directly and leaves curentAmount as it is.
            currentState = ObjectiveState.FAILED;
            OnUpdate();
        }
    }

    public override string GetText()
    {
        return string.Format(base.GetText(), GetKilledAmount(), totalAmount);
    }

    private int GetKilledAmount()
    {
        return curentAmount;
    }
}
