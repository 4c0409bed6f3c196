using UnityEngine;

[ExecuteInEditMode]
public class SmoothBlur : MonoBehaviour
{
    /** Blur iterations - larger number means more blur. */
    public int iterations = 2;
    public float fadeInSpeed = 2;
    public float maxBlurSpread = 3;

    /** 
  Blur spread for each iteration. Lower values
  give better looking blur, but require more iterations to
  get large blurs. Value is usually between 0.5 and 1.0.
  */
    public float blurSpread;

    public bool activated;

    public Shader blurShader;

    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(blurShader);
                m_Material.hideFlags = HideFlags.DontSave;
            }
            return m_Material;
        }
    }

    /// <summary>
    /// Static, so all instances share it. Disabling any instance destroys it for all, and the
    /// getter recreates it on next use.
    /// </summary>
    private static Material m_Material;

    protected void OnDisable()
    {
        if (m_Material)
        {
            DestroyImmediate(m_Material);
        }
    }


    private void Update()
    {
        // The spread grows at fadeInSpeed per second up to maxBlurSpread. Clearing activated stops
        // the growth but does not shrink it; only Start resets it.
        if (activated && blurSpread <= maxBlurSpread)
        {
            blurSpread += fadeInSpeed * Time.deltaTime;
        }
        if (blurSpread >= maxBlurSpread)
        {
            blurSpread = maxBlurSpread;
        }
    }


    // Use this for initialization
    protected void Start()
    {
        blurSpread = 0;

        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (!blurShader || !material.shader.isSupported)
        {
            enabled = false;
        }
    }

    // Performs one blur iteration.
    public void FourTapCone(RenderTexture source, RenderTexture dest, int iteration)
    {
        // The tap offset grows with each pass. With blurSpread 1, pass 2 samples at 2.5 texels.
        float off = 0.5f + iteration * blurSpread;
        Graphics.BlitMultiTap(source, dest, material,
                             new Vector2(-off, -off),
                             new Vector2(-off, off),
                             new Vector2(off, off),
                             new Vector2(off, -off)
               );
    }

    // Downsamples the texture to a quarter resolution.
    private void DownSample4x(RenderTexture source, RenderTexture dest)
    {
        float off = 1.0f;
        Graphics.BlitMultiTap(source, dest, material,
                           new Vector2(-off, -off),
                           new Vector2(-off, off),
                           new Vector2(off, off),
                           new Vector2(off, -off)
               );
    }

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {

        // With almost no spread the image is copied straight through, with no temporary buffers.
        if (blurSpread <= 0.01)
        {
            Graphics.Blit(source, destination);
            return;
        }
        // Quarter width and height, so 1920x1080 becomes 480x270.
        int rtW = source.width / 4;
        int rtH = source.height / 4;
        RenderTexture buffer = RenderTexture.GetTemporary(rtW, rtH, 0);
        RenderTexture buffer2 = RenderTexture.GetTemporary(rtW, rtH, 0);

        // Copy source to the 4x4 smaller texture.
        DownSample4x(source, buffer);

        // Blur the small texture
        bool oddEven = true;
        for (int i = 0; i < iterations; i++)
        {
            if (oddEven)
            {
                FourTapCone(buffer, buffer2, i);
            }
            else
            {
                FourTapCone(buffer2, buffer, i);
            }
            oddEven = !oddEven;
        }
        // oddEven flips after each pass, so when it is true the last write went to buffer. With
        // zero iterations, buffer holds the downsample.
        Graphics.Blit(oddEven ? buffer : buffer2, destination);
        RenderTexture.ReleaseTemporary(buffer);
        RenderTexture.ReleaseTemporary(buffer2);
    }
}
