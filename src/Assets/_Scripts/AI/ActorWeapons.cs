/*
 * Base class and two concrete weapons for AI actors. Attack stores the target, the caller's hit
 * callback and an optional cancel condition, then starts the owner's attack animation with
 * OnAttackHit as its callback. The overrides pass the result to the caller first. They then apply
 * lethal and non-lethal damage to the target's DamageTarget, but only if the hit succeeded and the
 * target is still within range.
 */
using System;
using UnityEngine;

public abstract class ActorWeapone : MonoBehaviour
{
    public int attackAnimationId;
    public float range;
    public string _twitchID = string.Empty;

    protected GameObject currentTarget;
    
    public delegate void OnAttackHitEvent(bool success);

    private OnAttackHitEvent onAttackHitEvent;

    /// <summary>
    /// When it returns true at hit time, the melee weapon skips damage; it is replaced on every
    /// Attack call.
    /// </summary>
    public Func<bool> CustomConditionAct = null;

    public virtual void Attack(Actor owner, GameObject target, OnAttackHitEvent onHit, string twitchID = "", 
            Func<bool> func = null)
    {
        // No attack starts while the owner's animations report isCached, and no state changes in
        // that case.
        if(owner.animations.isCached)
        {
            return;
        }

        currentTarget = target;
        onAttackHitEvent = onHit;
        CustomConditionAct = func;
        owner.animations.PlayAttackAnimation(attackAnimationId, OnAttackHit);
        _twitchID = twitchID;
    }

    public virtual void OnAttackHit(bool success)
    {
        if(onAttackHitEvent != null)
        {
            onAttackHitEvent(success);
        }
    }
}

public class GenericMeleeActorWeapone : ActorWeapone
{
    public int lethalDamage;
    public int nonLethalDamage;

    public override void OnAttackHit(bool success)
    {
        // The caller's callback runs before any check below, so it fires even when no damage is
        // dealt.
        base.OnAttackHit(success);

        if(currentTarget == null || !success)
        {
            return;
        }

        // Range is measured from the weapon's transform at hit time, not when the attack began:
        // with range 2 and the target 2.5 away, no damage is dealt.
        if(Vector3.Distance(transform.position, currentTarget.transform.position) > range)
        {
            return;
        }

        if(CustomConditionAct != null && CustomConditionAct())
        {
            return;
        }

        var dmgTarget = currentTarget.GetComponent<DamageTarget>();
        if(dmgTarget == null)
        {
            return;
        }

        dmgTarget.ReceiveDamage(lethalDamage, DamageType.PHYSICAL, false, _twitchID);
        dmgTarget.ReceiveNonLethalDamage(nonLethalDamage, _twitchID);
    }
}


public class GenericRangeActorWeapon : ActorWeapone
{
    public int lethalDamage;
    public int nonLethalDamage;

    public override void OnAttackHit(bool success)
    {
        // Same flow as the melee weapon, but without the CustomConditionAct check.
        base.OnAttackHit(success);

        if (currentTarget == null || !success)
        {
            return;
        }

        if (Vector3.Distance(transform.position, currentTarget.transform.position) > range)
        {
            return;
        }


        var dmgTarget = currentTarget.GetComponent<DamageTarget>();
        if (dmgTarget == null)
        {
            return;
        }

        dmgTarget.ReceiveDamage(lethalDamage, DamageType.PHYSICAL, false, _twitchID);
        dmgTarget.ReceiveNonLethalDamage(nonLethalDamage, _twitchID);
    }
}
