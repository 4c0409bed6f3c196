/*
 * Child camera that renders only objects whose shaders carry the XRay tag, using the replacement
 * shader. Each LateUpdate it copies its parent camera's field of view. It post-processes its
 * output through the base material together with a displacement map.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;


public class XrayReplacementCamera : ImageEffectBase
{
    public Shader xrayShader;
    public Texture displacementMap;

    private Camera currentCamera;
    private Camera xRayCamera;

    void Start()
    {
        // Expects the parent to carry the main camera. LateUpdate skips syncing while either
        // camera is missing.
        currentCamera = transform.parent.GetComponent<Camera>();
    }

    void OnEnable()
    {
        xRayCamera = GetComponent<Camera>();
        if (xrayShader != null)
        {
            // With the tag "XRay", only objects whose shader has that tag render, each using the
            // replacement subshader with the matching tag value.
            xRayCamera.SetReplacementShader(xrayShader, "XRay");
        }
    }

    public void LateUpdate()
    {
        if (xRayCamera != null && currentCamera != null)
        {
            // Runs in LateUpdate so zoom changes made during Update are copied the same frame.
            xRayCamera.fieldOfView = currentCamera.fieldOfView;
        }
    }

    void OnDisable()
    {
        GetComponent<Camera>().ResetReplacementShader();
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Set on every render so that swapping the texture takes effect immediately.
        material.SetTexture("_DisplacementMap", displacementMap);
        Graphics.Blit(source, destination, material);
    }
}
