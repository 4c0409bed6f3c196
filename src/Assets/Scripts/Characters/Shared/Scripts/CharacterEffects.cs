/*
 * Keeps the character's active effects, at most one per concrete effect type, instantiated under
 * an EffectsRoot child that Init creates.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class CharacterEffects : CharacterBase {
    private readonly List<CharacterEffect> currentEffects = new List<CharacterEffect>();
    private Transform effectsRoot;

    public override void Init() {
        base.Init();
        gameObject.FindOrCreateChildTransform("EffectsRoot", ref effectsRoot);
    }

    /// <summary>
    /// If an effect of the same type is already present, this calls ProcessDuplicate on that
    /// instance and returns it instead of adding a copy. Otherwise it clones the prefab under
    /// effectsRoot, tracks the clone, and then passes this component to it through Apply.
    /// </summary>
    public CharacterEffect ApplyEffect(CharacterEffect effectPrefab) {
        var existingEffect = GetDuplicate(effectPrefab);
        if (existingEffect != null) {
            existingEffect.ProcessDuplicate();
            return existingEffect;
        }

        var newEffect = Instantiate(effectPrefab, effectsRoot);
        currentEffects.Add(newEffect);
        newEffect.Apply(this);
        return newEffect;
    }

    public void EndEffect(CharacterEffect effect) {
        if (effect == null) {
            return;
        }

        currentEffects.Remove(effect);
        effect.End();
    }

    /// <summary>
    /// Calls Remove, not End, on each effect before clearing the list.
    /// </summary>
    public void RemoveAllEffects() {
        foreach (var effect in currentEffects) {
            effect.Remove();
        }

        currentEffects.Clear();
    }

    private CharacterEffect GetDuplicate(CharacterEffect effectPrefab) {
        var newEffect = effectPrefab.GetComponent<CharacterEffect>();
        return currentEffects.FirstOrDefault(characterEffect => characterEffect.GetType() == newEffect.GetType());
    }
}
