// Stand-in of DOTween's Ease: the ease types the game names, with the standard easing formulas.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Lacks DOTween's Unset, Bounce, Flash and internal values, so the numbers differ from
    /// DOTween's, where Unset is 0 and Linear 1. Evaluate relies on this stub's own order.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack
    }

    internal static class Easing
    {
        const float BackOvershoot = 1.70158f;

        // Families are grouped by three (In, Out, InOut) after Linear; Out and InOut are derived from In.
        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear)
            {
                return t;
            }
            int family = ((int)ease - 1) / 3;
            int kind = ((int)ease - 1) % 3;
            if (ease == Ease.InOutElastic)
            {
                return InOutElastic(t);
            }
            float s = ease == Ease.InOutBack ? BackOvershoot * 1.525f : BackOvershoot;
            switch (kind)
            {
                case 0:
                    return In(family, t, s);
                case 1:
                    return 1f - In(family, 1f - t, s);
                default:
                    return t < 0.5f ? In(family, 2f * t, s) / 2f : 1f - In(family, 2f - 2f * t, s) / 2f;
            }
        }

        static float In(int family, float t, float s)
        {
            switch (family)
            {
                case 0:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1:
                    return t * t;
                case 2:
                    return t * t * t;
                case 3:
                    return t * t * t * t * t;
                case 4:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case 5:
                    return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 6:
                    return t <= 0f ? 0f : t >= 1f ? 1f : -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * (2 * Math.PI / 3)));
                default:
                    return t * t * ((s + 1f) * t - s);
            }
        }

        static float InOutElastic(float t)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? 0f : 1f;
            }
            double c = 2 * Math.PI / 4.5;
            double w = Math.Sin((20 * t - 11.125) * c);
            return t < 0.5f ? (float)(-Math.Pow(2, 20 * t - 10) * w / 2) : (float)(Math.Pow(2, -20 * t + 10) * w / 2 + 1);
        }
    }
}
