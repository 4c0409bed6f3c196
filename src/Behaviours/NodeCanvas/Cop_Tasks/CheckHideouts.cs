/*
 * Lets a cop find and hit an occupied hideout within sight radius of the agent. A random roll
 * against failChance can fail the search outright. Otherwise the actor walks to an occupied
 * hideout and shows a sightline to it. On arrival it attacks the hideout, deals damage to it and
 * succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Interactables.Hideouts;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[Name("Check Hideouts")]
[Category("PartyHard2/Cop")]
public class CheckHideouts : ActionTask<Actor>
{
    public float failChance;

    private bool revealing = false;
    private HideoutInteractable hideout;

    protected override void OnExecute()
    {
        // With failChance 0.25, roughly one run in four fails before any hideout is looked at.
        if (UnityEngine.Random.value < failChance)
        {
            EndAction(false);
            return;
        }

        List<HideoutInteractable> allHideouts = HideoutInteractable.GetInteractablesInRange(agent.transform.position, Game.context.config.characters.sightRadius);

        if (!allHideouts.Any(h => h.occupied))
        {
            EndAction(false);
            return;
        }

       
        
        // Each occupied hideout replaces the stored hideout and issues a new move, so the last
        // occupied hideout in the list becomes the one visited.
        foreach(HideoutInteractable h in allHideouts)
        {
            if (h.occupied)
            {
                RevealHidingCharacter(h);
            }
        }

    }

    private void RevealHidingCharacter(HideoutInteractable hideout)
    {
        revealing = true;
        this.hideout = hideout;
        agent.movement.MoveTo(hideout.transform.position);
        agent.hud.ShowSightline(hideout.gameObject);
        
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // revealing stays false until a hideout has been picked, so arrival is only acted on once
        // the task is heading somewhere.
        if (revealing && agent.movement.IsArrived())
        {
            agent.attack.Attack(0, hideout.gameObject, null);
            // Deals 5 physical damage; revealing is reset so the hit happens only once.
            hideout.ReceiveDamage(5, DamageType.PHYSICAL, true, string.Empty);
            revealing = false;


            EndAction(true);
        }
    }

}
