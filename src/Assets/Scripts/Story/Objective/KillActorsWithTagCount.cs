/*
 * Counts deaths of actors tagged actorsTag and finishes when curentAmount reaches totalAmount,
 * then stops listening for deaths. Deaths of untagged actors are ignored. Individual actors are
 * not tracked, so each death message for a tagged actor adds one.
 */
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using System.Collections.Generic;

public class KillActorsWithTagCount : ObjectiveBase
{
    [Header("Objective specific")] public string actorsTag; 

    public int curentAmount = 0; 

    public int totalAmount = 10;

    List<CharacterBase> _charactersToKill;
    List<CharacterBase> _originalCharactersToKill;
    private TinyMessenger.TinyMessageSubscriptionToken token;

    protected override void BeforeInit()
    { 
        token = Messenger.episode.Subscribe<ActorDeathMessage>(OnCharacterDeath);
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

        // Checked on every death, tagged or not; with totalAmount 3, for example, the objective
        // finishes on the third tagged death.
        if (curentAmount >= totalAmount)
        {
            isFinished = true;
            Messenger.episode.Unsubscribe<ActorDeathMessage>(token);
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
