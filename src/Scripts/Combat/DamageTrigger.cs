/*
 * Applies damage to whatever enters this trigger collider, unless the trigger is deactivated or
 * the entering actor carries the BOSS tag. Players take non-lethal damage unless killPlayer is
 * set, and every other hit goes through ReceiveDamage with damageType.
 */
using UnityEngine;

public class DamageTrigger : MonoBehaviour
{
    public int onEnterDamageAmount = 0;
    public DamageType damageType;
    public bool killPlayer;
    /// <summary>
    /// Counts hits that take the ReceiveDamage path, not confirmed deaths; non-lethal player hits
    /// are not counted.
    /// </summary>
    public int KillCount = 0;

    private bool activated = true;

    void OnTriggerEnter(Collider other)
    {
        if (activated == false)
        {
            return;
        }

        Actor a = other.GetComponent<Actor>();
        if (a != null)
        {
            if (PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(a.gameObject, "BOSS"))
            {
                return;
            }
        }

        DamageTarget damageTarget = other.GetComponent<DamageTarget>();
        if (damageTarget == null)
        {
            return;
        }

        if (EpisodeController.instance.characters.IsPlayer(other.gameObject) && !killPlayer)
        {
            damageTarget.ReceiveNonLethalDamage(onEnterDamageAmount);
        }
        else
        {
            ++KillCount;
            damageTarget.ReceiveDamage(onEnterDamageAmount, damageType);
        }
    }

    public void Activate()
    {
        activated = true;
    }

    public void Deactivate()
    {
        activated = false;
    }
}
