// Stand-in for DOTween's shortcut extensions on Unity components (plug-in stand-in, see README).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.position, v => target.position = Snap(v, snapping), endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                p.x = snapping ? (float)Math.Round(x) : x;
                target.localPosition = p;
            }, endValue, duration);

        /// <summary>
        /// This stub ignores randomness and picks each direction freely; real DOTween uses it to
        /// limit how far each new direction may turn from the last.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
            => new ShakeTweener(target, duration, strength, vibrato, snapping, fadeOut);

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
            => new ShakeTweener(target.transform, duration, strength, vibrato, false, fadeOut);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.value, v => target.value = snapping ? (float)Math.Round(v) : v, endValue, duration);

        static Vector3 Snap(Vector3 v, bool snapping)
            => snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
    }

    // Moves the local position to random offsets (a new one vibrato times a second), weaker towards the end
    // when fadeOut, and puts it back where it started at the end.
    internal sealed class ShakeTweener : Tweener
    {
        static readonly System.Random random = new System.Random();
        readonly Transform target;
        readonly float strength;
        readonly int shakes;
        readonly bool snapping, fadeOut;
        Vector3 start, offset;
        int shake = -1;

        internal ShakeTweener(Transform target, float duration, float strength, int vibrato, bool snapping, bool fadeOut) : base(duration)
        {
            this.target = target;
            this.strength = strength;
            this.shakes = Math.Max(1, (int)(vibrato * duration));
            this.snapping = snapping;
            this.fadeOut = fadeOut;
            ease = Ease.Linear;
        }

        internal override void Startup() => start = target.localPosition;

        internal override void Apply(float t)
        {
            if (t >= 1f) { target.localPosition = start; return; }
            int index = (int)(t * shakes);
            if (index != shake)
            {
                shake = index;
                double angle = random.NextDouble() * 2 * Math.PI;
                float power = strength * (fadeOut ? 1f - t : 1f);
                offset = new Vector3((float)Math.Cos(angle) * power, (float)Math.Sin(angle) * power, 0f);
            }
            var p = start + offset;
            target.localPosition = snapping ? new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z) : p;
        }
    }
}
