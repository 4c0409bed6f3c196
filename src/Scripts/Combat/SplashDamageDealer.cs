/*
 * Deals area damage in one or more spheres centred on this object. Each DamageConfig sets one
 * sphere's radius, lethal and non-lethal damage, and damage type. After the damage, a
 * DrawerImpactCaster on the same object, if there is one, is allowed to impact for deathTime
 * seconds before this object destroys itself. In the editor, the gizmos draw each sphere tinted by
 * its damage type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

public class SplashDamageDealer : DamageDealerBase
{
	public List<DamageConfig> damageConfigs;
	public LayerMask affectsLayers;

	[System.Serializable]
	public class DamageConfig
	{
		public int damage;
		public int nonLethalDamage;
		public float radius;
		public DamageType damageType;
	}

	private DrawerImpactCaster drawerImpactCaster;
	public float deathTime = 5f;
	public bool isSuspicious = true;

	protected override void ApplyDamage(string twitchID = "")
	{
		drawerImpactCaster = GetComponent<DrawerImpactCaster>();
		// Configs run smallest radius first, each with its own overlap query, so the hits stack:
		// with radii 2 and 5, a target 1.5 away is damaged by both configs and a target 3 away
		// only by the radius-5 one.
		foreach (DamageConfig damageConfig in damageConfigs.OrderBy(dc => dc.radius))
		{
			Collider[] colliders = Physics.OverlapSphere(transform.position, damageConfig.radius, (int)affectsLayers);
			foreach (Collider col in colliders)
			{
                // Knockout configs of this type skip any object tagged SPECIAL.
                if (damageConfig.damageType == DamageType.KNOCKOUT_EXCLUDE_SPECIAL_NPC && col.gameObject.HasTag("SPECIAL"))
                {
                    continue;
                }
                var target = col.GetComponent(typeof(DamageTarget)) as DamageTarget;
				if (target != null)
				{
					target.ReceiveNonLethalDamage(damageConfig.nonLethalDamage, twitchID);
					target.ReceiveDamage(damageConfig.damage, damageConfig.damageType, isSuspicious, twitchID);
				}
			}
		}

		EnableImpactOnDrawerImactCaster(true);

		StartCoroutine(SelfDestroy(deathTime));
	}

	private IEnumerator SelfDestroy(float timeToWait)
	{
		yield return new WaitForSeconds(timeToWait);
		EnableImpactOnDrawerImactCaster(false);
		Destroy(gameObject);
	}

	public void OnDrawGizmos()
	{
		// A null entry stops the drawing of all later entries; damage types without a case keep
		// the previous colour.
		foreach (DamageConfig damageConfig in damageConfigs)
		{
			if(damageConfig == null)
			{
				return;
			}

			switch (damageConfig.damageType)
			{
				case DamageType.PHYSICAL:
					Gizmos.color = Color.red;
					break;
				case DamageType.ELECTRIC:
					Gizmos.color = Color.yellow;
					break;
				case DamageType.ACID:
					Gizmos.color = Color.green;
					break;
				case DamageType.FIRE:
					Gizmos.color = Color.magenta;
					break;
			}
			Gizmos.DrawWireSphere(transform.position, damageConfig.radius);
		}
	}

	private void EnableImpactOnDrawerImactCaster(bool val)
	{
		if(drawerImpactCaster == null)
		{
			return;
		}

		drawerImpactCaster.CanImpact = val;
	}
}
