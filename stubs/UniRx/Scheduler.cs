// Stand-in for UniRx's Scheduler.MainThread / MainThreadIgnoreTimeScale: Rx schedulers on the engine's frame clock (virtual time).
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine;

namespace UniRx
{
    public static class Scheduler
    {
        public static readonly FrameScheduler MainThread = new FrameScheduler(false);
        public static readonly FrameScheduler MainThreadIgnoreTimeScale = new FrameScheduler(true);
    }

    // Work runs in the Update of the hidden MainThreadDispatcher: timed work once its clock (Time.time, or
    // Time.unscaledTime when time scale is ignored) reaches the due time, never in the frame it was scheduled.
    public sealed class FrameScheduler : IScheduler, ISchedulerPeriodic, IStopwatchProvider, IServiceProvider
    {
        static readonly DateTimeOffset Origin = DateTimeOffset.UtcNow;
        readonly bool ignoreTimeScale;
        readonly List<Item> items = new List<Item>();

        internal FrameScheduler(bool ignoreTimeScale) { this.ignoreTimeScale = ignoreTimeScale; }

        double Clock => ignoreTimeScale ? Time.unscaledTime : Time.time;
        public DateTimeOffset Now => Origin + TimeSpan.FromSeconds(Clock);

        internal sealed class Item : IDisposable
        {
            public double Due;
            public int Frame;
            public bool SameFrame;
            public Func<bool> Run;
            public IDisposable Inner;
            public volatile bool Done;
            public void Dispose() { Done = true; Inner?.Dispose(); }
        }

        // step returns true to run again; a repeated item waits for a later frame and for its next due time.
        internal IDisposable Add(TimeSpan dueTime, bool sameFrame, Func<Item, bool> step)
        {
            MainThreadDispatcher.Ensure();
            var item = new Item { Due = Clock + Math.Max(0, dueTime.TotalSeconds), Frame = Time.frameCount, SameFrame = sameFrame };
            item.Run = () => step(item);
            lock (items) items.Add(item);
            return item;
        }

        internal IDisposable EveryFrame(Func<bool> step) => Add(TimeSpan.Zero, false, item => { item.Frame = Time.frameCount; return step(); });

        internal void Clear() { lock (items) items.Clear(); }

        internal void Tick()
        {
            Item[] due;
            lock (items) due = items.ToArray();
            var now = Clock + 1e-5;
            foreach (var item in due)
            {
                if (item.Done || (!item.SameFrame && item.Frame >= Time.frameCount) || item.Due > now) continue;
                try { if (!item.Run()) item.Done = true; }
                catch (Exception e) { item.Done = true; Debug.LogException(e); }
            }
            lock (items) items.RemoveAll(i => i.Done);
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) =>
            Add(TimeSpan.Zero, true, item => { item.Inner = action(this, state); return false; });

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action) =>
            Add(dueTime, false, item => { item.Inner = action(this, state); return false; });

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, dueTime - Now, action);

        // Like UniRx's periodic action: at most once a frame, the next period counted from the run.
        public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action) =>
            Add(period, false, item =>
            {
                state = action(state);
                item.Due = Clock + Math.Max(0, period.TotalSeconds);
                item.Frame = Time.frameCount;
                return true;
            });

        public IStopwatch StartStopwatch() => new Stopwatch(this);

        sealed class Stopwatch : IStopwatch
        {
            readonly FrameScheduler owner;
            readonly double start;
            public Stopwatch(FrameScheduler owner) { this.owner = owner; start = owner.Clock; }
            public TimeSpan Elapsed => TimeSpan.FromSeconds(owner.Clock - start);
        }

        public object GetService(Type serviceType) =>
            serviceType == typeof(ISchedulerPeriodic) || serviceType == typeof(IStopwatchProvider) ? this : null;
    }
}
