/*
 * Tracks the current weekday and lists the quest areas for today. A one-second timer compares
 * GetDay with the cached Today and pushes a changed day into OnChangeDayStream. The constructor's
 * own subscription then updates Today, so each change is emitted once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class QuestService
{
    DayOfWeek Today;
    CompositeDisposable Disposer;
    Subject<DayOfWeek> OnChangeDayStream;

    public QuestService()
    {
        OnChangeDayStream = new Subject<DayOfWeek> ();
        Disposer = new CompositeDisposable ();

        Today = (DayOfWeek)GRTimeUtil.GetNowWeek ();
        Disposer.Add (Observable.Interval (TimeSpan.FromSeconds (1))
            .Select (_ => GetDay ())
            .Where (day => Today != day)
            .Subscribe (day => OnChangeDayStream.OnNext (day)));

        OnChangeDay.Subscribe (day => {
            Today = day;
        });
    }

    public IObservable<DayOfWeek> OnChangeDay
    {
        get {
            return OnChangeDayStream.AsObservable ();
        }
    }

    public List<AreaEntity> GetTodayQuestAreas()
    {
        // AreaEntity.Type is compared with the English enum name, such as "Monday".
        string day = GetDay ().ToString ();
        return GD.M.AreaList
            .Where (area => area.Type == day)
            .ToList ();
    }

    DayOfWeek GetDay()
    {
        return (DayOfWeek)GRTimeUtil.GetNowWeek ();
    }
}
