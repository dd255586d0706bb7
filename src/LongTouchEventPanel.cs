/*
 * Turns press and release on this object into long-press events with UniRx streams. DownEvent
 * fires at once on press. While the press is held, StartEvent fires after 0.5 s and FillEvent
 * after LongTime seconds. On release, the held time is compared with LongTime to choose between
 * UpEvent and CancelEvent.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

public class LongTouchEventPanel: MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public double LongTime;

    private Subject<int> DownSubject;
    private Subject<int> UpSubject;

    public Action DownEvent{
        get;set;
    }

    public Action FillEvent{
        get;set;
    }

    public Action StartEvent{
        get;set;
    }

    public Action UpEvent{
        get;set;
    }

    // 短押しなどでキャンセルした時のイベント
    public Action CancelEvent{
        get;set;
    }

    private readonly float StartThrethold = 0.5f;

    void Start()
    {
        DownSubject = new Subject<int>();
        UpSubject = new Subject<int>();

        // リピートボタン

        DownSubject.SelectMany(_ => Observable.Timer(TimeSpan.FromSeconds(LongTime)))
            .TakeUntil(UpSubject)
            .RepeatUntilDestroy(gameObject)
            .Subscribe(_ =>
            {
                GRUtil.SafeCall(FillEvent);
            })
            .AddTo(this);

        DownSubject.SelectMany(_ => Observable.Timer(TimeSpan.FromSeconds(StartThrethold)))
            .TakeUntil(UpSubject)
            .RepeatUntilDestroy(gameObject)
            .Subscribe(_ =>
            {
                GRUtil.SafeCall(StartEvent);
            })
            .AddTo(this);

        // Zip pairs the nth press with the nth release and turns the gap into seconds. A press at
        // 0 ms and a release at 800 ms give 0.8. With LongTime 1.5 that goes to CancelEvent below,
        // not to UpEvent.
        DownSubject.Timestamp().Zip(UpSubject.Timestamp(), (d, u) => (u.Timestamp -d.Timestamp).TotalMilliseconds / 1000) // 経過時間を求める
            .Where(time => time >= LongTime)
            .Subscribe(_ => { 
                GRUtil.SafeCall(UpEvent);
            })
            .AddTo(this);

        DownSubject.Timestamp().Zip(UpSubject.Timestamp(), (d, u) => (u.Timestamp -d.Timestamp).TotalMilliseconds / 1000) // 経過時間を求める
            .Where(time => time < LongTime)
            .Subscribe(_ => { 
                GRUtil.SafeCall(CancelEvent);
            })
            .AddTo(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        GRUtil.SafeCall(DownEvent);
        DownSubject.OnNext(1);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        UpSubject.OnNext(1);
    }
}
