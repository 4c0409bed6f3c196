/*
 * Static shortcuts that start DOTween tweens on UI colors and alphas. Each call reads the current
 * value through a getter, writes it through a setter, and eases toward the target over time
 * seconds, 0.15 by default. No call returns the tween, and only the Text Alpha0 overload with a
 * callback and ChangeSprite run code on completion.
 */
using Assets.Scripts.Misc.VertexOutlineEffects;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public static class GameTween
    {
        /// <summary>
        /// The Color overloads default to Ease.InCubic, while the alpha helpers default to
        /// Ease.OutCubic.
        /// </summary>
        public static void Color(Text text, Color color, float time = .15f, Ease ease = Ease.InCubic)
        {
            // DOTween.To tweens all four channels, so the alpha moves toward the target's alpha
            // too.
            DOTween.To(() => text.color, (clr) => text.color = clr, 
                color, time).SetEase(ease);
        }

        public static void Alpha0(Text text, float time = .15f, Ease ease = Ease.OutCubic)
        {
            // ToAlpha tweens only the alpha channel and keeps the RGB values.
            DOTween.ToAlpha(() => text.color, color => text.color = color, 0, time).SetEase(ease);
        }

        public static void Alpha0(Text text, Action onComplete, float time = .15f, Ease ease = Ease.OutCubic)
        {

            // onComplete may be null; the wrapper checks it before invoking.
            DOTween.ToAlpha(() => text.color, color => text.color = color, 0, time).SetEase(ease).OnComplete(() =>
            {
                if (onComplete != null) onComplete();
            });
        }

        public static void Alpha1(Text text, float time = .15f, Ease ease = Ease.OutCubic)
        {
            DOTween.ToAlpha(() => text.color, color => text.color = color, 1, time).SetEase(ease);
        }

        public static void Color(Image image, Color color, float time = .15f, Ease ease = Ease.InCubic)
        {
            DOTween.To(() => image.color, (clr) => image.color = clr,
                color, time).SetEase(ease);
        }

        public static void Alpha0(Image image, float time = .15f, Ease ease = Ease.OutCubic)
        {
            DOTween.ToAlpha(() => image.color, color => image.color = color, 0, time).SetEase(ease);
        }

        public static void Alpha1(Image image, float time = .15f, Ease ease = Ease.OutCubic)
        {
            DOTween.ToAlpha(() => image.color, color => image.color = color, 1, time).SetEase(ease);
        }

        /// <summary>
        /// With the default alpha of 0, passing only the image makes this a fade-out.
        /// </summary>
        public static void Alpha(Image image, float alpha = 0f, float time = .15f, Ease ease = Ease.OutCubic)
        {
            DOTween.ToAlpha(() => image.color, color => image.color = color, alpha,
                time).SetEase(ease);
        }

        public static void Color(CircleOutline outline, Color targetColor, float time = .15f)
        {

            // The ease is fixed to OutCubic here, since there is no ease parameter.
            DOTween.To(() => outline.effectColor, clr => outline.effectColor = clr,
                targetColor, time).SetEase(Ease.OutCubic);

        }

        public static void Color(Shadow shadow, Color color, float time = .15f, Ease ease = Ease.InCubic)
        {
            DOTween.To(() => shadow.effectColor, clr => shadow.effectColor = clr,
                color, time).SetEase(ease);
        }

        public static void Alpha0(CanvasGroup canvas, float time = .15f, Ease ease = Ease.OutCubic)
        {
            // CanvasGroup.alpha is a float, so the plain float tween is used instead of ToAlpha.
            DOTween.To(() => canvas.alpha, color => canvas.alpha = color, 0, time).SetEase(ease);
        }

        public static void Alpha1(CanvasGroup canvas, float time = .15f, Ease ease = Ease.OutCubic)
        {
            DOTween.To(() => canvas.alpha, color => canvas.alpha = color, 1, time).SetEase(ease);
        }

        /// <summary>
        /// Chains two tweens: fade to minAlpha, swap the sprite at the dimmest point, then fade
        /// back to maxAlpha. With the defaults, alpha goes from 1 to 0.33 and back over 0.1 s each
        /// way, 0.2 s in total.
        /// </summary>
        public static void ChangeSprite(Image img, Sprite sprite, float maxAlpha = 1f, float minAlpha = 0.33f, float time = 0.1f)
        {
            DOTween.ToAlpha(() => img.color, color => img.color = color, minAlpha, time).SetEase(Ease.OutCubic).OnComplete(
                delegate
                {
                    img.sprite = sprite;
                    DOTween.ToAlpha(() => img.color, color => img.color = color, maxAlpha, time).SetEase(Ease.InCubic);
                });
        }
    }
}
