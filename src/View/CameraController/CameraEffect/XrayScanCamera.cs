/*
 * Scan-style post effect centred on the player. Each render it looks up the object tagged
 * PlayerCharacter if none is known yet, then passes its position and ScanDistance to
 * EffectMaterial. It draws the image through that material on a full-screen quad carrying
 * far-plane corner rays. While no player exists, it skips drawing for that frame. The effect also
 * runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class XrayMaskEffect : MonoBehaviour
{
    public Transform ScannerOrigin;
    public Material EffectMaterial;
    public float ScanDistance;
    private Camera _camera;

    void OnEnable()
    {
        _camera = GetComponent<Camera>();
        _camera.depthTextureMode = DepthTextureMode.Depth;
        // Clears the origin, so the player is searched for again after every enable, replacing any
        // origin set in the inspector.
        ScannerOrigin = null;
    }

    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        if (ScannerOrigin == null)
        {
            // The tag search repeats on each render until a player is found.
            GameObject player = GameObject.FindGameObjectWithTag("PlayerCharacter");
            if (player != null)
            {
                ScannerOrigin = player.transform;
            }
        }
        if (ScannerOrigin != null)
        {
            // The player's position is read on every render, so the scan follows the player as it
            // moves.
            EffectMaterial.SetVector("_WorldSpaceScannerPos", ScannerOrigin.transform.position);
            EffectMaterial.SetFloat("_ScanDistance", ScanDistance);
            RaycastCornerBlit(src, dst, EffectMaterial);
        }
    }

    void RaycastCornerBlit(RenderTexture source, RenderTexture dest, Material mat)
    {
        float camFar = _camera.farClipPlane;
        float camFov = _camera.fieldOfView;
        float camAspect = _camera.aspect;

        float fovWHalf = camFov * 0.5f;

        // Horizontal half-extent equals tan(half vertical fov) times aspect. Example: fov 90 at
        // aspect 1 gives exactly camera right.
        Vector3 toRight = _camera.transform.right * Mathf.Tan(fovWHalf * Mathf.Deg2Rad) * camAspect;
        Vector3 toTop = _camera.transform.up * Mathf.Tan(fovWHalf * Mathf.Deg2Rad);

        Vector3 topLeft = (_camera.transform.forward - toRight + toTop);
        // Example: with fov 90 the corner is forward ± right ± up, of length √3 ≈ 1.732. At far
        // 100 each corner ray is 173.2 long and reaches 100 units forward.
        float camScale = topLeft.magnitude * camFar;

        topLeft.Normalize();
        topLeft *= camScale;

        Vector3 topRight = (_camera.transform.forward + toRight + toTop);
        topRight.Normalize();
        topRight *= camScale;

        Vector3 bottomRight = (_camera.transform.forward + toRight - toTop);
        bottomRight.Normalize();
        bottomRight *= camScale;

        Vector3 bottomLeft = (_camera.transform.forward - toRight - toTop);
        bottomLeft.Normalize();
        bottomLeft *= camScale;

        // The quad below renders into dest.
        RenderTexture.active = dest;

        mat.SetTexture("_MainTex", source);

        GL.PushMatrix();
        GL.LoadOrtho(); // Note: z value of vertices don't make a difference because we are using ortho projection

        // Binds the pass after the scanner values and _MainTex are set, so the draw uses them.
        mat.SetPass(0);

        GL.Begin(GL.QUADS);

        GL.MultiTexCoord2(0, 0.0f, 0.0f);
        // Texcoord 1 holds the corner ray paired with this vertex. The GPU interpolates it across
        // the quad for each pixel.
        GL.MultiTexCoord(1, bottomLeft);
        GL.Vertex3(0.0f, 0.0f, 0.0f); // BL

        GL.MultiTexCoord2(0, 1.0f, 0.0f);
        GL.MultiTexCoord(1, bottomRight);
        GL.Vertex3(1.0f, 0.0f, 0.0f); // BR

        GL.MultiTexCoord2(0, 1.0f, 1.0f);
        GL.MultiTexCoord(1, topRight);
        GL.Vertex3(1.0f, 1.0f, 0.0f); // TR

        GL.MultiTexCoord2(0, 0.0f, 1.0f);
        GL.MultiTexCoord(1, topLeft);
        GL.Vertex3(0.0f, 1.0f, 0.0f); // TL

        GL.End();
        GL.PopMatrix();
    }
}
