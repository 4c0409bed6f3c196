/*
 * Deals 10000 physical damage to any object with CharacterHealth that enters its trigger.
 */
using UnityEngine;

public class InvisibleDamageDealer : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {

        CharacterHealth ch = other.gameObject.GetComponent<CharacterHealth>();

        if (ch != null)
            ch.ReceiveDamage(10000f, DamageType.PHYSICAL);

    }
}
