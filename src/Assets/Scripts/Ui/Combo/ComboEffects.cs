/*
 * Holds the combo tiers, each pairing a point threshold and a title with an action that runs when
 * the tier is reached. The tiers are exposed as a dictionary keyed by points. The constructor
 * builds nine tiers in ascending order, from 3 to 30 points. Each ComboEffect only tracks whether
 * it has run: Run sets that flag and calls its action, and Stop clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Ui.Combo
{
    public class ComboEffects : MonoBehaviour
    {
        public List<ComboEffect> Combos;

        /// <summary>
        /// Thresholds must stay distinct, because GetComboStateDict uses them as keys.
        /// </summary>
        public ComboEffects()
        {
            Combos = new List<ComboEffect>()
            {
                new ComboEffect(3, "Combo", Combo)
                , new ComboEffect(5, "Brute", Brute)
                , new ComboEffect(8, "Slayer", Slayer)
                , new ComboEffect(10, "Butcher", Butcher)
                , new ComboEffect(12, "Murderer", Murderer)
                , new ComboEffect(15, "Cutthroat", Cutthroat)
                , new ComboEffect(20, "Psychopath", Psychopath)
                , new ComboEffect(25, "Executioner", Executioner)
                , new ComboEffect(30, "Exterminator", Exterminator)
            };
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two effects share a Points value. Callers
        /// look tiers up by exact point count, not by range.
        /// </summary>
        public Dictionary<int, ComboEffect> GetComboStateDict()
        {
            var dict = new Dictionary<int, ComboEffect>();
            Combos.ForEach(efx => dict.Add(efx.Points, efx));

            return dict;
        }

        [Serializable]
        public class ComboEffect
        {
            public int Points;
            public string Title;
            public Color Color;
            public bool IsRuned;

            public Action ShowAction;

            public ComboEffect(int point, string title, Action show)
            {
                Points = point;
                Title = title;
                // Every tier gets the same colour, RGB 0, 152/255, 215/255, with alpha defaulting
                // to 1.
                Color = new Color(0f, 152f / 255, 215f / 255);

                ShowAction = show;
            }

            /// <summary>
            /// ShowAction is invoked directly, so a null action throws NullReferenceException after
            /// IsRuned has already been set.
            /// </summary>
            public void Run()
            {
                IsRuned = true;
                ShowAction();
            }

            /// <summary>
            /// Clearing the flag is its only effect.
            /// </summary>
            public void Stop()
            {
                if (!IsRuned)
                {
                    return;
                }

                IsRuned = false;
            }
        }

        private static void Hide()
        {
        }

        private static void Combo()
        {
        }

        private static void Brute()
        {
        }

        private static void Slayer()
        {
        }

        private static void Butcher()
        {
        }

        private static void Murderer()
        {
        }

        private static void Cutthroat()
        {
        }

        private static void Psychopath()
        {
        }

        private static void Executioner()
        {
        }

        private static void Exterminator()
        {
        }
    }
}
