/*
 * Counts every acid death broadcast on the episode messenger, with no filter on who died. It
 * finishes once totalAmount is reached, then unsubscribes so the count stops at that value.
 */
using UnityEngine;

public class KillActorsByAcidObjective : ObjectiveBase
{
    [Header("Objective specific")] public int totalAmount = 10; 

    public int curentAmount = 0; 
    private TinyMessenger.TinyMessageSubscriptionToken token;

    protected override void BeforeInit()
    {
        token = Messenger.episode.Subscribe<ActorAcidDeathMessage>(ProcessCharacterDeath);
    }

    private void ProcessCharacterDeath(ActorAcidDeathMessage mess)
    {
        curentAmount++;
        if (curentAmount >= totalAmount)
        {
            isFinished = true;
            Messenger.episode.Unsubscribe<ActorAcidDeathMessage>(token);
        }
        OnUpdate();
    }

    public override string GetText()
    {
        // Fills the text's placeholders with the acid deaths so far and the target total.
        return string.Format(base.GetText(), GetKilledAmount(), totalAmount);
    }

    private int GetKilledAmount()
    {
        return curentAmount;
    }
}
