/*
 * Child marker used by Explodable. When asked, it spawns a damage dealer prefab at its own
 * position and rotation and triggers it, either at once or after a delay. The exclusion and ID are
 * forwarded to the dealer and on to its modifiers.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ExplosionDamageDealerSlot : MonoBehaviour {

    public GameObject damageDealerPrefab;

    public bool isDelayed;

    public float delay;

    public void DealDamage(GameObject exclusion, string twitchID="") {
        // With no prefab assigned, the call does nothing.
        if (damageDealerPrefab != null) {
            if (isDelayed) {
                StartCoroutine(DealDamageLater(exclusion, twitchID));
            } else {
                DealDamageInternal(exclusion, twitchID);
            }
        }
    }

    /// <summary>
    /// The wait is a coroutine on this object, so it stops if this object is disabled or destroyed
    /// first.
    /// </summary>
    private IEnumerator DealDamageLater(GameObject exclusion, string twitchID="") {
        yield return new WaitForSeconds(delay);
        DealDamageInternal(exclusion, twitchID);
    }

    private void DealDamageInternal(GameObject exclusion, string twitchID="") {

        var obj = GameObject.Instantiate(damageDealerPrefab,
                transform.position, Quaternion.identity);
        obj.transform.rotation = transform.rotation;
        // A prefab without a DamageDealerBase is still spawned but triggers nothing here.
        var dd = (DamageDealerBase)obj.GetComponent(typeof(DamageDealerBase));
        if(dd!=null)
            dd.DealDamage(exclusion,twitchID);
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 0.3f);
    }

}
