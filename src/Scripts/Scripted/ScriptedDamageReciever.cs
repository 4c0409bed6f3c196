/*
 * Runs the action last given to Init when TriggerHit is called; with no action set, TriggerHit
 * does nothing.
 */
using System;
using UnityEngine;

public class ScriptedDamageReciever : MonoBehaviour
{
    private Action actOnHit;

    public void Init(Action act)
	{
        actOnHit = act;
	}

    public void TriggerHit()
	{
        actOnHit?.Invoke();
    }
}
