/*
 * Chain-reaction modifier. When the dealer fires, it asks each Explodable on a collider within
 * radius and on the chosen layers to explode, skipping the excluded object. Each target still goes
 * through its own latch, hard mode and delay, and the cyan sphere shows the reach in the editor.
 */
using UnityEngine;

public class ExplodableInitiatorDamageDealerModifier : MonoBehaviour, DamageDealerModifier {

    public float radius;

    public LayerMask affectsLayers;

    /// <inheritdoc />
    public void Apply(GameObject exclusion, string twitchID="") {

        var colliders = Physics.OverlapSphere(transform.position, radius, affectsLayers);
        
        foreach (var collider in colliders) {
            if (collider.gameObject == exclusion) {
                continue;
            }
            var explodable = collider.GetComponent<Explodable>();
            if (explodable) {
                explodable.ExplodeIfPossible();
            }
        }
    }

    public void OnDrawGizmos() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
