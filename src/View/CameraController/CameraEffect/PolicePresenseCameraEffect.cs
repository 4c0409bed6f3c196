/*
 * Adds a Ramp overlay to the game camera. Each update it blends the overlay's opacity toward
 * intensity while enabled, or toward zero otherwise. While on, it also swings the ramp angle back
 * and forth between -20 and 20 degrees. ShowEffect sets the flag directly, and once opacity fades
 * below 0.005 the component switches itself off.
 */
using UnityEngine;
using Kino;

public class PolicePresenseCameraEffect : CameraEffect
{
    public float speed = 100.0f;
    public Shader shader;
    public float intensity = 0.15f;
    public Color color1 = Color.blue;
    public Color color2 = Color.red;
    private Ramp ramp;

    public override void Init(GameCamera gameCamera)
    {
        base.Init(gameCamera);

        ramp = gameCamera.cam.gameObject.AddComponent<Ramp>();
        ramp.color1 = color1;
        ramp.color2 = color2;

        ramp.angle = 0f;
        ramp.opacity = 0;
        ramp.blendMode = Ramp.BlendMode.Overlay;
        ramp._shader = shader;

        OnEffectDisable();
    }

    protected override void OnUpdate()
    {
        // Each frame covers 15% of the remaining distance. Example: going from 0 toward 0.15 gives
        // 0.0225 and then about 0.0416.
        ramp.opacity = Mathf.Lerp(ramp.opacity, (isEnabled==false) ? 0 : intensity, 0.15f);

        if (isEnabled)
        {
            // PingPong runs over 0..40, and subtracting 20 centres the swing on zero.
            ramp.angle = Mathf.PingPong(Time.time * speed, 40.0f) - 20.0f;
        }

        // The first frame after enabling already reaches 0.0225 with the default intensity, so the
        // effect isn't switched straight back off.
        if (ramp.opacity <= 0.005)
        {
            OnEffectDisable();
        }
    }
    public void ShowEffect(bool activate)
    {
        // Writes the flag directly, without the per-player bookkeeping of SetEnabled.
        isEnabled = activate;

        if (activate)
        {
            OnEffectEnable();
        }
    }
}
