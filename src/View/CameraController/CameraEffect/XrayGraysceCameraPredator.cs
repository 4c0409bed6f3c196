/*
 * Draws the camera image through EffectMaterial as a full-screen GL quad with plain 0..1 texture
 * coordinates and no per-corner rays. On enable it asks the camera for a depth texture. The pass
 * runs after opaque geometry and also executes in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class XrayGrayscalePredatorCamera : MonoBehaviour
{
    public Material EffectMaterial;
    private Camera _camera;

    void OnEnable()
    {
        _camera = GetComponent<Camera>();
        _camera.depthTextureMode = DepthTextureMode.Depth;
    }

    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        RaycastCornerBlit(src, dst, EffectMaterial);
    }

    void RaycastCornerBlit(RenderTexture source, RenderTexture dest, Material mat)
    {
        // The quad is drawn into dest, so it has to be the active target first.
        RenderTexture.active = dest;

        mat.SetTexture("_MainTex", source);

        GL.PushMatrix();
        // Maps 0..1 onto the full target, so the quad spans the screen.
        GL.LoadOrtho(); // Note: z value of vertices don't make a difference because we are using ortho projection

        // Called after _MainTex is set, so that pass 0 draws with the source image.
        mat.SetPass(0);

        GL.Begin(GL.QUADS);

        // Corners are given counter-clockwise from bottom-left, each with the UV of the same
        // corner.
        GL.MultiTexCoord2(0, 0.0f, 0.0f);
        GL.Vertex3(0.0f, 0.0f, 0.0f); // BL

        GL.MultiTexCoord2(0, 1.0f, 0.0f);
        GL.Vertex3(1.0f, 0.0f, 0.0f); // BR

        GL.MultiTexCoord2(0, 1.0f, 1.0f);
        GL.Vertex3(1.0f, 1.0f, 0.0f); // TR

        GL.MultiTexCoord2(0, 0.0f, 1.0f);
        GL.Vertex3(0.0f, 1.0f, 0.0f); // TL

        GL.End();
        GL.PopMatrix();
    }
}
