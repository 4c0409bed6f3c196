/*
 * If the agent's actor is being carried by something tagged PlayerCharacter, it sends the actor's
 * AI an attacked event naming that carrier. The task succeeds whenever the actor exists and fails
 * otherwise.
 */
using Entities;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
  [Name("Check Player Carrier And Send Attack Action")]
  [Category("PartyHard2")]
  public class CheckPlayerCarrierAndSendAttackAction : ActionTask
  {
    private Actor actor;

    protected override void OnExecute()
    {
      this.actor = EpisodeControllerCharacters.GetActor(this.agent.gameObject);
      if (this.actor == null)
        this.EndAction(false);
      else
      {
        Liftable liftable = this.actor.GetComponent<Liftable>();
        Debug.Log("CheckPlayerCarrierAndSendAttackAction liftable");
        if (liftable != null && liftable.ownerCarrier != null)
        {
          Debug.Log("CheckPlayerCarrierAndSendAttackAction liftable" + (liftable.ownerCarrier == null).ToString());
          // Only a carrier with the PlayerCharacter tag triggers the event; other carriers leave
          // the AI untouched.
          if (liftable.ownerCarrier.CompareTag("PlayerCharacter"))
            this.actor.ai.SendAttackedEvent(liftable.ownerCarrier);
        }
        this.EndAction(true);
      }
    }
  }
}
