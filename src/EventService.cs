/*
 * Answers questions about time-limited events from the event master list and drives the per-event
 * ranking requests. Almost every method starts from GetNowEventInfo, the first listed event whose
 * term includes the current time, and uses its Id twice: as the event id sent to the ranking
 * client, and, minus one, as the index into the player's per-event list that holds state, rank,
 * score and token. Ranking calls check guards first. When a guard fails they return without
 * invoking the callback. A token of "0" marks a player with no ranking registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class EventService : SingletonMonoBehaviour<EventService>
{
    public EventService() { }

    /// <summary>
    /// イベントの状態を返す
    /// </summary>
    public EventState GetEventState()
    {
        // Any event kind counts here, judged only by its start and end strings; the first event
        // inside its term ends the scan with Open.
        foreach (var e in GD.M.EventList)
        {
            if (GRTimeUtil.IsDurgingTerm(e.StartDate, e.EndDate))
            {
                return EventState.Open;
            }
        }
        return EventState.Close;
    }

    /// <summary>
    /// ミニイベントを返す
    /// </summary>
    public EventState GetMiniEventState()
    {
        // Unlike GetEventState, this tests each event with GRUtil.IsUnlock against the current
        // date and also requires the MiniEvent type, so a running event of another type still
        // gives Close.
        var currentDate = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());

        foreach (var e in GD.M.EventList)
        {
            if (GRUtil.IsUnlock(e, currentDate) && e.EventType == EventType.MiniEvent)
            {
                return EventState.Open;
            }
        }
        return EventState.Close;
    }

    public bool IsRankingCollecting(EventEntity Entity)
    {
        // The end string is parsed with the shared date format; a string in any other format makes
        // ParseExact throw.
        DateTime end = DateTime.ParseExact(Entity.EndDate, GRTimeUtil.DateFormat, null);
        DateTime now = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());

        // The span is negative before the end, so the result is true for the whole term and for
        // the interval after it; with a parameter of 30 the limit is 30 * 60 = 1800 seconds, so
        // 1799 seconds after the end gives true and 1801 gives false.
        var span = now - end;
        return span.TotalSeconds <= GM.I.GetParam("ranking_collection_interval") * 60f;
    }

    /// <summary>
    /// 今開催中のイベントを1件だけ返す
    /// </summary>
    public EventEntity GetNowEventInfo()
    {
        // List order decides which event wins when terms overlap; null means no event is running,
        // and every caller below checks for it.
        foreach (var e in GD.M.EventList)
        {
            if (GRTimeUtil.IsDurgingTerm(e.StartDate, e.EndDate))
            {
                return e;
            }
        }
        return null;
    }

    /// <summary>
    /// イベント開催中かどうか
    /// </summary>
    public bool IsInEvent()
    {
        // Only mini events count, so this can be false while GetEventState reports Open.
        return GetMiniEventState() == EventState.Open;
    }

    /// <summary>
    /// ミニイベントを返す
    /// </summary>
    public List<EventEntity> GetMiniEventList()
    {
        var currentDate = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());
        // Same filter as GetMiniEventState, but it collects every match instead of stopping at the
        // first.
        return GD.M.EventList.Where(e => GRUtil.IsUnlock(e, currentDate) && e.EventType == EventType.MiniEvent).ToList();
    }

    /// <summary>
    /// イベント報酬情報リストを返す
    /// </summary>
    /// <param name="Id">イベントID</param>
    public List<EventRewardEntity> GetEventRewardList(int Id)
    {
        // Returns the event's reward rows in master list order, or an empty list when none match.
        return GD.M.EventRewardList.Where(e => e.EventId == Id).ToList();
    }

    /// <summary>
    /// プレゼントボックス画面の報酬情報リストにイベント報酬情報が含まれているかを返す
    /// </summary>
    /// <param name="Id">イベントID</param>
    public bool IsContainPresentFromReward(int Id)
    {
        return false;
    }

    /// <summary>
    /// 開催期間を表すテキストを返す
    /// </summary>
    /// <param name="Entity">イベント情報</param>
    public string GetTermText(EventEntity Entity)
    {
        var startDate = DateTime.ParseExact(Entity.StartDate, GRTimeUtil.DateFormat, null);
        var endDate = DateTime.ParseExact(Entity.EndDate, GRTimeUtil.DateFormat, null);
        // Both dates are printed as zero-padded month and day, joined by "~".
        return string.Format("{0}~{1}", startDate.ToString("MM月dd日"), endDate.ToString("MM月dd日"));
    }

    /// <summary>
    /// Grainer.registerに初期値として渡す名前を返す
    /// </summary>
    public string GetInitEventName()
    {
        string s = GM.I.GetWord("event_name_list");
        var SplitString = s.Split(',');
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Length - 1 and every comma-separated entry can be picked.
        return SplitString[UnityEngine.Random.Range(0, SplitString.Length)];
    }

    /// <summary>
    /// 登録されたあだ名がNGかどうかを返す
    /// </summary>
    /// <param name="Name">あだ名</param>
    public bool IsNgName(string Name)
    {
        // The match is exact and case-sensitive; a name that only contains an NG entry does not
        // count.
        return GD.M.NgNameList.Any(e => e.Name == Name);
    }

    /// <summary>
    /// 報酬を受け取る
    /// </summary>
    public void ReceiptReward()
    {
        EventEntity entity = GetNowEventInfo();

        if (entity == null)
        {
            return;
        }

        // Event Id 1 maps to index 0, so the player list must hold an entry for every event id up
        // to the current one.
        PlayerEventEntity playerEvent = GD.M.PlayerEventList[entity.Id - 1];

        // Only the Entry state can receive a reward, so a second call after Finish, or a player
        // who never entered, gets nothing.
        if (playerEvent.State != PlayerEventState.Entry)
        {
            return;
        }

        // The state is set to Finish before the reward lookup; a rank with no reward row gets none.
        playerEvent.State = PlayerEventState.Finish;

        EventRewardEntity reward = GetEventReward();
        if (reward != null)
        {
            SVC.Reward.Earn(reward, false, PresentOrigin.None);
        }

        // One save after both the state change and the earn stores them together.
        GD.M.SavePlayerData();
    }

    /// <summary>
    /// 現在受け取れる報酬情報を返す
    /// </summary>
    public EventRewardEntity GetEventReward()
    {
        EventEntity entity = GetNowEventInfo();

        if (entity == null)
        {
            return null;
        }

        PlayerEventEntity playerEvent = GD.M.PlayerEventList[entity.Id - 1];
        List<EventRewardEntity> rewards = GetEventRewardList(entity.Id);
        foreach (var i in rewards)
        {
            int start = i.RankStart;
            int end = i.RankEnd;
            int rank = playerEvent.Rank;
            // Both bounds are inclusive: with rows 1–1 and 2–10, ranks 2 and 10 fall in the second
            // row; when ranges overlap, the first row in list order wins.
            if (rank >= start && rank <= end)
            {
                return i;
            }
        }
        return null;
    }

    /// <summary>
    /// プレゼントボックスに受け取れる報酬があるかを返す
    /// </summary>
    public bool HasPresentReward()
    {
        var entity = GetEventReward();
        // フラグが立ってないのでハズレ
        if (entity == null) return false;

        return false;
    }

    /// <summary>
    /// Remaps a zero-based index in place: 0 becomes 1, 1 becomes 2, 2 becomes 4, and any other
    /// value is left as given.
    /// </summary>
    public void ConvertRewerdIndex(ref int Index)
    {
        switch (Index)
        {
            case 0:
                Index = 1;
                break;
            case 1:
                Index = 2;
                break;
            case 2:
                Index = 4;
                break;
        }
    }

    public void RegisterRanking(Action CB = null)
    {
        // Any token other than "0" means registration already happened, so a second registration
        // is skipped.
        if (IsGrainerRegistered() == true)
        {
            return;
        }

        if (IsCanGetRank() == false)
        {
            return;
        }

        EventEntity entity = GetNowEventInfo();

        if (entity == null)
        {
            return;
        }

        // Sends the stored event user id and event name with the current event's id; CB goes to
        // the client call and is never invoked here on an early return.
        CLI.Rank.RegisterRanking(entity.Id, GD.M.PlayerEntity.Value.EventUserId,
            GD.M.PlayerEntity.Value.EventName, CB);
    }

    public void SendRankingScore(int Score, Action CB = null)
    {
        // A zero score is not sent at all.
        if (Score == 0)
        {
            return;
        }

        if (IsCanGetRank() == false)
        {
            return;
        }

        EventEntity entity = GetNowEventInfo();

        if (entity == null)
        {
            return;
        }
        // The token read through GetGrainerToken for the current event goes with the score.
        CLI.Rank.SendScore(entity.Id, GD.M.PlayerEntity.Value.EventUserId, SVC.Event.GetGrainerToken(), Score, CB);
    }

    public void GetRanking(Action<int> CB)
    {
        // A player whose score for the current event is still 0 gets no rank lookup, and CB is not
        // called.
        if (IsOnceClear() == false)
        {
            return;
        }

        if (IsCanGetRank() == false)
        {
            return;
        }

        EventEntity entity = GetNowEventInfo();

        if (entity == null)
        {
            return;
        }
        CLI.Rank.GetRanking(entity.Id, GD.M.PlayerEntity.Value.EventUserId, CB);
    }

    public void GetRankingListTop(Action<List<RankingDTO>> CB)
    {
        if (IsCanGetRank() == false)
        {
            return;
        }

        EventEntity entity = GetNowEventInfo();

        if (entity == null)
        {
            return;
        }

        // Requests ranks 1 through ListMaxCount, with -1 in the slot where the self list passes
        // the player's own rank.
        CLI.Rank.GetRankingList(entity.Id, GD.M.PlayerEntity.Value.EventUserId, 1, GrainerData.ListMaxCount, -1, CB);
    }

    public void GetRankingListSelf(Action<List<RankingDTO>> CB)
    {
        if (IsCanGetRank() == false)
        {
            return;
        }

        if (IsOnceClear() == false)
        {
            return;
        }

        // The list request is chained inside the rank callback because the window is centred on a
        // rank that is only known once GetRanking answers.
        GetRanking((rank) =>
        {
            // The window starts half a page above the player and is clamped at 1; if ListMaxCount
            // were 10, rank 50 gives 45 to 54, and rank 3 gives max(1, -2) = 1, so 1 to 10.
            int startIndex = Math.Max(1, rank - GrainerData.ListMaxCount / 2);
            int endIndex = startIndex + GrainerData.ListMaxCount - 1;
            // The event is looked up again inside the callback, so an event that ended while the
            // rank request was pending ends the chain without a list request.
            EventEntity entity = GetNowEventInfo();

            if (entity == null)
            {
                return;
            }

            CLI.Rank.GetRankingList(entity.Id, GD.M.PlayerEntity.Value.EventUserId, startIndex, endIndex, rank, CB);
        });
    }

    public void UpdateUserName(string Name, Action CB = null)
    {
        if (IsCanGetRank() == false)
        {
            return;
        }

        EventEntity entity = GetNowEventInfo();

        if (entity == null)
        {
            return;
        }

        // Renaming sends the same stored token as score sending.
        CLI.Rank.Rename(entity.Id, GD.M.PlayerEntity.Value.EventUserId, SVC.Event.GetGrainerToken(), Name, CB);
    }

    public string GetGrainerToken()
    {
        EventEntity entity = GetNowEventInfo();
        if (entity == null)
        {
            // "0" is the same value IsGrainerRegistered treats as unregistered, so with no running
            // event the player counts as not registered.
            return "0";
        }

        PlayerEventEntity playerEvent = GD.M.PlayerEventList[entity.Id - 1];
        return playerEvent.GrainerToken;
    }

    public void SetGrainerToken(string Token)
    {
        EventEntity entity = GetNowEventInfo();

        if (entity == null)
        {
            return;
        }

        // Writes only the in-memory player entry; nothing here saves player data.
        GD.M.PlayerEventList[entity.Id - 1].GrainerToken = Token;
    }

    public bool IsOnceClear()
    {
        EventEntity entity = GetNowEventInfo();
        if (entity == null)
        {
            return false;
        }

        PlayerEventEntity playerEvent = GD.M.PlayerEventList[entity.Id - 1];
        // Any nonzero score, negative included, counts as cleared.
        return playerEvent.Score != 0;
    }

    public bool IsCanGetRank()
    {
        // Only Collect and Maintenance block ranking calls; every other state allows them.
        EventState state = SVC.Event.GetEventState();

        if (state == EventState.Collect || state == EventState.Maintenance)
        {
            return false;
        }

        return true;
    }

    private bool IsGrainerRegistered()
    {
        return SVC.Event.GetGrainerToken() != "0";
    }
}
