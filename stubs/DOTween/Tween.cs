// Stand-in for DOTween's DG.Tweening.Tween / Tweener (plug-in stand-in, see README): a tween runs on the engine's frame clock.
using System;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, OutExpo }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.Unset;
        internal bool isRelative;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal bool killed;
        internal bool started;
        float elapsed;
        int completedLoops;

        internal Tween(float duration)
        {
            this.duration = duration;
            TweenManager.Add(this);
        }

        internal bool IsPlayingNow => !killed;

        // Reads the start value (and the end value of a relative tween); runs on the first update.
        internal abstract void Startup();

        // Sets the target to the eased position t (0 = start, 1 = end).
        internal abstract void Apply(float t);

        internal void Update(float deltaTime)
        {
            if (killed) return;
            if (!started) { started = true; Startup(); }
            if (duration <= 0f)
            {
                // A tween without duration finishes a loop on each update.
                EndLoop();
                return;
            }
            elapsed += deltaTime;
            while (!killed && elapsed >= duration)
            {
                elapsed -= duration;
                EndLoop();
            }
            if (!killed) Apply(Eased(IsBackward(completedLoops) ? 1f - elapsed / duration : elapsed / duration));
        }

        void EndLoop()
        {
            bool last = loops >= 0 && completedLoops + 1 >= loops;
            Apply(IsBackward(completedLoops) ? 0f : 1f);
            completedLoops++;
            onStepComplete?.Invoke();
            if (last && !killed) Finish();
        }

        bool IsBackward(int loop) => loopType == LoopType.Yoyo && loop % 2 == 1;

        // Sends the tween to its end (no effect with infinite loops) and kills it.
        internal void Complete()
        {
            if (killed || loops < 0) return;
            if (!started) { started = true; Startup(); }
            Apply(IsBackward(loops - 1) ? 0f : 1f);
            completedLoops = loops;
            Finish();
        }

        void Finish()
        {
            onComplete?.Invoke();
            killed = true;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                default: return t * (2f - t); // OutQuad, DOTween's default ease
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(float duration) : base(duration) { }
    }

    // A tween of one value read by a getter and written by a setter.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T from, to;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add) : base(duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            from = getter();
            to = isRelative && add != null ? add(from, endValue) : endValue;
        }

        internal override void Apply(float t) => setter(t >= 1f ? to : lerp(from, to, t));
    }
}
