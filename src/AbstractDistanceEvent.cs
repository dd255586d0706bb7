/*
 * Fires DistanceEvent each time the object has travelled more than EventDistance while IsEventMode
 * is true. Init must run first: it creates IsEventMode and subscribes a per-frame check that adds
 * each frame's step to SumDistance. Turning the mode on resets the check point so movement made
 * while it was off is not counted.
 */
using UnityEngine;
using UniRx;
using System;

public abstract class AbstractDistanceEvent : MonoBehaviour
{
    protected Vector3 PrevEventPosition; // 前回のイベント発動地点
    protected Vector3 PrevCheckPosition; // 移動距離に前回の更新地点
    protected float EventDistance; // 発生させたい移動距離
    float SumDistance; // 積算距離

    protected virtual void Init()
    {
        IsEventMode = new ReactiveProperty<bool>(false);
        PrevCheckPosition = transform.position;

        Observable.EveryUpdate()
            .Where(_ => IsEventMode.Value)
            .Where(_ => IsMoveDistance())
            .Subscribe(_ =>
            {
                DistanceEvent();
            }
            ).AddTo(this);

        IsEventMode.Where(IsEventMode => IsEventMode)
            .Subscribe(_ =>
            {
                PrevEventPosition = transform.position;
                PrevCheckPosition = transform.position;
            }
            ).AddTo(this);
    }

    protected virtual void DistanceEvent()
    {
        SumDistance = 0; // 積算距離はイベント発生する度に0に戻す
        PrevEventPosition = transform.position;
    }

    bool IsMoveDistance()
    {
        UpdateSumDistance();
        return SumDistance > EventDistance;
    }

    void UpdateSumDistance()
    {
        var CurPosition = transform.position;
        // This sums per-frame steps, so it measures path length rather than straight-line
        // distance: moving 3 units out and 3 back totals 6.
        var dis = (CurPosition - PrevCheckPosition).magnitude;
        PrevCheckPosition = CurPosition;
        SumDistance += dis;
    }

    public ReactiveProperty<bool> IsEventMode { get; set; }
}
