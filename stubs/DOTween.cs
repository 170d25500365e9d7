// Stand-in for DOTween (DG.Tweening): a small tween library that interpolates over the engine
// stand-in's frames, with delay, eases, loops, relative moves and callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutSine, InOutSine, OutBack, InBack, InOutBounce }
    public enum LoopType { Restart, Yoyo }

    public class Tweener
    {
        internal object target;
        internal Func<float[]> get;
        internal Action<float[]> set;
        internal float[] end, from, to;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        /// <summary>
        /// Left unset, the ease is Linear, the first enum value, unlike DOTween, whose default ease
        /// is OutQuad.
        /// </summary>
        internal Ease ease;
        internal bool relative, started;
        internal Action onStart, onComplete;

        public Tweener SetDelay(float d) { delay = d; return this; }
        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetLoops(int n, LoopType type = LoopType.Restart) { loops = n; loopType = type; return this; }
        public Tweener SetRelative() { relative = true; return this; }
        public Tweener OnStart(Action a) { onStart = a; return this; }
        public Tweener OnComplete(Action a) { onComplete = a; return this; }
        public void Kill() => DOTween.Tweens.Remove(this);

        /// <summary>Advances the tween; true once its last loop has ended.</summary>
        internal bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay - 1e-4f) return false;
            if (!started)
            {
                started = true;
                from = get();
                to = relative ? from.Zip(end, (a, b) => a + b).ToArray() : end;
                onStart?.Invoke();
            }
            float p = duration > 0 ? (elapsed - delay) / duration : loops;
            bool done = loops >= 0 && p >= loops - 1e-4f;
            int k = (int)p;
            float f = p - k;
            if (done) { k = loops - 1; f = 1; }
            if (loopType == LoopType.Yoyo && k % 2 == 1) f = 1 - f;
            float e = Eased(f);
            set(from.Zip(to, (a, b) => a + (b - a) * e).ToArray());
            return done;
        }

        float Eased(float x)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * x)) / 2;
                case Ease.OutBack: return 1 + c3 * (x - 1) * (x - 1) * (x - 1) + c1 * (x - 1) * (x - 1);
                case Ease.InBack: return c3 * x * x * x - c1 * x * x;
                case Ease.InOutBounce: return x < 0.5f ? (1 - OutBounce(1 - 2 * x)) / 2 : (1 + OutBounce(2 * x - 1)) / 2;
                default: return x;
            }
        }

        static float OutBounce(float x)
        {
            const float n = 7.5625f, d = 2.75f;
            if (x < 1 / d) return n * x * x;
            if (x < 2 / d) return n * (x -= 1.5f / d) * x + 0.75f;
            if (x < 2.5f / d) return n * (x -= 2.25f / d) * x + 0.9375f;
            return n * (x -= 2.625f / d) * x + 0.984375f;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> Tweens = new List<Tweener>();

        internal static Tweener Add(object target, Func<float[]> get, Action<float[]> set, float[] end, float duration)
        {
            var t = new Tweener { target = target, get = get, set = set, end = end, duration = duration };
            Tweens.Add(t);
            return t;
        }
        public static Tweener To(Func<float> get, Action<float> set, float end, float duration) =>
            Add(null, () => new[] { get() }, v => set(v[0]), new[] { end }, duration);
        public static Tweener To(Func<int> get, Action<int> set, int end, float duration) =>
            Add(null, () => new float[] { get() }, v => set((int)Math.Round(v[0])), new float[] { end }, duration);
        public static Tweener ToAlpha(Func<Color> get, Action<Color> set, float end, float duration) =>
            Add(null, () => new[] { get().a }, v => { Color c = get(); c.a = v[0]; set(c); }, new[] { end }, duration);
        public static void Kill(object target) => Tweens.RemoveAll(t => t.target == target);
        public static void KillAll() => Tweens.Clear();
        public static bool IsTweening(object target) => Tweens.Any(t => t.target == target);

        internal static void Step(float dt)
        {
            foreach (Tweener t in Tweens.ToList())
                if (Tweens.Contains(t) && t.Step(dt) && Tweens.Remove(t)) t.onComplete?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        static float[] V(Vector3 v) => new[] { v.x, v.y, v.z };
        static Vector3 V(float[] v) => new Vector3(v[0], v[1], v[2]);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            DOTween.Add(t, () => V(t.localScale), v => t.localScale = V(v), V(end), duration);
        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            DOTween.Add(t, () => V(t.position), v => t.position = V(v), V(end), duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) =>
            DOTween.Add(t, () => V(t.localPosition), v => t.localPosition = V(v), V(end), duration);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration) =>
            DOTween.Add(t, () => V(t.localEulerAngles), v => t.localEulerAngles = V(v), V(end), duration);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) =>
            DOTween.Add(t, () => new[] { t.localPosition.x }, v => t.localPosition = new Vector3(v[0], t.localPosition.y, t.localPosition.z), new[] { end }, duration);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            DOTween.Add(t, () => new[] { t.localPosition.y }, v => t.localPosition = new Vector3(t.localPosition.x, v[0], t.localPosition.z), new[] { end }, duration);
    }
}
