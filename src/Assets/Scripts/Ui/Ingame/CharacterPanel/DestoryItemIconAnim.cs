/*
 * Plays a one-shot destroy animation for an inventory icon. DestroyIcon places the icon at a
 * screen position with the given sprite, then the material's "_Transp" value rises from 0 to 1
 * over 0.3 s. After that the icon tints to black over 0.2 s and shrinks to zero over 0.5 s, and
 * Reset restores its colour and scale and hides it. Update pushes curAlpha into the material every
 * frame, because the tween changes only the field.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DestoryItemIconAnim : MonoBehaviour
{
    public Image image;

    private RectTransform rect;
    private CanvasGroup cg;

    private bool destory = false;
    private Material mat;

    private float curAlpha;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        mat = GetComponent<Image>().material;
        cg = GetComponent<CanvasGroup>();
        image = GetComponent<Image>();

        curAlpha = 0f;

        ShowPanel(false);
    }

    void Update()
    {
        mat.SetFloat("_Transp", curAlpha);
    }

    private bool _isShowing = true;
    public void ShowPanel(bool isShowing)
    {
        if (_isShowing != isShowing)
        {
            _isShowing = isShowing;

            if (_isShowing)
            {
                cg.alpha = 1f;
            }
            else
            {
                cg.alpha = 0f;
            }
        }
    }

    public void DestroyIcon(Vector3 pos, Sprite sprite)
    {
        // Calls made while an animation runs are ignored until Reset clears the flag.
        if (destory) return;

        rect.SetPositionAndRotation(pos, Quaternion.identity);
        image.sprite = sprite;
        ShowPanel(true);
        destory = true;

        TweenParam();
    }

    void TweenParam()
    {
        DOTween.To(() => curAlpha, x => curAlpha = x, 1f, 0.3f).OnComplete(() => TweenDownScale());
    }

    void TweenDownScale()
    {
        DOTween.To(() => image.color, x => image.color = x, Color.black, 0.2f);
        DOTween.To(() => image.rectTransform.localScale, x => image.rectTransform.localScale = x, Vector3.zero, 0.5f)
        .SetEase(Ease.InOutQuad).OnComplete(() => Reset());
    }

    void Reset()
    {
        curAlpha = 0f;
        ShowPanel(false);

        image.color = Color.white;
        image.rectTransform.localScale = Vector3.one;

        destory = false;
    }
}
