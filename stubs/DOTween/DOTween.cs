// Stand-in for DOTween (DG.Tweening): tweens run over the host's frames on scaled time, or unscaled with SetUpdate(true);
// SetEase, SetLoops (-1 forever, Restart, Yoyo), OnComplete once at the end; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only these eases exist in this stub, a subset of DOTween's Ease enum, which also has curves
    /// such as Elastic and Bounce; Unset and any value not listed fall back to the OutQuad curve.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal float duration, elapsed;
        internal bool unscaled;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal Action<float> apply;
        public bool active { get; internal set; } = true;
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) { apply(Eval(1)); onComplete?.Invoke(); }
            active = false;
        }

        internal float Eval(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>Advances the tween; false once it has ended.</summary>
        internal bool Tick()
        {
            if (!active) return false;
            if (target is null == false && !target) { active = false; return false; }
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            int loop = duration <= 0 ? int.MaxValue : (int)(elapsed / duration);
            if (loops >= 0 && loop >= loops)
            {
                apply(Eval(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1));
                active = false;
                onComplete?.Invoke();
                return false;
            }
            float t = (elapsed - loop * duration) / duration;
            // LoopType.Incremental runs like Restart in this stub, replaying from the same start
            // each loop, unlike DOTween, which adds the start-to-end change again on every new
            // loop.
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            apply(Eval(t));
            return true;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTween()
        {
            Host.OnFrame += () => { foreach (var t in tweens.ToList()) if (!t.Tick()) tweens.Remove(t); };
            Host.OnReset += () => tweens.Clear();
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        public static int Kill(object target, bool complete = false)
        {
            var list = tweens.Where(t => t.target == (target as UnityEngine.Object) && t.active).ToList();
            foreach (var t in list) t.Kill(complete);
            return list.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return DOTween.To(target, duration, t => target.alpha = from + (endValue - from) * t);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return DOTween.To(target, duration, t => target.localScale = Lerp(from, endValue, t));
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localPosition;
            return DOTween.To(target, duration, t => target.localPosition = Lerp(from, endValue, t));
        }
        /// <summary>
        /// Every mode but Fast adds endValue to the current local Euler angles here; in DOTween
        /// only LocalAxisAdd and WorldAxisAdd add (the latter about world axes), while
        /// FastBeyond360 turns to endValue as an absolute angle.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var from = target.localRotation; var to = Quaternion.Euler(endValue);
            var fromE = target.localEulerAngles;
            return DOTween.To(target, duration, t => target.localRotation = mode == RotateMode.Fast
                ? Quaternion.SlerpUnclamped(from, to, t) : Quaternion.Euler(Lerp(fromE, fromE + endValue, t)));
        }
    }
}

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOFade(this UnityEngine.UI.Image target, float endValue, float duration)
        {
            float from = target.color.a;
            return DOTween.To(target, duration, t => { var c = target.color; c.a = from + (endValue - from) * t; target.color = c; });
        }
    }
}
