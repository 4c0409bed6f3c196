/*
 * An effect that ends itself after time seconds. OnApply starts a coroutine that waits and then
 * asks the owner's effects component to end this effect. End and removal stop that coroutine, and
 * a duplicate application restarts the wait from zero.
 */
using System.Collections;

using UnityEngine;

public abstract class TimedCharacterEffect : CharacterEffect
{
    public float time;

    protected override void OnApply()
    {
        StartCoroutine(DestroyAfter());
    }

    protected override void OnEnd()
    {
        StopAllCoroutines();
    }

    protected override void OnRemove()
    {
        StopAllCoroutines();
    }

    IEnumerator DestroyAfter()
    {
        yield return new WaitForSeconds(time);

        owner.effects.EndEffect(this);
    }

    public override void ProcessDuplicate()
    {
        StopAllCoroutines();
        StartCoroutine(DestroyAfter());
    }
}
