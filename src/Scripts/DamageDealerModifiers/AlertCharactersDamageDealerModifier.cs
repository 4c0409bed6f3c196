/*
 * Each time the damage dealer fires, asks the episode's character list to alert characters within
 * radius of this object; the exclusion is not used. The grey sphere shows that radius in the
 * editor.
 */
using UnityEngine;

public class AlertCharactersDamageDealerModifier : MonoBehaviour, DamageDealerModifier {

    public float radius;

    /// <inheritdoc />
    public void Apply(GameObject exclusion, string twitchID="") {
        EpisodeController.instance.characters.
                AlertAllCharactersAroundPoint(transform, radius);
    }

    public void OnDrawGizmos() {
        Gizmos.color = Color.grey;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
