/*
 * Fades a train roof in and out by tweening the alpha of every vertex color and writing those
 * colors to the mesh while a fade runs. Start gives each vertex a white ColorTweener.
 * HideTrainRoof and ShowTrainRoof first kill any running tweens, then switch on per-frame updates
 * and start one alpha tween per vertex. Update copies the tweened colors into mesh.colors only
 * while UpdateRoof is set, and a tween's completion callback clears it.
 */
using UnityEngine;
using DG.Tweening;

public class SubwayTrainRoofVertexColor : MonoBehaviour
{
    Mesh mesh;
    Vector3[] vertices;
    Color[] colors;

    /// <summary>
    /// There is one tweener per vertex, in the same order as the vertices, so GetColorArray lines
    /// up with mesh.colors.
    /// </summary>
    ColorTweener[] colorTweener;

    /// <summary>
    /// Set while a fade is running. While it is false, Update writes nothing to the mesh.
    /// </summary>
    bool UpdateRoof;

    private void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;

        vertices = mesh.vertices;
        colors = new Color[vertices.Length];
        SetStartVertexColors(Color.white);

        SetupColorTweeener();
    }



    void Update()
    {
        if (UpdateRoof == false) return;
     
        mesh.colors = GetColorArray();
    }

    /// <summary>
    /// Fades alpha to 0 over 2 seconds.
    /// </summary>
    public void HideTrainRoof()
    {
        Debug.Log("HideTrainRoof");
        StopAllTween();
        EnableUpdateRoof();
        for (int i = 0; i < vertices.Length; i++)
        {
            // DisableUpdateRoof runs as each tween completes, so the mesh stops being updated from
            // the first completion onward.
            colorTweener[i].TweenTo(DisableUpdateRoof, 0f, 2f);
        }
    }

    /// <summary>
    /// Fades alpha back to 1, over 1 second instead of the 2 seconds used to hide.
    /// </summary>
    public void ShowTrainRoof()
    {
        Debug.Log("ShowTrainRoof");
        StopAllTween();
        EnableUpdateRoof();
        for (int i = 0; i < vertices.Length; i++)
        {
            colorTweener[i].TweenTo(DisableUpdateRoof, 1f, 1f);
        }
    }

    /// <summary>
    /// Killing the old tweens first keeps a new fade from fighting an unfinished one over the same
    /// alpha values.
    /// </summary>
    void StopAllTween()
    {
        for (int i = 0; i < vertices.Length; i++)
        {
            colorTweener[i].StopTween();
        }
    }

    /// <summary>
    /// Allocates a fresh array on every call and fills it with the tweeners' current colors.
    /// </summary>
    public Color[] GetColorArray()
    {
        Color[] cols = new Color[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            cols[i] = colorTweener[i].color;
        }
        return cols;
    }

    void DisableUpdateRoof()
    {
        if (UpdateRoof == true)
        {
            UpdateRoof = false;
        }
    }

    void EnableUpdateRoof()
    {
        if (UpdateRoof == false)
        {
            UpdateRoof = true;
        }
    }

    void SetStartVertexColors(Color col)
    {
        for (int i = 0; i < vertices.Length; i++)
        {
            colors[i] = col;
        }
    }

    void SetupColorTweeener()
    {
        colorTweener = new ColorTweener[colors.Length];

        for (int i = 0; i < vertices.Length; i++)
        {
            // Color is a struct, so each tweener holds its own copy of the starting white.
            colorTweener[i] = new ColorTweener(colors[i]);
        }
    }

    /// <summary>
    /// Drives the alpha channel of a single color with DOTween. The RGB channels keep the value
    /// given to the constructor.
    /// </summary>
    class ColorTweener
    {
        public Color color;
        public System.Action action;
        Tween tween;

        public ColorTweener(Color col)
        {
            color = col;
        }

        public void TweenTo(System.Action a, float targetAlpha, float defaultDelay = 2f)
        {
            action = a;
            // The callback is bound through action.Invoke, so a must not be null.
            tween = DG.Tweening.DOTween.To(() => color.a, x => color.a = x, targetAlpha, defaultDelay).OnComplete(action.Invoke);
        }

        public void StopTween()
        {
            // Kills only a tween that is still active, so a finished tween, or no tween at all, is
            // skipped.
            if (tween != null && tween.IsActive()) tween.Kill();
        }
    }
}
