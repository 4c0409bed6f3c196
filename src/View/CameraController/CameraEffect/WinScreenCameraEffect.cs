/*
 * Stacks two Ramp effects on the game camera for end screens: a flat colour in normal blend and an
 * additive two-colour gradient. Both start at opacity 0. ShowShadow tweens only the shadow layer's
 * opacity over two seconds. ShowSuccess re-targets the shadow layer and fades in the gradient over
 * the same two seconds.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using DG.Tweening;
using Kino;

public class WinScreenCameraEffect : CameraEffect
{
    public Shader shader;
    private Ramp _rampShadow;
    private Ramp _rampSuccess;
    [Range(0f, 1f)]
    public float shadowOpacity = 0.75f;
    [Range(0f, 1f)]
    public float successOpacity = 0.6f;
    [Range(0f, 1f)]
    public float successShadowOpacity = 0.6f;

    public Color colorShadow = new Color(0.0f, 0.0f, 0.0f, 0.75f);
    public Color colorSuccess1 = new Color(1.0f, 0.7607843f, 0.0f, 0.75f);
    public Color colorSuccess2 = new Color(0.2784314f, 0.09803922f, 0.0f, 0.75f);

    public override void Init(GameCamera gameCamera)
    {
        base.Init(gameCamera);

        // Falls back to looking up the shader by name when none is assigned in the inspector.
        if (shader == null)
            shader = Shader.Find("Hidden/Kino/Ramp");

        _rampShadow = gameCamera.cam.gameObject.AddComponent<Ramp>();
        _rampShadow.color1 = colorShadow;
        // Using the same colour at both ends gives a uniform tint instead of a gradient.
        _rampShadow.color2 = colorShadow;
        _rampShadow.angle = 0f;
        _rampShadow.opacity = 0f;
        _rampShadow.blendMode = Ramp.BlendMode.Normal;
        _rampShadow._shader = shader;

        _rampSuccess = gameCamera.cam.gameObject.AddComponent<Ramp>();
        _rampSuccess.color1 = colorSuccess1;
        _rampSuccess.color2 = colorSuccess2;
        _rampSuccess.angle = -90f;
        _rampSuccess.opacity = 0;
        _rampSuccess.blendMode = Ramp.BlendMode.Additive;
        _rampSuccess._shader = shader;

        // Disables only this component. The Ramp components stay on the camera at opacity 0.
        OnEffectDisable();
    }

    public void ShowShadow()
    {
        OnEffectEnable();
        // DOTween animates opacity from its current value to shadowOpacity through the getter and
        // setter lambdas.
        DOTween.To(() => _rampShadow.opacity, x => _rampShadow.opacity = x, shadowOpacity, 2f);
    }

    public void ShowSuccess()
    {
        OnEffectEnable();
        // The shadow layer moves to successShadowOpacity from wherever it is. Example: after
        // ShowShadow it goes from 0.75 down to 0.6.
        DOTween.To(() => _rampShadow.opacity, x => _rampShadow.opacity = x, successShadowOpacity, 2f);
        DOTween.To(() => _rampSuccess.opacity, x => _rampSuccess.opacity = x, successOpacity, 2f);
    }
}
