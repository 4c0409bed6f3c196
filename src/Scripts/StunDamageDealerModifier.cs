/*
 * Deals non-lethal damage to each CharacterHealth whose collider lies within radius on the chosen
 * layers, skipping the excluded object.
 */
using UnityEngine;

public class StunDamageDealerModifier : MonoBehaviour, DamageDealerModifier
{
	public float radius;
	public int nonLethalDamage;
	public LayerMask affectsLayers;

	public void Apply(GameObject exclusion, string twitchID = "")
	{
		Collider[] colliders = Physics.OverlapSphere(transform.position, radius, (int)affectsLayers);
		foreach (Collider col in colliders)
		{
            if (col.gameObject == exclusion)
            {
                continue;
            }
            // The health component must sit on the collider's own object; an object with several
            // colliders in range is hit once per collider.
            CharacterHealth character = col.GetComponent<CharacterHealth>();
            if (character)
            {
                character.ReceiveNonLethalDamage(nonLethalDamage, twitchID);
            }
        }
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, radius);
	}
}
