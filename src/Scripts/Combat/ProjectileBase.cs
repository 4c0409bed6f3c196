/*
 * Base for projectiles. A spawner calls Init with the owner, target and aim point, and Init stores
 * them before calling Launch, so a subclass can read them there. Subclasses call
 * CreateDamageDealer to place a damage dealer where they strike.
 */
using UnityEngine;

public abstract class ProjectileBase : MonoBehaviour
{
	public GameObject damageDealerPrefab;

    protected GameObject owner;
    protected GameObject currentTarget;
    protected Vector3 targetPosition;

    public abstract void Launch();

    public void Init(GameObject owner, GameObject currentTarget, Vector3 targetPosition)
    {
        this.owner = owner;
        this.currentTarget = currentTarget;
        this.targetPosition = targetPosition;

        Launch();
    }

    protected virtual void CreateDamageDealer(Vector3 position)
	{
        // With no prefab assigned nothing is spawned; a spawned object without a DamageDealerBase
        // stays in the scene and deals no damage.
        if(damageDealerPrefab != null)
		{
			GameObject damageDealer = Instantiate(damageDealerPrefab, position, Quaternion.identity) as GameObject;
			var damageDealerInstance = damageDealer.GetComponent(typeof(DamageDealerBase)) as DamageDealerBase;
            if (damageDealerInstance != null)
			{
                damageDealerInstance.DealDamage(string.Empty);
            }
		}
	}
}
