// Stand-in for UniRx's Unity bindings: AddTo, TakeUntilDestroy, RepeatUntilDestroy, ObserveEveryValueChanged, uGUI events and AsyncOperation.AsObservable.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx.Triggers;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class DisposableExtensions
    {
        // Disposed when the object is destroyed (at once if it already is).
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            ObservableTriggerExtensions.GetOrAdd<ObservableDestroyTrigger>(gameObject).AddDisposableOnDestroy(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable =>
            AddTo(disposable, component == null ? null : component.gameObject);
    }

    public static partial class Observable
    {
        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target) =>
            Rx.TakeUntil(source, (target == null ? null : target.gameObject).OnDestroyAsObservable());

        // Subscribes again whenever the source completes, until the object is destroyed.
        public static IObservable<T> RepeatUntilDestroy<T>(this IObservable<T> source, GameObject target) =>
            Rx.TakeUntil(Rx.Repeat(source), target.OnDestroyAsObservable());

        // The current value at once, then each frame's value when it differs; ends when a Unity object source is destroyed.
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class =>
            Rx.Create<TProperty>(observer =>
            {
                // A plain C# source is held strongly here, so it is read each frame until
                // disposal. UniRx holds such a source weakly and completes once it is collected.
                var unityObject = source as UnityEngine.Object;
                var current = propertySelector(source);
                observer.OnNext(current);
                return Scheduler.MainThread.EveryFrame(() =>
                {
                    if (source == null || (!ReferenceEquals(unityObject, null) && unityObject == null)) { observer.OnCompleted(); return false; }
                    var next = propertySelector(source);
                    if (System.Collections.Generic.EqualityComparer<TProperty>.Default.Equals(current, next)) return true;
                    current = next;
                    observer.OnNext(next);
                    return true;
                });
            });

        // The operation once it is done (at once if it already is).
        public static IObservable<AsyncOperation> AsObservable(this AsyncOperation asyncOperation) => Rx.Create<AsyncOperation>(observer =>
        {
            // No progress is reported here. UniRx's AsObservable also takes an optional
            // IProgress<float> for the operation's progress.
            bool Check()
            {
                if (!asyncOperation.isDone) return true;
                observer.OnNext(asyncOperation);
                observer.OnCompleted();
                return false;
            }
            return Check() ? Scheduler.MainThread.EveryFrame(Check) : System.Reactive.Disposables.Disposable.Empty;
        });
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button) => Listen(button.onClick);

        // Toggle, Slider: the current value first, then each change.
        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle) =>
            Rx.Create<bool>(observer => { observer.OnNext(toggle.isOn); return Listen(toggle.onValueChanged).Subscribe(observer); });

        public static IObservable<float> OnValueChangedAsObservable(this Slider slider) =>
            Rx.Create<float>(observer => { observer.OnNext(slider.value); return Listen(slider.onValueChanged).Subscribe(observer); });

        public static IObservable<string> OnEndEditAsObservable(this InputField inputField) => Listen(inputField.onEndEdit);

        static IObservable<Unit> Listen(UnityEvent unityEvent) => Rx.Create<Unit>(observer =>
        {
            UnityAction call = () => observer.OnNext(Unit.Default);
            unityEvent.AddListener(call);
            return System.Reactive.Disposables.Disposable.Create(() => unityEvent.RemoveListener(call));
        });

        static IObservable<T> Listen<T>(UnityEvent<T> unityEvent) => Rx.Create<T>(observer =>
        {
            UnityAction<T> call = observer.OnNext;
            unityEvent.AddListener(call);
            return System.Reactive.Disposables.Disposable.Create(() => unityEvent.RemoveListener(call));
        });
    }
}
