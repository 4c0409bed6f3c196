/*
 * Runs attacks through the ActorWeapone components on this object, chosen by index. isAttacking
 * blocks new attacks until the weapon reports back through OnAttackFinished, and canAttack must
 * also be true.
 */
using UnityEngine;

public class ActorAttack : ActorBase
{
    private int currentAttackId;

    private GameObject currentTarget;

    public OnWeaponHit onWeaponHit;

    private ActorWeapone[] weapones;

    public float DelayToAttack;
    [ReadOnly]
    public bool isAttacking;
    [ReadOnly]
    public bool canAttack;

    public delegate void OnWeaponHit();

    public override void Init()
    {
        base.Init();

        weapones = GetComponents<ActorWeapone>();
    }

    public void Attack(int attackId, GameObject target, System.Func<bool> func = null)
    {
        // Out-of-range ids are ignored; for example, with two weapons only 0 and 1 attack.
        if (attackId < 0 || attackId >= weapones.Length) return;

        if (!isAttacking && canAttack)
        {
            isAttacking = true;
            // The weapon gets OnAttackFinished as its completion callback, and only that callback
            // clears isAttacking.
            weapones[attackId].Attack(actor, target, OnAttackFinished, actor.TwitchUserID, func);
        }
    }

    void OnAttackFinished(bool success)
    {
        if (onWeaponHit != null)
        {
            onWeaponHit();
        }

        isAttacking = false;
    }

    public float AttackRange(int attackId)
    {
        return weapones[attackId].range;
    }

    public void SetAttackAllowed(bool newCanAttack)
    {
        canAttack = newCanAttack;
    }
}
