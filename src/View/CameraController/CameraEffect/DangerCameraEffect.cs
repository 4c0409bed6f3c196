/*
 * Flashes chromatic aberration on the game camera's post-processing profile. ShowDanger enables
 * the component and raises intensity to 2. Update then lowers intensity by 2 per second until it
 * is at or below 0.07, and then disables the component. Init sets the 0.07 baseline and captures
 * the settings afterwards. OnDestroy writes those captured settings back into the profile.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class DangerCameraEffect : CameraEffect
{
    private ChromaticAberrationModel.Settings defaultSettings;
    private PostProcessingProfile profile;
    private PostProcessingBehaviour postProcessingBehaviour;

    public override void Init(GameCamera gameCamera)
    {
        base.Init(gameCamera);
        postProcessingBehaviour = gameCamera.cam.GetComponent<PostProcessingBehaviour>();

        SetAbberationIntencity(0.07f);
        // Captured after the baseline was written, so the settings restored later hold intensity
        // 0.07.
        defaultSettings = postProcessingBehaviour.profile.chromaticAberration.settings;
        profile = postProcessingBehaviour.profile;

        OnEffectDisable();
    }

    public void Update()
    {
        // Get the Chromatic Aberration and change the intensity gradually
        if (GetAbberationIntencity() > 0.07f)
        {
            // Decays at 2 units per second. Example: at 60 fps each frame removes about 0.033, so
            // going from 2 down to 0.07 takes about one second.
            SetAbberationIntencity(GetAbberationIntencity() - 2.0f * Time.deltaTime);
        }
        else
        {
            OnEffectDisable();
        }
    }

    public void ShowDanger()
    {
        OnEffectEnable();
        ChromaticAberrationModel.Settings aberation = postProcessingBehaviour.profile.chromaticAberration.settings;
        aberation.intensity = 2f;
        // The settings are a value copy, so the edited struct has to be assigned back for the
        // change to take effect.
        postProcessingBehaviour.profile.chromaticAberration.settings = aberation;
    }

    #region SetGet
    private void SetAbberationIntencity(float newValue)
    {
        // A fresh struct is built here, so every field other than intensity takes its default
        // value. ShowDanger, by contrast, copies the current settings and edits them.
        ChromaticAberrationModel.Settings aberation = new ChromaticAberrationModel.Settings();
        aberation.intensity = newValue;

        postProcessingBehaviour.profile.chromaticAberration.settings = aberation;
    }

    private float GetAbberationIntencity()
    {
        return postProcessingBehaviour.profile.chromaticAberration.settings.intensity;
    }
    #endregion

    // Make sure we reset the aberration settings when destroyed
    void OnDestroy()
    {
        OnEffectDisable();
        // Puts the settings captured in Init back into the profile.
        profile.chromaticAberration.settings = defaultSettings;
    }
}
