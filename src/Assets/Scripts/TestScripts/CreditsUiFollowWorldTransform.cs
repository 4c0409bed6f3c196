/*
 * Fades a credits text through its CanvasGroup with DOTween. Start hides it at alpha 0, and
 * ShowText or HideText tween the alpha to 1 or 0 over fadeTime seconds.
 */
using DG.Tweening;
using UnityEngine;

namespace Ui
{
    // A credits text over an object of the credits scene, faded in and out in turn.
    [RequireComponent(typeof(CanvasGroup))]
    public class CreditsUiFollowWorldTransform : UiFollowWorldTransform
    {
        public float fadeTime = 0.5f;

        private CanvasGroup canvasGroup;

        void Start()
        {
            GetCanvasGroup().alpha = 0f;
        }

        CanvasGroup GetCanvasGroup()
        {
            // Fetched lazily, so a ShowText or HideText call that comes before Start still finds
            // the group.
            if (canvasGroup == null) canvasGroup = GetComponent<CanvasGroup>();
            return canvasGroup;
        }

        public void ShowText()
        {
            Fade(1f);
        }

        public void HideText()
        {
            Fade(0f);
        }

        void Fade(float alpha)
        {
            var cg = GetCanvasGroup();
            DOTween.To(() => cg.alpha, x => cg.alpha = x, alpha, fadeTime);
        }
    }
}
