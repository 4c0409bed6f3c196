/*
 * Draws the camera image through the base class's material in a single full-screen blit.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class XrayGrayscaleCamera : ImageEffectBase
{
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}
