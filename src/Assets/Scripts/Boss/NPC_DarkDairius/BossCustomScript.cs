/*
 * Counts changes in the boss's health and raises WantstoAttack once TriggersCntToAttack separate
 * changes are seen; with the default of 2, the second hit sets it. Counting pauses while
 * WantstoAttack is true, so other code must clear it to resume.
 */
using UnityEngine;

public class BossCustomScript : MonoBehaviour
{
    public CharacterHealth BossHealthComp;

    public bool WantstoAttack;

    public float PrevHealth;

    public int DamageCounter;

    public bool IsInited;

    public int TriggersCntToAttack = 2;
    
    void LateUpdate()
    {
        if(!IsInited)
        {
            IsInited = true;
            // Seeding from maxHealth means a boss that starts below full health counts that gap as
            // one change.
            PrevHealth = BossHealthComp.maxHealth;
        }
        if(!WantstoAttack)
        {
            if(Mathf.Abs(PrevHealth - BossHealthComp.currentHealth) > 0.01f)
            {
                PrevHealth = BossHealthComp.currentHealth;
                DamageCounter++;
            }
            if(DamageCounter >= TriggersCntToAttack)
            {
                DamageCounter = 0;
                WantstoAttack = true;
            }
        }
        
    }
}
