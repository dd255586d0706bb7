// Stand-in for UniRx's Subject<T>, ReactiveProperty<T>, ScheduledNotifier<T>, MessageBroker and CompositeDisposable (over System.Reactive).
using System;
using System.Collections.Generic;
using RxSubject = System.Reactive.Subjects;

namespace UniRx
{
    public class Subject<T> : IObserver<T>, IObservable<T>
    {
        readonly RxSubject.Subject<T> inner = new RxSubject.Subject<T>();
        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    // Subscribers get the current value first, then every change; setting an equal value notifies nobody.
    public class ReactiveProperty<T> : IObservable<T>
    {
        readonly RxSubject.Subject<T> changes = new RxSubject.Subject<T>();
        T value;

        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changes.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return changes.Subscribe(observer);
        }

        public IObservable<T> SkipLatestValueOnSubscribe() => System.Reactive.Linq.Observable.AsObservable(changes);
    }

    public class ScheduledNotifier<T> : IObservable<T>, IProgress<T>
    {
        readonly RxSubject.Subject<T> trigger = new RxSubject.Subject<T>();
        public void Report(T value) => trigger.OnNext(value);
        public IDisposable Subscribe(IObserver<T> observer) => trigger.Subscribe(observer);
    }

    public class MessageBroker
    {
        public static readonly MessageBroker Default = new MessageBroker();
        readonly Dictionary<Type, object> notifiers = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            object notifier;
            lock (notifiers) if (!notifiers.TryGetValue(typeof(T), out notifier)) return;
            ((RxSubject.Subject<T>)notifier).OnNext(message);
        }

        public IObservable<T> Receive<T>()
        {
            lock (notifiers)
            {
                if (!notifiers.TryGetValue(typeof(T), out var notifier)) notifiers[typeof(T)] = notifier = new RxSubject.Subject<T>();
                return System.Reactive.Linq.Observable.AsObservable((RxSubject.Subject<T>)notifier);
            }
        }
    }

    /// <summary>
    /// Only Add is kept and the class is not IDisposable, so items added here are held but never
    /// disposed through it. UniRx's CompositeDisposable is IDisposable and disposes every item it
    /// holds.
    /// </summary>
    public sealed class CompositeDisposable
    {
        readonly System.Reactive.Disposables.CompositeDisposable inner = new System.Reactive.Disposables.CompositeDisposable();
        public void Add(IDisposable item) => inner.Add(item);
    }

    public interface IConnectableObservable<T> : IObservable<T>
    {
        IDisposable Connect();
    }

    sealed class ConnectableObservable<T> : IConnectableObservable<T>
    {
        public readonly RxSubject.IConnectableObservable<T> Inner;
        public ConnectableObservable(RxSubject.IConnectableObservable<T> inner) { Inner = inner; }
        public IDisposable Connect() => Inner.Connect();
        public IDisposable Subscribe(IObserver<T> observer) => Inner.Subscribe(observer);
    }
}
