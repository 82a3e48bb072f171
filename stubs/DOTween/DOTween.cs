// Stand-in for DOTween (DG.Tweening): linear tweens and sequences advanced on the player loop by a hidden object kept across loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool completed;
        internal bool inSequence;
        internal UnityEngine.Object target;
        internal TweenCallback onComplete;

        /// <summary>
        /// Receives the plain linear fraction of elapsed time; DOTween itself eases tweens with
        /// OutQuad unless another ease is set.
        /// </summary>
        internal abstract void Apply(float t);

        /// <summary>Moves to the given elapsed time; returns true once it has ended.</summary>
        internal virtual bool Goto(float time)
        {
            if (completed) return true;
            if (!ReferenceEquals(target, null) && !target)
            {
                completed = true;
                return true;
            }
            elapsed = Math.Min(time, duration);
            Apply(duration <= 0 ? 1 : elapsed / duration);
            if (elapsed < duration) return false;
            completed = true;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Action<float> apply;
        internal override void Apply(float t) { apply(t); }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, object>> items = new List<KeyValuePair<float, object>>();
        readonly HashSet<object> fired = new HashSet<object>();

        public Sequence Append(Tween t)
        {
            t.inSequence = true;
            DOTween.active.Remove(t);
            items.Add(new KeyValuePair<float, object>(duration, t));
            duration += t.duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new KeyValuePair<float, object>(duration, callback));
            return this;
        }

        public Sequence Play() { return this; }

        internal override void Apply(float t)
        {
            float now = duration <= 0 ? elapsed : t * duration;
            foreach (var item in items.ToArray())
            {
                if (now < item.Key || fired.Contains(item.Value)) continue;
                Tween tween = item.Value as Tween;
                if (tween != null)
                {
                    if (tween.Goto(now - item.Key)) fired.Add(tween);
                    else break;
                }
                else
                {
                    fired.Add(item.Value);
                    ((TweenCallback)item.Value)();
                }
            }
        }
    }

    public static class TweenExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// Ignores autoKill and returns the tween unchanged; in DOTween, passing false keeps a
        /// finished tween alive so it can be replayed.
        /// </summary>
        public static T SetAutoKill<T>(this T t) where T : Tween { return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { return t; }
    }

    /// <summary>Runs the live tweens each frame; lives on a hidden object kept across loads.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in DOTween.active.ToArray())
            {
                if (t.Goto(t.elapsed + Time.deltaTime)) DOTween.active.Remove(t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent runner;

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                active.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            active.Add(t);
            return t;
        }

        internal static Tweener Make(UnityEngine.Object target, float duration, Action<float> apply)
        {
            return Add(new Tweener { target = target, duration = duration, apply = apply });
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Make(null, duration, t => setter(start + (endValue - start) * t));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = getter();
            return Make(null, duration, t => setter(Vector3.Lerp(start, endValue, t)));
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            float start = getter().a;
            return Make(null, duration, t => { Color c = getter(); c.a = start + (endValue - start) * t; setter(c); });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTween.Make(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Make(target, duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Make(target, duration, t => target.localScale = Vector3.Lerp(start, Vector3.one * endValue, t));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = target.anchoredPosition;
            return DOTween.Make(target, duration, t => target.anchoredPosition = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.Make(target, duration, t => { Color c = target.color; c.a = start + (endValue - start) * t; target.color = c; });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = target.fillAmount;
            return DOTween.Make(target, duration, t => target.fillAmount = start + (endValue - start) * t);
        }
    }
}
