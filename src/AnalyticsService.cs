/*
 * Sends gameplay and purchase events to the Adbrix retention API and keeps the local counters that
 * some events report. Simple events send a fixed name with the default value "1" or an id.
 * Counting events first raise a persisted counter in GD.M and then send the new total. That
 * counter is either a per-ball or per-gacha entry found or created in a list, or a field of
 * PlayerAnalyticsEntity. Names ending in a colon are prefixes that get ids appended, so each ball
 * or gacha gets its own event name.
 */
using System.Linq;

public class AnalyticsService
{
    // 状態判定用ラベル
    public static readonly string EventTutorialFinished = "TutorialFinished";
    public static readonly string EventStageClear = "StageClear";
    public static readonly string EventStageGameOver = "StageGameOver";
    public static readonly string EventSelectParty = "SelectParty";

    // 定性的で変動するラベル
    public static readonly string EventGacha = "Gacha:";
    // 定性的でひとつづつ加算して送信するラベル
    public static readonly string EventGachaTotalPurchaseLeft = "GachaTotalPurchaseLeft";
    /// <summary>
    /// These totals are sent after each left or right purchase, gold or silver gacha pull, summed
    /// over every gacha entry. Ticket pulls have no total.
    /// </summary>
    public static readonly string EventGachaTotalPurchaseRight = "GachaTotalPurchaseRight";
    public static readonly string EventGachaTotalGoldLeft = "GachaPurchaseTotalGoldLeft";
    public static readonly string EventGachaTotalGoldRight = "GachaPurchaseTotalGoldRight";
    public static readonly string EventGachaTotalSilverLeft = "GachaPurchaseTotalSilverLeft";
    public static readonly string EventGachaTotalSilverRight = "GachaPurchaseTotalSilverRight";

    public static readonly string EventPurchaseStaminaCount = "PurchaseStaminaCount";
    public static readonly string EventPurchaseKemoPResetCount = "PurchaseKemoPResetCount";

    public static readonly string EventGachaEarndBallId = "GachaEarndBallId";
    /// <summary>
    /// Prefix: SendToppaCountLogEvent appends the ball id and toppa, for example
    /// BallToppaCount:12_3.
    /// </summary>
    public static readonly string EventBallToppaCount = "BallToppaCount:";
    /// <summary>
    /// Prefix completed with the ball count, for example BallCount:30.
    /// </summary>
    public static readonly string EventBallCount = "BallCount:";
    public static readonly string EventUserRankUpCount = "UserRankUpCount";
    public static readonly string EventLoginBonusDays = "LoginBonusDays";
    public static readonly string EventHomeVideoAdCount = "HomeVideoAdCount";
    /// <summary>
    /// Twitter and LINE shares get their own names. Every other activity type falls into
    /// EventShareOther.
    /// </summary>
    public static readonly string EventShareLINE = "ShareiOSLINE";
    public static readonly string EventShareTwitter = "ShareiOSTwitter";
    public static readonly string EventShareOther = "ShareiOSOther";

    /// <summary>
    /// Every event goes through this one Adbrix retention call. Param defaults to "1" for events
    /// that only mark that something happened.
    /// </summary>
    private void LogEvent(string Name, string Param = "1")
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(Name, Param);
    }

    // チュートリアル見たよ
    public void SendTutorialFinishedLogEvent()
    {
        LogEvent(EventTutorialFinished);
    }

    // どのキャラ使ったの？
    public void SendSelectPartyLogEvent(int[] BallIds)
    {
        // Sends one event per id in BallIds, with the id read back from the player's ball entity.
        // An empty array sends nothing.
        foreach (var BallId in BallIds)
        {
            LogEvent(EventSelectParty, SVC.Entity.GetPlayerBallEntity(BallId).BallId.ToString());
        }
    }

    // どの面を何面をクリアしたか
    public void SendStageClearLogEvent(int StageId)
    {
        // The stage id is the value, so all stage clears share one event name.
        LogEvent(EventStageClear, StageId.ToString());
    }

    // 何面でゲームオーバーしたか
    public void SendGameOverLogEvent(string stageId)
    {
        LogEvent(EventStageGameOver, stageId);
    }

    // どのガチャでどのキャラ引いたかは保証しない
    public void SendGachaEarnedBallIdLogEvent(int BallId)
    {
        LogEvent(EventGachaEarndBallId, BallId.ToString());
    }

    // どのキャラを何段まで、強化したか
    public void SendToppaCountLogEvent(int BallId, int Toppa)
    {
        var index = 0;
        // Entries are keyed by the pair (BallId, Toppa), so each enhancement level of a ball has
        // its own counter.
        var itemEntity = GD.M.PlayerAnlyticsBallList.Where(e => e.BallId == BallId).
        Where(e => e.Toppa == Toppa).
        FirstOrDefault();
        if (itemEntity == null)
        {
            // A new entry is appended at the end, so its index is the old Count and its Id is one
            // more. For example, a list of 4 gives index 4 and Id 5.
            index = GD.M.PlayerAnlyticsBallList.Count;
            itemEntity = new PlayerAnalyticsBallEntity();
            itemEntity.Id = index + 1; // ローカルデータリストの主キー
            itemEntity.BallId = BallId;
            itemEntity.Toppa = Toppa;
            itemEntity.Count = 0;
            GD.M.PlayerAnlyticsBallList.Add(itemEntity);
        }
        else
        {
            // For an existing entry, its position is looked up so the write-back below goes to the
            // same slot.
            index = GD.M.PlayerAnlyticsBallList.IndexOf(itemEntity);
        }

        // A new entry starts at 0, so its first send reports 1.
        itemEntity.Count++;
        GD.M.PlayerAnlyticsBallList[index] = itemEntity;

        // Example: reaching toppa 3 on ball 12 for the second time sends BallToppaCount:12_3 with
        // value 2.
        LogEvent(EventBallToppaCount + BallId.ToString() + "_" + Toppa.ToString(), itemEntity.Count.ToString());
    }

    // キャラ数が10の倍数の時
    public void SendBallCountLogEvent(int BallCount)
    {
        // Only multiples of 10 are sent. 30 sends BallCount:30 with value "1", 25 returns, and 0
        // also passes because 0 % 10 is 0.
        if (0 < BallCount % 10)
        {
            return;
        }
        LogEvent(EventBallCount + BallCount.ToString());
    }

    // ランクアップ
    public void SendUserRankUpLogEvent()
    {
        // Sends the rank stored at the moment of the call.
        LogEvent(EventUserRankUpCount, GD.M.PlayerEntity.Value.Rank.ToString().ToString());
    }

    // ログインボーナス継続日数
    public void SendLoginDaysLogEvent(int days)
    {
        LogEvent(EventLoginBonusDays, days.ToString());
    }

    // ホーム動画広告回数
    public void SendHomeVideoAdLogEvent()
    {
        // The counter is raised before it is read, so the sent value includes this view and the
        // first one sends 1.
        IncreaseAnalyticsCount(CountType.HomeVideoAd);
        LogEvent(EventHomeVideoAdCount, GetAnalyticsCount(CountType.HomeVideoAd).ToString());
    }

    public void SendShareLogEvent(SocialConnector.ActivityType ActivityType)
    {
        if (ActivityType == SocialConnector.ActivityType.Twitter)
        {
            LogEvent(EventShareTwitter);
        }
        else if (ActivityType == SocialConnector.ActivityType.Line)
        {
            LogEvent(EventShareLINE);
        }
        else
        {
            LogEvent(EventShareOther);
        }
    }

    public void SendPurchaseStaminaLogEvent()
    {
        // Same increment-then-read order, so the nth stamina purchase sends n.
        IncreaseAnalyticsCount(CountType.PurchaseStamina);
        LogEvent(EventPurchaseStaminaCount, GetAnalyticsCount(CountType.PurchaseStamina).ToString());
    }

    public void SendPurchaseKemoPResetLogEvent()
    {
        // Same increment-then-read order as the other counting events.
        IncreaseAnalyticsCount(CountType.PurchaseKemoPReset);
        LogEvent(EventPurchaseKemoPResetCount, GetAnalyticsCount(CountType.PurchaseKemoPReset).ToString());
    }

    public void SendGachaLogEvent(GachaEntity GachaInfo, GachaService.GachaButtonType GachaButtonType, GachaService.ConsumeType ConsumeType)
    {
        var index = 0;
        // One entry per GachaId. It is created with every counter at zero on first use, and its Id
        // follows the same count-plus-one rule as the ball list.
        var itemEntity = GD.M.PlayerAnlyticsGachaList.Where(e => e.GachaId == GachaInfo.GachaId).
        FirstOrDefault();
        if (itemEntity == null)
        {
            index = GD.M.PlayerAnlyticsGachaList.Count;
            itemEntity = new PlayerAnalyticsGachaEntity();
            itemEntity.Id = index + 1; // ローカルデータリストの主キー
            itemEntity.GachaId = GachaInfo.GachaId;
            itemEntity.Type = GachaInfo.Type;
            itemEntity.CountPurchaseL = 0;
            itemEntity.CountPurchaseR = 0;
            itemEntity.CountGoldL = 0;
            itemEntity.CountGoldR = 0;
            itemEntity.CountSilverL = 0;
            itemEntity.CountSilverR = 0;
            itemEntity.CountTicketL = 0;
            itemEntity.CountTicketR = 0;
            GD.M.PlayerAnlyticsGachaList.Add(itemEntity);
        }
        else
        {
            index = GD.M.PlayerAnlyticsGachaList.IndexOf(itemEntity);
        }

        // The consume type picks the counter family and the button side picks left or right. Each
        // branch raises one counter and sends that gacha's value. Purchase, gold and silver
        // branches then also send a total across all gacha entries.
        switch (ConsumeType)
        {
            case GachaService.ConsumeType.Purchase:
                if (GachaButtonType == GachaService.GachaButtonType.Left)
                {
                    itemEntity.CountPurchaseL++;
                    // Example: gacha 5 with CountPurchaseL going from 2 to 3 sends Gacha:5_P_L
                    // with value 3.
                    LogEvent(EventGacha + GachaInfo.GachaId + "_P_L", itemEntity.CountPurchaseL.ToString());
                    // 累計
                    int count = GD.M.PlayerAnlyticsGachaList.Sum(e => e.CountPurchaseL);
                    // The total sums CountPurchaseL over every gacha entry after this increment.
                    // For example, entries holding 3 and 4 send 7.
                    LogEvent(EventGachaTotalPurchaseLeft, count.ToString());
                }
                else
                {
                    itemEntity.CountPurchaseR++;
                    LogEvent(EventGacha + GachaInfo.GachaId + "_P_R", itemEntity.CountPurchaseR.ToString());
                    // 累計
                    int count = GD.M.PlayerAnlyticsGachaList.Sum(e => e.CountPurchaseR);
                    LogEvent(EventGachaTotalPurchaseRight, count.ToString());
                }
                break;
            case GachaService.ConsumeType.Gold:
                if (GachaButtonType == GachaService.GachaButtonType.Left)
                {
                    itemEntity.CountGoldL++;
                    LogEvent(EventGacha + GachaInfo.GachaId + "_G_L", itemEntity.CountGoldL.ToString());
                    // 累計
                    int count = GD.M.PlayerAnlyticsGachaList.Sum(e => e.CountGoldL);
                    LogEvent(EventGachaTotalGoldLeft, count.ToString());
                }
                else
                {
                    itemEntity.CountGoldR++;
                    LogEvent(EventGacha + GachaInfo.GachaId + "_G_R", itemEntity.CountGoldR.ToString());
                    // 累計
                    int count = GD.M.PlayerAnlyticsGachaList.Sum(e => e.CountGoldR);
                    LogEvent(EventGachaTotalGoldRight, count.ToString());
                }
                break;
            case GachaService.ConsumeType.Silver:
                if (GachaButtonType == GachaService.GachaButtonType.Left)
                {
                    itemEntity.CountSilverL++;
                    LogEvent(EventGacha + GachaInfo.GachaId + "_S_L", itemEntity.CountSilverL.ToString());
                    // 累計
                    int count = GD.M.PlayerAnlyticsGachaList.Sum(e => e.CountSilverL);
                    LogEvent(EventGachaTotalSilverLeft, count.ToString());
                }
                else
                {
                    itemEntity.CountSilverR++;
                    LogEvent(EventGacha + GachaInfo.GachaId + "_S_R", itemEntity.CountSilverR.ToString());
                    // 累計
                    int count = GD.M.PlayerAnlyticsGachaList.Sum(e => e.CountSilverR);
                    LogEvent(EventGachaTotalSilverRight, count.ToString());
                }
                break;
            case GachaService.ConsumeType.Ticket:
                // Ticket pulls update only the per-gacha counter, and no total event exists for
                // them.
                if (GachaButtonType == GachaService.GachaButtonType.Left)
                {
                    itemEntity.CountTicketL++;
                    LogEvent(EventGacha + GachaInfo.GachaId + "_T_L", itemEntity.CountTicketL.ToString());
                }
                else
                {
                    itemEntity.CountTicketR++;
                    LogEvent(EventGacha + GachaInfo.GachaId + "_T_R", itemEntity.CountTicketR.ToString());
                }
                break;
            default:
                // An unknown consume type sends nothing and skips the write-back. An entry created
                // above for a new GachaId stays in the list with all counters at zero.
                return;
        }

        // Stores the entry back at the slot found or created above.
        GD.M.PlayerAnlyticsGachaList[index] = itemEntity;
    }

    /// <summary>
    /// Adds IncreaseCount (default 1) to the matching field of PlayerAnalyticsEntity. A type
    /// without a case is ignored.
    /// </summary>
    public void IncreaseAnalyticsCount(CountType Type, int IncreaseCount = 1)
    {
        switch (Type)
        {
            case CountType.PurchaseStamina:
                GD.M.PlayerAnalyticsEntity.Value.CountPurchaseStamina += IncreaseCount;
                break;
            case CountType.PurchaseKemoPReset:
                GD.M.PlayerAnalyticsEntity.Value.CountPurchaseKemoPReset += IncreaseCount;
                break;
            case CountType.HomeVideoAd:
                GD.M.PlayerAnalyticsEntity.Value.CountHomeVideoAd += IncreaseCount;
                break;
            case CountType.TappedHomeFriends:
                GD.M.PlayerAnalyticsEntity.Value.CountTappedHomeFriends += IncreaseCount;
                break;
            case CountType.Fever:
                GD.M.PlayerAnalyticsEntity.Value.CountFever += IncreaseCount;
                break;
            case CountType.QuestDeparture:
                GD.M.PlayerAnalyticsEntity.Value.CountQuestDeparture += IncreaseCount;
                break;
            case CountType.StageClear:
                GD.M.PlayerAnalyticsEntity.Value.CountStageClear += IncreaseCount;
                break;
            case CountType.Enhance:
                GD.M.PlayerAnalyticsEntity.Value.CountEnhance += IncreaseCount;
                break;
            case CountType.UsedKemoPoint:
                GD.M.PlayerAnalyticsEntity.Value.CountUsedKemoPoint += IncreaseCount;
                break;
            case CountType.ChangeParty:
                GD.M.PlayerAnalyticsEntity.Value.CountChangeParty += IncreaseCount;
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Reads the counter that matches Type. A type without a case returns 0.
    /// </summary>
    public int GetAnalyticsCount(CountType Type, int IncreaseCount = 1)
    {
        switch (Type)
        {
            case CountType.PurchaseStamina:
                return GD.M.PlayerAnalyticsEntity.Value.CountPurchaseStamina;
            case CountType.PurchaseKemoPReset:
                return GD.M.PlayerAnalyticsEntity.Value.CountPurchaseKemoPReset;
            case CountType.HomeVideoAd:
                return GD.M.PlayerAnalyticsEntity.Value.CountHomeVideoAd;
            case CountType.TappedHomeFriends:
                return GD.M.PlayerAnalyticsEntity.Value.CountTappedHomeFriends;
            case CountType.Fever:
                return GD.M.PlayerAnalyticsEntity.Value.CountFever;
            case CountType.QuestDeparture:
                return GD.M.PlayerAnalyticsEntity.Value.CountQuestDeparture;
            case CountType.StageClear:
                return GD.M.PlayerAnalyticsEntity.Value.CountStageClear;
            case CountType.Enhance:
                return GD.M.PlayerAnalyticsEntity.Value.CountEnhance;
            case CountType.UsedKemoPoint:
                return GD.M.PlayerAnalyticsEntity.Value.CountUsedKemoPoint;
            case CountType.ChangeParty:
                return GD.M.PlayerAnalyticsEntity.Value.CountChangeParty;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Selects one persisted counter field in both IncreaseAnalyticsCount and GetAnalyticsCount. A
    /// new member needs a case in each, or increments are ignored and reads return 0.
    /// </summary>
    public enum CountType
    {
        PurchaseStamina,
        PurchaseKemoPReset,

        HomeVideoAd,
        TappedHomeFriends,
        Fever,

        QuestDeparture,
        StageClear,

        Enhance,
        UsedKemoPoint,
        ChangeParty,
    }
}
