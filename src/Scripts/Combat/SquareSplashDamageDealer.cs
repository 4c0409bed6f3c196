/*
 * Damages targets inside a cube of side cubeSize, centred on damageOrigin or on this object when
 * damageOrigin is unset, then destroys itself after deathTime. A sphere query gathers the
 * candidates, and GameObjectInsideSquare filters them by their transform position rather than by
 * their collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquareSplashDamageDealer : DamageDealerBase
{
	public float cubeSize;
	public int damage;
	public DamageType damageType;
	public LayerMask affectsLayers;
	public Transform damageOrigin;
	public float deathTime = 5f;

	protected override void ApplyDamage(string twitchID = "")
	{
		// Half the diagonal of a square of side cubeSize, used as the query radius: a cubeSize of
		// 4 gives 1.414 * 4 / 2 = 2.83.
		float diagonalOfSquare = Mathf.Sqrt(2f) * cubeSize / 2;
		Debug.Log("damage enter");
		Collider[] colliders = Physics.OverlapSphere(GetDamageOriginPosition(), diagonalOfSquare, (int)affectsLayers);
		foreach (Collider col in colliders)
		{
			if(GameObjectInsideSquare(col.gameObject))
			{
				var target = col.GetComponent(typeof(DamageTarget)) as DamageTarget;
				if (target != null)
				{
					Debug.Log("damageType: " + damageType + " go: " + col.gameObject.name);
					// Hits from this dealer are always passed as not suspicious.
					target.ReceiveDamage(damage, damageType, false, twitchID);
				}
			}
		}

		StartCoroutine(SelfDestroy(deathTime));
	}

	private IEnumerator SelfDestroy(float timeToWait)
	{
		yield return new WaitForSeconds(timeToWait);
		Destroy(gameObject);
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(GetDamageOriginPosition(), Vector3.one * cubeSize);
	}

	private bool GameObjectInsideSquare(GameObject go)
	{
		var center = GetDamageOriginPosition();
		var point = go.transform.position;
		return Mathf.Abs(center.x - point.x) < cubeSize/2
			&& center.y - point.y < cubeSize/2
			&& center.z - point.z < cubeSize/2;
	}

	private Vector3 GetDamageOriginPosition()
	{
		return damageOrigin != null ? damageOrigin.position : transform.position;
	}
}
