// Working replacement for the DOTween package, written for this project from the calls the scripts
// make: tweens move their value over their duration with the frame loop's time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has four eases, where DOTween offers many more; OutQuad, listed first, is what a
    /// tween plays when no ease is set, matching DOTween's default.
    /// </summary>
    public enum Ease { OutQuad, Linear, InOutQuad, InOutSine }

    public class Tween
    {
        internal float duration, elapsed;
        internal Ease ease;
        internal TweenCallback onUpdate, onComplete;
        internal Action begin;
        internal Action<float> apply;
        internal bool begun, done;

        /// <summary>Moves to time t: the start value is read on the first move, the end is reached at duration.</summary>
        internal virtual void Goto(float t)
        {
            if (!begun)
            {
                begun = true;
                begin?.Invoke();
            }
            elapsed = Math.Min(t, duration);
            apply?.Invoke(Eased(duration > 0f ? elapsed / duration : 1f));
            onUpdate?.Invoke();
            if (elapsed < duration) return;
            done = true;
            onComplete?.Invoke();
        }

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - (2f - 2f * p) * (2f - 2f * p) / 2f;
                case Ease.InOutSine: return (1f - Mathf.Cos(Mathf.PI * p)) / 2f;
                default: return 1f - (1f - p) * (1f - p);
            }
        }
    }

    public class Tweener : Tween { }

    /// <summary>Append places a tween after the others; Join starts it with the one before.</summary>
    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastStart;

        public Sequence Append(Tween t) => Add(duration, t);
        public Sequence Join(Tween t) => Add(lastStart, t);

        Sequence Add(float at, Tween t)
        {
            DOTween.active.Remove(t);
            lastStart = at;
            items.Add((at, t));
            duration = Math.Max(duration, at + t.duration);
            return this;
        }

        internal override void Goto(float t)
        {
            foreach (var (at, tween) in items)
                if (t >= at && !tween.done) tween.Goto(t - at);
            base.Goto(t);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => Play(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return Play(new Tweener { duration = duration, begin = () => from = getter(), apply = p => setter(from + (endValue - from) * p) });
        }

        static T Play<T>(T tween) where T : Tween
        {
            active.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (var t in active.ToArray())
            {
                t.Goto(t.elapsed + deltaTime);
                if (t.done) active.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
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
        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);

        /// <summary>
        /// snapping is ignored in this stub, whereas DOTween rounds the moving value to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            var tween = DOTween.To(() => 0f, p => target.localScale = from + (endValue - from) * p, 1f, duration);
            tween.begin += () => from = target.localScale;
            return tween;
        }
    }
}
