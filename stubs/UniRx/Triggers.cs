// Stand-in for UniRx.Triggers: the trigger components (OnDestroy, Update, pointer click) and their AsObservable extensions.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using RxSubject = System.Reactive.Subjects;

namespace UniRx.Triggers
{
    internal class ObservableDestroyTrigger : MonoBehaviour
    {
        // Instance state is [NonSerialized], as Unity doesn't copy it: an Instantiate'd copy starts with its own.
        [NonSerialized] RxSubject.Subject<Unit> onDestroy;
        [NonSerialized] System.Reactive.Disposables.CompositeDisposable disposables;
        [field: NonSerialized] internal bool IsCalledOnDestroy { get; private set; }

        void OnDestroy()
        {
            if (IsCalledOnDestroy) return;
            IsCalledOnDestroy = true;
            disposables?.Dispose();
            onDestroy?.OnNext(Unit.Default);
            onDestroy?.OnCompleted();
        }

        internal void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (IsCalledOnDestroy) { disposable.Dispose(); return; }
            (disposables ??= new System.Reactive.Disposables.CompositeDisposable()).Add(disposable);
        }

        internal IObservable<Unit> OnDestroyAsObservable() =>
            IsCalledOnDestroy ? System.Reactive.Linq.Observable.Return(Unit.Default) : (onDestroy ??= new RxSubject.Subject<Unit>());
    }

    internal class ObservableUpdateTrigger : MonoBehaviour
    {
        [NonSerialized] RxSubject.Subject<Unit> update;
        void Update() => update?.OnNext(Unit.Default);
        void OnDestroy() => update?.OnCompleted();
        internal IObservable<Unit> UpdateAsObservable() => update ??= new RxSubject.Subject<Unit>();
    }

    /// <summary>
    /// Only pointer clicks are raised here. UniRx's ObservableEventTrigger also turns every other
    /// EventSystem event into an observable.
    /// </summary>
    public class ObservableEventTrigger : MonoBehaviour, IPointerClickHandler
    {
        [NonSerialized] RxSubject.Subject<PointerEventData> onPointerClick;
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) => onPointerClick?.OnNext(eventData);
        void OnDestroy() => onPointerClick?.OnCompleted();
        public IObservable<PointerEventData> OnPointerClickAsObservable() => onPointerClick ??= new RxSubject.Subject<PointerEventData>();
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component) =>
            component == null ? System.Reactive.Linq.Observable.Empty<Unit>() : GetOrAdd<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();

        internal static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject) =>
            gameObject == null ? System.Reactive.Linq.Observable.Return(Unit.Default) : GetOrAdd<ObservableDestroyTrigger>(gameObject).OnDestroyAsObservable();

        internal static T GetOrAdd<T>(GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (component == null) component = gameObject.AddComponent<T>();
            return component;
        }
    }
}
