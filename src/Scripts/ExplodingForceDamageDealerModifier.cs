/*
 * Pushes rigidbodies in range, except the excluded object, away from this object and upward.
 */
using UnityEngine;

public class ExplodingForceDamageDealerModifier : MonoBehaviour, DamageDealerModifier
{
	public float radius;
	public float force;
	public float verticalForce;
	public LayerMask affectsLayers;

	public void Apply(GameObject exclusion, string twitchID = "")
	{
		Collider[] colliders = Physics.OverlapSphere(transform.position, radius, (int)affectsLayers);
		foreach (Collider col in colliders)
		{
			if(col.gameObject == exclusion)
			{
				continue;
			}
			Rigidbody rb = col.GetComponent<Rigidbody>();
			if(rb)
			{
				Vector3 point = col.ClosestPointOnBounds(transform.position);
				Vector3 dir = (point - transform.position).normalized;
				// With force 10 and verticalForce 5, the impulse is the outward unit direction
				// times 10 plus (0, 5, 0); a point at the exact centre gets only the upward part.
				rb.AddForceAtPosition(dir * force + Vector3.up * verticalForce, point, ForceMode.Impulse);
            }
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position, radius);
	}
}
