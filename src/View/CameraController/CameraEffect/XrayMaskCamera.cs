/*
 * On Awake it creates a screen-sized render texture, publishes it globally as _XRayMaskTexture,
 * and makes this camera render into it. While enabled, the camera draws every object with the mask
 * replacement shader.
 */
using UnityEngine;

public class XrayMaskCamera : MonoBehaviour
{
    public Shader xrayMaskShader;
    public void Awake()
    {
        // The size is taken from the screen once, at Awake. The texture has a 24-bit depth buffer.
        RenderTexture texture = new RenderTexture(Screen.width, Screen.height, 24);
        Shader.SetGlobalTexture("_XRayMaskTexture", texture);
        GetComponent<Camera>().targetTexture = texture;
    }

    void OnEnable()
    {
        if (xrayMaskShader != null)
        {
            // An empty tag makes every object render with the replacement shader.
            GetComponent<Camera>().SetReplacementShader(xrayMaskShader, string.Empty);
        }
    }

    void OnDisable()
    {
        GetComponent<Camera>().ResetReplacementShader();
    }
}
