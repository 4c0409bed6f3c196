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
      if ((Object) this.actor == (Object) null)
        this.EndAction(new bool?(false));
      else
      {
        Liftable component = this.actor.GetComponent<Liftable>();
        Debug.Log((object) "CheckPlayerCarrierAndSendAttackAction liftable");
        if ((Object) component != (Object) null && (Object) component.ownerCarrier != (Object) null)
        {
          Debug.Log((object) ("CheckPlayerCarrierAndSendAttackAction liftable" + (component.ownerCarrier == (Object) null).ToString()));
          if (component.ownerCarrier.CompareTag("PlayerCharacter"))
            this.actor.ai.SendAttackedEvent(component.ownerCarrier);
        }
        this.EndAction(new bool?(true));
      }
    }
  }
}
