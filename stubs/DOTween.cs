// Stand-in for DOTween (DG.Tweening): the shortcuts the game calls (DOScale, DOMove, DOLocalMove,
// DOLocalRotate, Graphic.DOFade), SetDelay, SetEase, SetLoops, OnComplete and Sequence.Append.
// Tweens run linearly on the engine clock, call OnComplete after their last loop and stop with a
// destroyed target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float> apply;
        private float elapsed;
        private bool started;

        /// <summary>
        /// Advances by dt; true once the tween has ended, completed or killed with its target.
        /// </summary>
        internal virtual bool Step(float dt)
        {
            if (target is not null && !target)
            {
                return true;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            float played = elapsed - delay;
            if (loops >= 0 && played >= duration * loops)
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                onComplete?.Invoke();
                return true;
            }
            int loop = duration > 0 ? (int)(played / duration) : 0;
            float part = duration > 0 ? played / duration - loop : 1;
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - part : part);
            return false;
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            return this;
        }

        /// <summary>
        /// Ignores the sequence's own delay and loops, which DOTween honours; an item that ends
        /// hands on within the same step with dt of zero, so its leftover time is not carried over.
        /// </summary>
        internal override bool Step(float dt)
        {
            while (items.Count > 0)
            {
                if (!items[0].Step(dt))
                {
                    return false;
                }
                items.RemoveAt(0);
                dt = 0;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            tweens.Add(s);
            return s;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (tweens.Contains(t) && t.Step(dt))
                {
                    tweens.Remove(t);
                }
            }
        }

        internal static Tweener To<T>(UnityEngine.Object target, Func<T> getter, Action<T, T, float> setter, float duration)
        {
            T from = default(T);
            Tweener t = new Tweener { target = target, duration = duration };
            t.begin = () => from = getter();
            t.apply = f => setter(from, getter(), f);
            tweens.Add(t);
            return t;
        }

        internal static Tweener To(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return To<Vector3>(target, getter, (from, now, f) => setter(Vector3.Lerp(from, endValue, f)), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // Ignores the ease, so every tween runs linearly, where DOTween applies it and
            // defaults to OutQuad.
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // Ignores snapping, which in DOTween rounds the moved values to integers.
            return DOTween.To(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // Lerps each euler angle whatever the mode, so 350 to 10 degrees sweeps back 340
            // degrees, where Fast takes the short 20-degree turn.
            return DOTween.To(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To<Color>(target, () => target.color, (from, now, f) =>
                target.color = new Color(now.r, now.g, now.b, from.a + (endValue - from.a) * f), duration);
        }
    }
}
