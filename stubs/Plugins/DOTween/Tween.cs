// Stand-in of DOTween's tweens: a tween advanced each frame by the manager, with delay, ease, loops and callbacks.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal TweenCallback onUpdate;
        internal object target;
        internal bool isIndependentUpdate;
        internal float duration;
        internal float delay;
        internal Ease ease = DOTween.defaultEaseType;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool active = true;

        float delayElapsed;
        float position;
        int completedLoops;
        bool started;

        // Captures the start value: DOTween takes it when the tween starts, after its delay.
        protected abstract void OnStartup();

        // Sets the value for the eased fraction v (0..1, beyond for overshooting eases) of loop number loop.
        protected abstract void Apply(float v, int loop);

        void Startup()
        {
            if (!started)
            {
                started = true;
                OnStartup();
            }
        }

        internal void Step(float dt)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return;
                }
                dt = delayElapsed - delay;
            }
            Startup();
            position += dt;
            while (active && position >= duration)
            {
                position -= duration;
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    completedLoops--;
                    position = duration;
                    Finish();
                    return;
                }
                if (duration <= 0f)
                {
                    position = 0f;
                    break;
                }
            }
            Render();
            onUpdate?.Invoke();
        }

        void Finish()
        {
            Render();
            onUpdate?.Invoke();
            active = false;
            onComplete?.Invoke();
        }

        void Render()
        {
            float t = duration > 0f ? Mathf.Clamp01(position / duration) : 1f;
            bool backwards = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            float v = Easing.Evaluate(ease, backwards ? 1f - t : t);
            Apply(v, loopType == LoopType.Incremental ? completedLoops : 0);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class Tweener<T> : Tweener
    {
        readonly Core.DOGetter<T> getter;
        readonly Core.DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T startValue;

        public Tweener(Core.DOGetter<T> getter, Core.DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        protected override void OnStartup()
        {
            startValue = getter();
        }

        // An incremental loop k runs from start + k * (end - start), which is the unclamped lerp at k + v.
        protected override void Apply(float v, int loop)
        {
            setter(lerp(startValue, endValue, loop + v));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static bool IsActive(this Tween t)
        {
            return t.active;
        }

        /// <summary>
        /// DOTween's Kill also takes a complete flag that first jumps the tween to its end and
        /// fires OnComplete. This stub has no such flag: it only deactivates the tween, so
        /// onComplete never runs after a kill.
        /// </summary>
        public static void Kill(this Tween t)
        {
            t.active = false;
        }
    }
}
