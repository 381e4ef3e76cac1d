// Stand-in for DOTween (DG.Tweening), which can't be had here: the tweens and sequences that the
// game's scripts start, moved by Engine.Run's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutBack }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float delay, duration, elapsed;
        internal bool started, killed;
        internal Ease ease = Ease.OutQuad;
        // Reads the start value when the tween begins and returns what sets the eased value.
        internal Func<Action<float>> begin;
        Action<float> apply;

        internal virtual float Length => delay + duration;

        public void Kill() => killed = true;

        internal virtual void Goto(float t)
        {
            if (killed || t < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                apply = begin();
            }
            float p = duration <= 0 ? 1 : Math.Min(1, (t - delay) / duration);
            float q = p - 1;
            apply(ease == Ease.Linear ? p : ease == Ease.OutBack ? 1 + 2.70158f * q * q * q + 1.70158f * q * q : 1 - q * q);
        }
    }

    public class Tweener : Tween
    {
        public Tweener SetDelay(float d)
        {
            delay = d;
            return this;
        }

        public Tweener SetEase(Ease e)
        {
            ease = e;
            return this;
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float end, lastStart;

        internal override float Length => delay + end;

        public Sequence Append(Tween t) => Insert(end, t);
        public Sequence Join(Tween t) => Insert(lastStart, t);
        public Sequence AppendCallback(TweenCallback callback) => Append(new Tween { begin = () => { callback(); return p => { }; } });

        public Sequence AppendInterval(float interval)
        {
            end += interval;
            return this;
        }

        Sequence Insert(float at, Tween t)
        {
            DOTween.active.Remove(t);
            items.Add((at, t));
            lastStart = at;
            end = Math.Max(end, at + t.Length);
            return this;
        }

        internal override void Goto(float t)
        {
            foreach (var (at, tween) in items)
            {
                if (!killed && t - delay >= at)
                {
                    tween.Goto(t - delay - at);
                }
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        public static void KillAll() => active.Clear();

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static Tweener To(object target, float duration, Func<Action<float>> begin) => Add(new Tweener { target = target, duration = duration, begin = begin });

        /// <summary>
        /// Tweens advance only when Engine.Run steps them, by a fixed sixtieth of a second per
        /// frame, unlike DOTween, which moves them on Unity's own update by the real frame time.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                t.elapsed += dt;
                t.Goto(t.elapsed);
                if (t.killed || t.elapsed >= t.Length)
                {
                    active.Remove(t);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup g, float to, float duration) =>
            DOTween.To(g, duration, () => { float a = g.alpha; return p => g.alpha = a + (to - a) * p; });

        public static Tweener DOScale(this Transform tr, float to, float duration) =>
            DOTween.To(tr, duration, () => { Vector3 a = tr.localScale; return p => tr.localScale = a + (Vector3.one * to - a) * p; });

        public static Tweener DOLocalMove(this Transform tr, Vector3 to, float duration) =>
            DOTween.To(tr, duration, () => { Vector3 a = tr.localPosition; return p => tr.localPosition = a + (to - a) * p; });

        public static Tweener DOSizeDelta(this RectTransform tr, Vector2 to, float duration) =>
            DOTween.To(tr, duration, () => { Vector2 a = tr.sizeDelta; return p => tr.sizeDelta = new Vector2(a.x + (to.x - a.x) * p, a.y + (to.y - a.y) * p); });

        public static int DOKill(this Component target) => DOTween.active.RemoveAll(t => ReferenceEquals(t.target, target));
    }
}
