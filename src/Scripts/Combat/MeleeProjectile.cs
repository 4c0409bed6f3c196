/*
 * Strikes in place: spawns the damage dealer at its own position, then destroys itself.
 */
using UnityEngine;

public class MeleeProjectile : ProjectileBase
{
	public override void Launch()
	{
		CreateDamageDealer(transform.position);
		Destroy(gameObject);
    }
}
