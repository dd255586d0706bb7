/*
 * Tracks notification states by polling a boolean source for each NotiType every 0.1 seconds and
 * calling a callback when the polled value changes. Present, Home and Announce read flags from the
 * player notification entity, while Gacha asks the gacha service. The first watch of a type seeds
 * AnyNotiDict with its current state, and later change callbacks update that state. From it,
 * WatchAnyNoti reports whether any watched type is set. Subscriptions end when their parent
 * GameObject is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class NotiService
{
    public enum NotiType
    {
        Present = 0,
        Home = 1,
        Announce = 2,
        Gacha = 3,
    }

    /// <summary>
    /// Maps each type to the function polled for its current state.
    /// </summary>
    private Dictionary<NotiType, Func<bool>> NotiFuncDict;
    /// <summary>
    /// Holds only types that have been watched, so AnyNoti returns false while it is empty.
    /// </summary>
    private Dictionary<NotiType, bool> AnyNotiDict;
    private GameObject WatchObjcect;

    public NotiService()
    {
        NotiFuncDict = new Dictionary<NotiType, Func<bool>>
        {
            {NotiType.Present , () => GD.M.PlayerNotiEntity.Value.HasPresentNoti},
            {NotiType.Home , () => GD.M.PlayerNotiEntity.Value.HasHomeNoti},
            {NotiType.Announce , () => GD.M.PlayerNotiEntity.Value.HasAnnounceNoti},
            {NotiType.Gacha , () => SVC.Gacha.CanPlayNormalAndTicketGacha()},
        };
        
        AnyNotiDict = new Dictionary<NotiType, bool>();
    }

    public bool AnyNoti()
    {
        return AnyNotiDict.Any(x => x.Value);
    }

    public void WatchAnyNoti(Action<bool> Func, GameObject Parent)
    {
        foreach (NotiType type in Enum.GetValues(typeof(NotiType)))
        {
            WatchNoti(type, (bool isNew)=>
            {
                DispatchAnyNoti(type,isNew, Func);
            }, Parent);
        }
    }
    private void DispatchAnyNoti(NotiType type, bool isNew, Action<bool> Func)
    {
        // Only types already seeded by WatchNoti are updated. The callback receives the combined
        // state, not this type's value.
        if (AnyNotiDict.ContainsKey(type))
        {
            AnyNotiDict[type] = isNew;
        }
        GRUtil.SafeCall(Func,AnyNoti());
    }

    public void WatchPresentNoti(Action<bool> CB, GameObject Parent)
    {
        WatchNoti(NotiType.Present,CB,Parent);
    }

    public void WatchHomeNoti(Action<bool> CB, GameObject Parent)
    {
        WatchNoti(NotiType.Home,CB,Parent);
    }

    public void WatchAnnounceNoti(Action<bool> CB, GameObject Parent)
    {
        WatchNoti(NotiType.Announce,CB,Parent);
    }

    public void WatchGachaNoti(Action<bool> CB, GameObject Parent)
    {
        WatchNoti(NotiType.Gacha,CB,Parent);
    }

    private void WatchNoti(NotiType type, Action<bool> CB, GameObject Parent)
    {
        if (NotiFuncDict.ContainsKey(type) == false)
        {
            return;
        }
        Func<bool> func = NotiFuncDict[type];
        
        if (AnyNotiDict.ContainsKey(type) == false)
        {
            // Later watches of the same type do not overwrite the seeded value.
            AnyNotiDict.Add(type, func());
        }

        // Each call adds another polling subscription. Skip(1) drops the first polled value, so CB
        // fires only when a later poll differs from the previous one, and AddTo disposes the
        // subscription with Parent.
        Observable.Interval(TimeSpan.FromSeconds(0.1f))
                  .Select(_ => func()).DistinctUntilChanged()
                  .Skip(1).Subscribe(CB).AddTo(Parent);
    }
}
