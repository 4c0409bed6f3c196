/*
 * Fades the x-ray look in and out from the base class's isEnabled flag. Each update it moves a
 * linear 0..1 value up or down at separate speeds and shapes it through appearCurve. It publishes
 * the result as a global shader float and to XrayScreenController, which switches the x-ray
 * cameras. The base disable runs only once the fade has reached zero, because this class's own
 * OnEffectDisable is empty. In predator mode a sound plays once per appearance.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;

public class VisibilityCameraEffect : CameraEffect
{
    public AnimationCurve appearCurve;
    private LensAberrations lensAbberation;

    public float vignettePower = 1f;

    private float initialVignetteIntensity;
    private float initialBloomIntensity;

    [Range(0f,1f)]
    public float power = 0f; // Выходное значение, для привязки к параметрам

    public float appearSpeed = 0.1f;
    public float disappearSpeed = 0.3f;

    private float linearPower = 0f; // Значение, используемое для привязки к аним. кривой

    public bool isPredator;
    private bool _isPlayed;

    public override void Init(GameCamera gameCamera)
     {
        base.Init(gameCamera);
        power = 0f;
        linearPower = 0f;
    }

    protected override void OnUpdate()
    {
        // The ramp is linear in time. Example: with appearSpeed 0.1 it takes 10 s to go from 0 to
        // 1, and with disappearSpeed 0.3 it takes about 3.3 s to go back down.
        if (isEnabled)
            linearPower += appearSpeed * Time.deltaTime;
        else
            linearPower -= disappearSpeed * Time.deltaTime;
        linearPower = Mathf.Clamp01(linearPower);



        power = appearCurve.Evaluate(linearPower);



        // The small threshold switches the cameras off once the curve output is effectively zero.
        XrayScreenController.Instance.SetEnable(power > 0.0001f, isPredator);
        Shader.SetGlobalFloat("_GlobalXrayVisibility", power);
        SoundEfx();

        // Only when both values are at zero does the base disable turn the component off. Updates
        // stop until SetEnabled re-enables it.
        if (power == 0 && linearPower == 0f)
            base.OnEffectDisable();
    }

    /// <summary>
    /// Left empty so that SetEnabled(false) keeps the component updating until the fade-out is
    /// finished.
    /// </summary>
    protected override void OnEffectDisable() { }

    public void OnDisable()
    {
    }

    private void SoundEfx()
    {
        // Sound is only used in predator mode.
        if (!isPredator) return;

        // Start sound
        if (isEnabled && !_isPlayed)
        {
            // The _isPlayed latch makes the sound play once per enable. It is released only after
            // power falls back below 0.0001.
            AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Predator_ChangeMask);
            _isPlayed = true;
        }

        //Stop sound
        if (power < 0.0001f && _isPlayed)
            _isPlayed = false;

    }
}
