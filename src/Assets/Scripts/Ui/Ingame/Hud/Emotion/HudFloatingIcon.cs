/*
 * Animates a HUD icon that rises 80 units over about three seconds while its alpha follows
 * opacityCurve, optionally repeating. Run starts a pass unless one is already active, and Update
 * advances the pass and restarts it when looping. StopLoop freezes the icon as it stands, while
 * Reset also hides it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudFloatingIcon : MonoBehaviour
{
    private const float FLY_TIME = 3f;
    public AnimationCurve opacityCurve;

    private RectTransform rt;
    private float startTime = 0f;
    private CanvasGroup cg;
    private bool isActive;
    private bool loop;

    public void Awake()
    {
        rt = GetComponent<RectTransform>();
        cg = GetComponent<CanvasGroup>();
        cg.alpha = 0;
        startTime = float.PositiveInfinity;
    }

    public void Run(bool loop = false)
    {
        this.loop = loop;

        // Calling Run during an active pass only updates the loop flag; the current pass is not
        // restarted.
        if (isActive)
        {
            return;
        }

        isActive = true;
        rt.localPosition = Vector3.zero;
        startTime = Time.time;
    }

    public void Update()
    {
        if (!isActive)
        {
            return;
        }

        // t is elapsed time normalized to 0..1. For example, 1.5 s gives t = 0.5, alpha
        // opacityCurve(0.5) and a height of 40.
        var t = Mathf.Clamp(Time.time - startTime, 0, FLY_TIME) / FLY_TIME;

        // The pass ends just before t reaches 1, at about 2.94 s. It hides the icon and
        // immediately starts a new pass when looping.
        if (t > 0.98f)
        {
            cg.alpha = 0;
            isActive = false;

            if (loop)
            {
                Run(true);
            }

            return;
        }

        cg.alpha = opacityCurve.Evaluate(t);
        rt.localPosition = new Vector3(0, t * 80, 0);
    }

    /// <summary>
    /// This leaves alpha and position as they were on the last frame; only Reset zeroes the alpha.
    /// </summary>
    public void StopLoop()
    {
        loop = false;
        isActive = false;
    }

    public void Reset()
    {
        isActive = false;
        cg.alpha = 0;
    }
}
