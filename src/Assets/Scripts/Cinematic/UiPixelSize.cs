/*
 * Each frame sets the CanvasScaler's reference height to screen height divided by zoom; for
 * example, 1080 / 3 gives 360.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UiPixelSize : MonoBehaviour
{
    private CanvasScaler canvas;
    public float zoom = 3;
    public void Start()
    {
        canvas = GetComponent<CanvasScaler>();
    }
    void Update()
    {
        canvas.referenceResolution = new Vector2(0, Screen.height / zoom);
    }
}
