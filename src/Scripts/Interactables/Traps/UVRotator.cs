using UnityEngine;

// Scrolls the texture of its renderer (a big screen's picture) once StartRotate is called.
public class UVRotator : MonoBehaviour
{
    public Vector2 speed = new Vector2(0f, 0.5f);
    public string textureName = "_MainTex";

    private Renderer targetRenderer;
    private Vector2 offset;
    private bool rotating;

    public void StartRotate()
    {
        targetRenderer = GetComponent<Renderer>();
        offset = Vector2.zero;
        rotating = true;
    }

    void Update()
    {
        if (!rotating || targetRenderer == null) return;

        offset += speed * Time.deltaTime;
        // Wrapped into the range -1 to 1 so the offset cannot grow without bound; 1.2 becomes 0.2.
        offset = new Vector2(offset.x % 1f, offset.y % 1f);
        targetRenderer.material.SetTextureOffset(textureName, offset);
    }
}
