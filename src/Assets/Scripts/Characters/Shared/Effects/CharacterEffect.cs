/*
 * Base component for a status effect attached to a character. Apply stores the owner, shows the
 * HUD emotion icon named by emotionName and then calls the subclass hook. End and Remove both hide
 * that icon, call their own hook and destroy the effect's GameObject. Apply must run first,
 * because End and Remove use owner and icon.
 */
using UnityEngine;
using Ui.Ingame.Hud;

public abstract class CharacterEffect : MonoBehaviour
{
    public string emotionName;

    protected CharacterBase owner;
    protected EmotionIcon icon;

    public void Apply(CharacterBase owner)
    {
        this.owner = owner;
        icon = owner.hud.ShowEmotion(emotionName);

        OnApply();
    }

    public void End()
    {        
        owner.hud.HideEmotion(icon);

        OnEnd();

        Destroy(gameObject);
    }

    public void Remove()
    {
        owner.hud.HideEmotion(icon);
        OnRemove();

        Destroy(gameObject);
    }

    public abstract void ProcessDuplicate();

    protected abstract void OnApply();
    protected abstract void OnEnd();
    protected abstract void OnRemove();
}
