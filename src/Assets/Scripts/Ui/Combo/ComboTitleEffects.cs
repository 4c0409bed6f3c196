/*
 * Holds the combo and stealth title effects set in the inspector, each keyed by a point threshold,
 * and plays or hides their animations. Awake publishes the component as the static Instance. Each
 * effect's Run records itself there as RunedEffect, so Awake must have run before any effect runs.
 * Run fades the effect image in and plays the animator's Effect state; Stop fades the image out
 * and disables the animator.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ui.Combo
{
    [Serializable]
    public class ComboTitleEffects : MonoBehaviour
    {
        public RectTransform ComboRoot;
        public GameObject ComboTitle;
        /// <summary>
        /// Holds the effect that ran most recently; Stop leaves it set.
        /// </summary>
        public ComboTitleEffect RunedEffect;

        public List<ComboTitleEffect> ComboEffects = new List<ComboTitleEffect>();
        public List<ComboTitleEffect> StealthEffects = new List<ComboTitleEffect>();

        public static ComboTitleEffects Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Duplicate Points values within one list make Dictionary.Add throw ArgumentException. The
        /// combo and stealth lists are keyed independently of each other.
        /// </summary>
        public Dictionary<int, ComboTitleEffect> GetComboStateDict()
        {
            var dict = new Dictionary<int, ComboTitleEffect>();
            ComboEffects.ForEach(efx => dict.Add(efx.Points, efx));

            return dict;
        }

        public Dictionary<int, ComboTitleEffect> GetStealthStateDict()
        {
            var dict = new Dictionary<int, ComboTitleEffect>();
            StealthEffects.ForEach(efx => dict.Add(efx.Points, efx));

            return dict;
        }

        [Serializable]
        public class ComboTitleEffect
        {
            public int Points;
            public string Title;
            public Animator EffectAnimator;
            public Image EffectImage;
            /// <summary>
            /// Runtime flag kept out of the inspector; Run sets it and Stop clears it.
            /// </summary>
            [HideInInspector] public bool IsRuned = false;

            public ComboTitleEffect(int point, string title)
            {
                Points = point;
                Title = title;
            }

            public void Run()
            {
                ComboTitleEffects.Instance.RunedEffect = this;
                IsRuned = true;

                // An effect without an animator is only flagged and registered as RunedEffect, and
                // nothing is shown.
                if (EffectAnimator == null)
                {
                    return;
                }

                GameTween.Alpha1(EffectImage, 0.15f, Ease.OutCubic);
                EffectAnimator.gameObject.SetActive(true);
                EffectAnimator.enabled = true;
                EffectAnimator.Play("Effect");
            }

            public void Stop()
            {
                IsRuned = false;

                // The flag is cleared even when there is no image to fade.
                if (EffectImage == null)
                {
                    return;
                }

                GameTween.Alpha0(EffectImage, 0.15f, Ease.OutCubic);
                EffectAnimator.enabled = false;
                EffectAnimator.gameObject.SetActive(false);
            }
        }
    }
}
