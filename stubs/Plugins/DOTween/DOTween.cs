// Stand-in of DOTween's static entry and manager: creates tweens and advances them once a frame from the engine loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.OnUpdate += Update;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new Tweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new Tweener<Vector2>(getter, setter, endValue, duration, (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t)));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new Tweener<Vector3>(getter, setter, endValue, duration,
                (a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t)));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new Tweener<Color>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return To(() => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, endValue, duration);
        }

        /// <summary>
        /// Compares only each tween's target by reference, whereas DOTween's Kill also matches
        /// tweens by their id.
        /// </summary>
        public static int Kill(object targetOrId)
        {
            int n = 0;
            foreach (var t in tweens)
            {
                if (t.active && t.target != null && t.target == targetOrId)
                {
                    t.active = false;
                    n++;
                }
            }
            return n;
        }

        public static int KillAll()
        {
            int n = 0;
            foreach (var t in tweens)
            {
                if (t.active)
                {
                    t.active = false;
                    n++;
                }
            }
            return n;
        }

        static Tweener Add(Tweener tween)
        {
            tweens.Add(tween);
            return tween;
        }

        // Tweens created while this runs (from callbacks) take their first step next frame.
        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                try
                {
                    t.Step(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogWarning("DOTween: a tween was killed by an error: " + e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}
