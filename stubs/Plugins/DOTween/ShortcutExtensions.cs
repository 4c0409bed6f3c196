// Stand-in of DOTween's shortcut extensions (DO* on Transform, RectTransform, Graphic, Light), each a tween targeting the component.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Target(DOTween.To(() => target.position, v => target.position = v, endValue, duration), target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, false, 1, endValue, duration, false);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, false, 2, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Target(DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration), target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, true, 0, endValue, duration, false);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, true, 1, endValue, duration, false);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return Axis(target, true, 2, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Target(DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration), target);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, false, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, true, endValue, duration);
        }

        // Rotates by the given euler angles relative to the current rotation, adding only the change of each frame,
        // so that it blends with other rotations.
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration)
        {
            float applied = 0f;
            return Target(DOTween.To(() => 0f, v =>
            {
                target.localRotation = target.localRotation * Quaternion.Euler(byValue * (v - applied));
                applied = v;
            }, 1f, duration), target);
        }

        // Moves to endValue while jumping numJumps times, jumpPower high.
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // This stub returns one Tweener whose eased progress drives both the travel and the
            // hops, where DOTween's DOJump returns a Sequence.
            Vector3 start = default;
            bool started = false;
            return Target(DOTween.To(() => 0f, v =>
            {
                if (!started)
                {
                    start = target.position;
                    started = true;
                }
                float hop = v * Math.Max(1, numJumps) % 1f;
                if (v >= 1f)
                {
                    hop = 0f;
                }
                Vector3 p = start + (endValue - start) * v;
                p.y += jumpPower * 4f * hop * (1f - hop);
                target.position = p;
            }, 1f, duration), target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Target(DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration), target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Target(DOTween.To(() => target.anchoredPosition.y, v =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = v;
                target.anchoredPosition = p;
            }, endValue, duration), target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Target(DOTween.To(() => target.color, v => target.color = v, endValue, duration), target);
        }

        public static Tweener DOIntensity(this Light target, float endValue, float duration)
        {
            return Target(DOTween.To(() => target.intensity, v => target.intensity = v, endValue, duration), target);
        }

        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        static Tweener Target(Tweener tween, Component target)
        {
            tween.target = target;
            return tween;
        }

        static Tweener Axis(Transform target, bool local, int axis, float endValue, float duration, bool snapping)
        {
            return Target(DOTween.To(() => Get(local ? target.localPosition : target.position, axis), v =>
            {
                Vector3 p = local ? target.localPosition : target.position;
                v = snapping ? (float)Math.Round(v) : v;
                p = new Vector3(axis == 0 ? v : p.x, axis == 1 ? v : p.y, axis == 2 ? v : p.z);
                if (local)
                {
                    target.localPosition = p;
                }
                else
                {
                    target.position = p;
                }
            }, endValue, duration), target);
        }

        static float Get(Vector3 p, int axis)
        {
            return axis == 0 ? p.x : axis == 1 ? p.y : p.z;
        }

        // Tweens the euler angles along the shortest way round on each axis.
        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            bool started = false;
            return Target(DOTween.To(() => 0f, v =>
            {
                if (!started)
                {
                    start = local ? target.localEulerAngles : target.eulerAngles;
                    started = true;
                }
                var e = new Vector3(start.x + Mathf.DeltaAngle(start.x, endValue.x) * v, start.y + Mathf.DeltaAngle(start.y, endValue.y) * v,
                    start.z + Mathf.DeltaAngle(start.z, endValue.z) * v);
                if (local)
                {
                    target.localRotation = Quaternion.Euler(e);
                }
                else
                {
                    target.rotation = Quaternion.Euler(e);
                }
            }, 1f, duration), target);
        }
    }
}
