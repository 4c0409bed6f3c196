/*
 * Base class for player skills with a four-state cycle: charging until rechargeRate reaches 1,
 * then charged, in use once StartUsage launches the subclass coroutine, and in progress after
 * EndUsage. The subclass coroutine sets the state that follows.
 */
using UnityEngine;
using System.Collections;

public abstract class SkillBase : MonoBehaviour
{
    protected PlayerCharacter currentOwner;
    public OnRechaged onRecharged;

    public float rechargeRate { get; protected set; }
    public State state { get; protected set; }

    public virtual void Init(PlayerCharacter owner)
    {
        currentOwner = owner;
        state = State.CHARGING;
        // Recharge(10) pushes the rate past 1, so a skill starts CHARGED with its rate clamped to
        // 1.
        Recharge(10.0f);
    }

    public void Recharge(float amount)
    {
        // Positive amounts apply only while CHARGING or IN_PROGRESS; negative amounts always
        // apply, and dropping below 0.5 while CHARGED returns the skill to CHARGING.
        if (state != State.CHARGING && state != State.IN_PROGRESS && amount > 0) return;

        rechargeRate += amount;
        if (rechargeRate >= 1.0f)
        {
			state = State.CHARGED;
			if (onRecharged != null) onRecharged();
		}
		
		if (rechargeRate < 0.5 && state == State.CHARGED)
		{
			state = State.CHARGING;
		}
		
		rechargeRate = Mathf.Clamp01(rechargeRate);
    }

    public void StartUsage()
    {
        if (state != State.CHARGED) return;
        state = State.IN_USE;
		StartCoroutine(StartUsageCor());
    }

    protected abstract IEnumerator StartUsageCor();

    public void EndUsage()
    {
        if (state != State.IN_USE) return;
        state = State.IN_PROGRESS;
    }

    public delegate void OnRechaged();
    public delegate void OnUsageEnded();

    public enum State
    {
        CHARGING,
        CHARGED,
        IN_USE,
        IN_PROGRESS
    }
}
