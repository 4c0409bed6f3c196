/*
 * Receives animation events on the animated model and forwards them to the character components
 * found above it, or to the shared audio service.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class CharacterAnimatorRelay : MonoBehaviour
{
    private CharacterAnimations anim;
    private CharacterCarrier carrier;

    /// <summary>
    /// Both lookups search this object and then its parents, so the relay can sit on a child model.
    /// </summary>
    private void Awake()
    {
        anim = transform.GetComponentInParent<CharacterAnimations>();
        carrier = transform.GetComponentInParent<CharacterCarrier>();
    }

    /// <summary>
    /// OnAttackHit and OnShortcut both route to the same ProcessAnimationEvent call.
    /// </summary>
    public void OnAttackHit()
    {
        anim.ProcessAnimationEvent();
    }

    public void OnLiftStart()
    {
        carrier.OnPickupStarted();
    }

    public void OnShortcut()
    {
        anim.ProcessAnimationEvent();
    }

    public void OnPickup()
    {
        anim.OnItemPickup();
    }

    public void OnDisappear()
    {
        anim.health.Disappear();
    }

    public void OnStepWalk()
    {
        AppController.instance.audio.PlayStep();
    }

    public void OnStepRun()
    {
        AppController.instance.audio.PlayStep();
    }

    public void OnDrinkStart()
    {
        AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Drinking_Swallow, gameObject);
    }
}
