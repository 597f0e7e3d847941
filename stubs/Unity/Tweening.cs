// Stand-in for DOTween (DG.Tweening): linear tweens advanced by the engine's frames, ending exactly on the target.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal bool begun, killed;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete) Advance(float.PositiveInfinity);
            killed = true;
        }

        internal void Advance(float dt)
        {
            if (!begun)
            {
                begun = true;
                begin();
            }
            elapsed += dt;
            float t = elapsed + 1e-5f >= duration ? 1 : elapsed / duration;
            apply(t);
            if (t < 1) return;
            killed = true;
            try
            {
                onComplete?.Invoke();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            var tw = new Tweener { target = target, duration = duration };
            tw.begin = () => start = get();
            // Progress maps straight to t here, with no easing. DOTween eases by default
            // (OutQuad), so mid-tween values differ while start and end match.
            tw.apply = t => set(t >= 1 ? end : lerp(start, end, t));
            tweens.Add(tw);
            return tw;
        }

        internal static void Step(float dt)
        {
            foreach (Tween tw in tweens.ToArray())
            {
                if (tw.killed) continue;
                if (tw.target is UnityEngine.Object o && !o) tw.killed = true;
                else tw.Advance(dt);
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => t.position, v => t.position = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            DOTween.To(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), endValue, duration, (a, b, k) => a + (b - a) * k);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => t.rotation, v => t.rotation = v, Quaternion.Euler(endValue), duration, Quaternion.Slerp);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => t.localScale, v => t.localScale = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.To(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, (a, b, k) => a + (b - a) * k);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            DOTween.To(g, () => g.color, v => g.color = v, endValue, duration, Color.Lerp);

        // Kills the target's tweens; complete = true first sets their end values and runs OnComplete.
        public static int DOKill(this Component target, bool complete = false)
        {
            int n = 0;
            foreach (Tween tw in DOTween.tweens.ToArray())
                if (ReferenceEquals(tw.target, target) && !tw.killed)
                {
                    tw.Kill(complete);
                    n++;
                }
            return n;
        }
    }
}
