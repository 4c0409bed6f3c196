/*
 * Base for damage dealers. DealDamage runs the subclass's ApplyDamage first and then calls Apply
 * on each DamageDealerModifier on the same object, passing the exclusion and ID along. Start also
 * deals damage once, with no exclusion and an empty ID.
 */
using UnityEngine;

public abstract class DamageDealerBase : MonoBehaviour {
    public void Start() {
        this.DealDamage(string.Empty);
    }
        
    public void DealDamage(string twitchID="") {
        this.DealDamage(null,twitchID);
    }

    public void DealDamage(GameObject exclusion, string twitchID="") {
        ApplyDamage(twitchID);

        foreach(DamageDealerModifier modifier in this.GetComponents(typeof(DamageDealerModifier)))
        {
            modifier.Apply(exclusion,twitchID);
        }

    }

    protected abstract void ApplyDamage(string twitchID="");
}
