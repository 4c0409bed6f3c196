/*
 * Fume trap that poisons actors in its trigger box. Activation marks it used, removes highlights
 * and the HUD, plays the fumes, poisons every character already inside the box and starts a
 * disableTime timer. While it is active, entering actors that are not lifted are poisoned too.
 * Each poisoning shows a drunk sign, publishes a PoisonVegasMessage, waits 5 to 9 seconds and then
 * deals 5 physical damage. Once maxVictimCount distinct actors have been hit, the trap disarms.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Interactables.Base.Interactions;
using Interactables.Items;
using Interactables.Items.Base;
using Interactables.Traps;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using UnityEngine.Events;

public class PoisonPunchTrapInteractable : TrapBase, InteractionSource
{
    public int maxVictimCount;
    public ParticleSystem fumePs;
    public BoxCollider trigger;
    public float disableTime;
    private bool isActive;

    int damage = 5;
    private List<int> victimList = new List<int>();

    public void Awake()
    {
        base.Awake();
        if (trigger == null)
        {
            Debug.LogWarning("No trigger is attached to this Trap " + gameObject.name);
        }

        trigger.isTrigger = true;
    }

    IEnumerable<Interaction> InteractionSource.GetInteractions(CharacterBase user)
    {
        if (isUsed)
        {
            return new List<Interaction>();
        }

        var listInteraction = new List<Interaction>();

        listInteraction.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,
            ActivateTrap));
        return listInteraction;
    }

    public void ActivateTrap(GameObject activator, Interaction interaction)
    {
        if (isUsed)
        {
            return;
        }

        SetUsed(activator, true);
        // isActive gates OnTriggerEnter and stays true until DisarmTrap.
        isActive = true;

        foreach (ItemHighlight highlight in GetComponentsInChildren<ItemHighlight>())
            highlight.Disable();
        io.DestroyHud();
        fumePs.Play();
        NpcInTrigger();

        StartCoroutine(DisarmTrapTimer());
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isActive) return;

        Actor actor = EpisodeControllerCharacters.GetActor(other.gameObject);
        if (actor == null)
            return;

        var itemLiftable = other.GetComponent<Liftable>();
        if (!itemLiftable.lifted)
            StartCoroutine(AddDamage(actor));
    }

    private void NpcInTrigger()
    {
        var allNpc = EpisodeController.instance.characters.GetAllCharacters();
        // Membership is judged by each character's pivot position inside the trigger's world-space
        // bounds, so a character whose origin lies just outside is not hit.
        var validNpc = allNpc.Where(e => trigger.bounds.Contains(e.transform.position)).ToList();
        validNpc.ConvertAll(e => EpisodeControllerCharacters.GetActor(e.gameObject)).ForEach(e =>
        {
            StartCoroutine(AddDamage(e));
        });
    }
    
    
    private IEnumerator AddDamage(Actor actor)
    {
        if (actor == null)
        {
            yield return null;
            yield break;
        }

        actor.hud.ShowDrunkSign(true);
        Messenger.episode.Publish(new PoisonVegasMessage(actor));
        // Integer Random.Range excludes its upper bound, so the delay is a whole 5 to 9 seconds.
        yield return new WaitForSeconds(Random.Range(5, 10));
        Act(actor);
    }

    private void Act(Actor actor)
    {
        actor.hud.StopShowDrunkSign();
        actor.health.ReceiveDamage(damage, DamageType.PHYSICAL);
        // Victims are counted by instance ID, so an actor poisoned twice counts once toward
        // maxVictimCount.
        if (!victimList.Contains(actor.GetInstanceID())) // Check for dublicates
            victimList.Add(actor.GetInstanceID());
        if (victimList.Count >= maxVictimCount)
            DisarmTrap();
    }
    
    private IEnumerator DisarmTrapTimer()
    {
        yield return new WaitForSeconds(disableTime);
        DisarmTrap();
    }
    
    

    public override void DisarmTrap()
    {
        base.DisarmTrap();
        fumePs.Stop();
        isActive = false;
        StopCoroutine(DisarmTrapTimer());
    }
}
