// Stand-in for DOTween (DG.Tweening): tweens advanced once a frame on scaled time, moving their
// value from start to end over the duration with Linear or InCubic ease; Yoyo and endless loops,
// Sequences with Append and Join, OnComplete after the last loop, Kill. A tween whose target is
// destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InCubic }

    public enum LoopType { Yoyo }

    public enum RotateMode { Fast }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal bool yoyo;
        /// <summary>
        /// Left unset, this is Linear here, whereas DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        internal TweenCallback onComplete;
        internal float elapsed;
        internal bool begun;
        internal Sequence owner;

        internal abstract bool Alive { get; }
        internal abstract void Begin();
        internal abstract void Render(float p);

        /// <summary>Moves the tween on; true when it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!Alive) return true;
            if (!begun) { begun = true; Begin(); }
            elapsed += dt;
            if (duration <= 0f) { Render(1f); return Finish(); }
            int loop = (int)(elapsed / duration);
            if (loops > 0 && loop >= loops)
            {
                Render(yoyo && loops % 2 == 0 ? 0f : 1f);
                return Finish();
            }
            float frac = (elapsed - loop * duration) / duration;
            Render(yoyo && loop % 2 == 1 ? 1f - frac : frac);
            return false;
        }

        bool Finish()
        {
            onComplete?.Invoke();
            return true;
        }

        internal float Eased(float p) => ease == Ease.InCubic ? p * p * p : p;
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Action<float>> start;
        Action<float> set;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            DOTween.active.Add(this);
        }

        internal override bool Alive => target;
        internal override void Begin() => set = start();
        internal override void Render(float p)
        {
            if (!begun) { begun = true; Begin(); }
            if (Alive) set(Eased(p));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastAt;

        internal Sequence() { DOTween.active.Add(this); }

        internal override bool Alive => items.Count == 0 || items.Exists(i => i.tween.Alive);
        internal override void Begin() { }

        internal void Add(Tween t, bool join)
        {
            if (begun) return;
            DOTween.active.Remove(t);
            float at = join ? lastAt : duration;
            items.Add((at, t));
            lastAt = at;
            duration = Math.Max(duration, at + t.duration);
        }

        internal override void Render(float p)
        {
            float now = p * duration;
            foreach ((float at, Tween t) in items)
                if (now >= at && t.Alive)
                    t.Render(t.duration <= 0f ? 1f : Math.Min(1f, (now - at) / t.duration));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        internal static void Step(float dt)
        {
            foreach (Tween t in active.ToArray())
                if (active.Contains(t) && t.Advance(dt)) active.Remove(t);
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> start)
            => new Tweener(target, duration, start);

        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) => new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here; in DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.To(target, duration, () => { Vector3 from = target.position; return p => target.position = DOTween.Lerp(from, endValue, p); });

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.To(target, duration, () => { float from = target.position.y; return p => { Vector3 v = target.position; v.y = DOTween.Lerp(from, endValue, p); target.position = v; }; });

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.To(target, duration, () => { Vector3 from = target.localPosition; return p => target.localPosition = DOTween.Lerp(from, endValue, p); });

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.To(target, duration, () => { float from = target.localPosition.x; return p => { Vector3 v = target.localPosition; v.x = DOTween.Lerp(from, endValue, p); target.localPosition = v; }; });

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.To(target, duration, () => { float from = target.localPosition.y; return p => { Vector3 v = target.localPosition; v.y = DOTween.Lerp(from, endValue, p); target.localPosition = v; }; });

        /// <summary>
        /// Lerps each Euler angle straight from its start value, so going from 350 to 10 passes
        /// through 180. DOTween's Fast mode takes the shorter way round instead.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => DOTween.To(target, duration, () => { Vector3 from = target.eulerAngles; return p => target.eulerAngles = DOTween.Lerp(from, endValue, p); });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.To(target, duration, () => { Vector3 from = target.localScale; return p => target.localScale = DOTween.Lerp(from, endValue, p); });

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => DOTween.To(target, duration, () => { float from = target.localScale.x; return p => { Vector3 v = target.localScale; v.x = DOTween.Lerp(from, endValue, p); target.localScale = v; }; });
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) => Fade(target, endValue, duration);

        public static Tweener DOFade(this Text target, float endValue, float duration) => Fade(target, endValue, duration);

        static Tweener Fade(Graphic target, float endValue, float duration)
            => DOTween.To(target, duration, () => { float from = target.color.a; return p => { Color c = target.color; c.a = DOTween.Lerp(from, endValue, p); target.color = c; }; });
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => DOTween.To(target, duration, () =>
            {
                Color from = target.color;
                return p => target.color = new Color(DOTween.Lerp(from.r, endValue.r, p), DOTween.Lerp(from.g, endValue.g, p), DOTween.Lerp(from.b, endValue.b, p), DOTween.Lerp(from.a, endValue.a, p));
            });
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween => t;

        public static void Kill(this Tween t, bool complete = false)
        {
            // Jumps to the end value but does not run OnComplete, unlike DOTween, where Kill(true)
            // completes the tween and so fires its OnComplete.
            if (complete) t.Render(1f);
            DOTween.active.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t, false);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(t, true);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.yoyo = loopType == LoopType.Yoyo;
            return t;
        }
    }
}

