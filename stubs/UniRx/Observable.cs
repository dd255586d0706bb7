// Stand-in for UniRx's Observable (factories and operators) and ObservableExtensions.Subscribe: the general work is handed on to System.Reactive, time runs on the frame clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // factories
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create<T>(observer => subscribe(observer) ?? System.Reactive.Disposables.Disposable.Empty);
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, Scheduler.MainThread);
        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period) => Rx.Timer(dueTime, period, Scheduler.MainThread);
        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, Scheduler.MainThread);

        // One value a frame (0, 1, 2, ...), from the frame after subscribing.
        public static IObservable<long> EveryUpdate() => Rx.Create<long>(observer =>
        {
            long count = 0;
            return Scheduler.MainThread.EveryFrame(() => { observer.OnNext(count++); return true; });
        });

        public static IObservable<long> TimerFrame(int dueTimeFrameCount) => Rx.Create<long>(observer =>
        {
            var frames = 0;
            if (dueTimeFrameCount <= 0) { observer.OnNext(0); observer.OnCompleted(); return System.Reactive.Disposables.Disposable.Empty; }
            return Scheduler.MainThread.EveryFrame(() =>
            {
                if (++frames < dueTimeFrameCount) return true;
                observer.OnNext(0);
                observer.OnCompleted();
                return false;
            });
        });

        public static IObservable<Unit> NextFrame() => Rx.Create<Unit>(observer =>
            Scheduler.MainThread.EveryFrame(() => { observer.OnNext(Unit.Default); observer.OnCompleted(); return false; }));

        // Runs the function on the thread pool (as UniRx's default); the frame loop waits for it like real I/O.
        public static IObservable<T> Start<T>(Func<T> function) => Rx.Create<T>(observer =>
        {
            EngineLoop.TrackIO(Task.Run(() =>
            {
                T result;
                try { result = function(); }
                catch (Exception e) { observer.OnError(e); return; }
                observer.OnNext(result);
                observer.OnCompleted();
            }));
            return System.Reactive.Disposables.Disposable.Empty;
        });

        public static IObservable<Unit> Start(Action action) => Start(() => { action(); return Unit.Default; });

        // operators
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);
        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector) => Rx.SelectMany(source, selector);
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);
        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Rx.TakeUntil(source, other);
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);
        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count) => Rx.Buffer(source, count);
        public static IObservable<TR> Zip<T, T2, TR>(this IObservable<T> first, IObservable<T2> second, Func<T, T2, TR> resultSelector) => Rx.Zip(first, second, resultSelector);
        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Timeout(source, dueTime, Scheduler.MainThread);
        /// <summary>
        /// Each stamp is Scheduler.MainThread.Now, which is the start-up time plus Time.time, so
        /// stamps stand still while the time scale is zero. UniRx's main-thread Now is the wall
        /// clock.
        /// </summary>
        public static IObservable<Timestamped<T>> Timestamp<T>(this IObservable<T> source) => Rx.Select(source, x => new Timestamped<T>(x, Scheduler.MainThread.Now));
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => Rx.ObserveOn(source, Scheduler.MainThread);
        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new ConnectableObservable<T>(Rx.Publish(source));
        /// <summary>
        /// This only works on a source made by the Publish above. Any other IConnectableObservable
        /// fails the cast with InvalidCastException, unlike UniRx's RefCount, which takes any
        /// connectable source.
        /// </summary>
        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source) => Rx.RefCount(((ConnectableObservable<T>)source).Inner);

        public static IObservable<Pair<T>> Pairwise<T>(this IObservable<T> source) =>
            Rx.Select(Rx.Where(Rx.Buffer(source, 2, 1), b => b.Count == 2), b => new Pair<T>(b[0], b[1]));

        // Errors of type TException end the stream quietly after the handler ran; other errors pass on.
        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception =>
            Rx.Catch<T, TException>(source, e => { errorAction(e); return Rx.Empty<T>(); });

        // Waits (as a coroutine on the dispatcher) for the stream to end, then hands its last value to onResult.
        public static Coroutine StartAsCoroutine<T>(this IObservable<T> source, Action<T> onResult = null, Action<Exception> onError = null) =>
            MainThreadDispatcher.Run(Await(source, onResult, onError));

        static IEnumerator Await<T>(IObservable<T> source, Action<T> onResult, Action<Exception> onError)
        {
            var done = false; var hasValue = false; var last = default(T); Exception error = null;
            using (System.ObservableExtensions.Subscribe(source, x => { last = x; hasValue = true; }, e => { error = e; done = true; }, () => done = true))
                while (!done) yield return null;
            if (error != null) { if (onError == null) throw error; onError(error); }
            else if (hasValue) onResult?.Invoke(last);
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => System.ObservableExtensions.Subscribe(source, onNext);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => System.ObservableExtensions.Subscribe(source, onNext, onError);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) => System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
    }
}
