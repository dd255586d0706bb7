/*
 * Draws gacha balls and keeps the results for later screens. PlayGacha is the main path: it clears
 * the last results and gets count, guaranteed draws and price for the button through the
 * GachaButtonTypeExt extensions. It then takes payment and, for each draw, picks a weighted ball,
 * grants it, adds a new player ball to ChosenBallList, raises CurrentMaxStar and logs Premiere
 * draws in a capped history, before sending one spend log and saving. CanPlayGacha runs the same
 * price checks without consuming, and RestorePlayGacha replays a purchase draw from a product id.
 * The rest counts how many Normal or Ticket draws the player can afford.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GachaService
{
    /// <summary>
    /// Caches the history cap once read; 0 means it has not been read yet.
    /// </summary>
    private int _HistoryMaxCount;
    /// <summary>
    /// Set by each PlayGacha call that finds its gacha; a NotFound return leaves it unchanged.
    /// </summary>
    public int ReturnGachaId;

    /// <summary>
    /// The GachaButtonTypeExt methods use these values as array indexes, Left 0 and Right 1, so the
    /// values must stay as they are.
    /// </summary>
    public enum GachaButtonType
    {
        Left = 0,
        Right = 1,
    }

    public enum GachaType
    {
        None = 0,
        Normal = 1,
        Premiere = 2,
        Ticket = 3,
        Tutorial = 4,
    }

    /// <summary>
    /// Picks the payment path in CanPlayGacha and PlayGacha; Purchase takes no in-game item.
    /// </summary>
    public enum ConsumeType
    {
        Purchase = 0,
        Gold = 1,
        Silver = 2,
        Ticket = 3,
    }

    /// <summary>
    /// Names the check that failed; Ok means the check or the draw went through.
    /// </summary>
    public enum ErrorType
    {
        NotFound = 0,
        Gold = 1,
        Silver = 2,
        Ticket = 3,
        Purchase = 4,
        Full = 5,
        Ok = 6,
    }

    public int HistoryMaxCount
    {
        get
        {
            // Because 0 marks an unread value, a parameter of 0 is read again on every access.
            if (_HistoryMaxCount == 0)
            {
                _HistoryMaxCount = (int)GM.I.GetParam("gacha_history_max_count");
            }

            return _HistoryMaxCount;
        }
    }
    
    public int GetLotBallFromAll()
    {
        // With int arguments Random.Range excludes the maximum, so the result runs from 1 to
        // BallList.Count inclusive.
        return UnityEngine.Random.Range(1, GD.M.BallList.Count + 1);
    }

    public int GetLotBall(int GachaId)
    {
        // Each detail row is repeated Percent times and RandomAt picks from the combined sequence;
        // rows A with Percent 3 and B with Percent 1 give A, A, A, B. A row with Percent 0 adds
        // nothing, and a negative Percent makes Enumerable.Range throw.
        return GD.M.GachaDetailList
           .FindAll(e => e.GachaId == GachaId)
           .SelectMany(e => Enumerable.Range(0, e.Percent).Select(r => e.ItemId))
           .RandomAt();
    }

    public int GetGuaranteeLotBall(int GachaId)
    {
        // Same weighting as GetLotBall, limited to rows marked GuaranteeTarget and weighted by
        // GuaranteePercent instead of Percent.
        return GD.M.GachaDetailList
           .FindAll(e => e.GachaId == GachaId && e.GuaranteeTarget == true)
           .SelectMany(e => Enumerable.Range(0, e.GuaranteePercent).Select(r => e.ItemId))
           .RandomAt();
    }

    /// <summary>
    /// 各ガチャの中の確率の総和を求める
    /// </summary>
    public int GetGachaAllPercent(int GachaId)
    {
        return
            SVC.Entity.GetGachaDetailList(GachaId)
            .Sum(e => e.Percent);
    }

    /// <summary>
    /// ピックアップキャラ(ボール)情報を取得
    /// </summary>
    public List<int> GetGachaTargetCharaIdList(int GachaId)
    {
        var entity = SVC.Entity.GetGachaInfo(GachaId);
        var BannerCharaIdsString = entity.BannerCharaIds;
        List<int> BannerCharaIds = new List<int>();

        // The literal text "null" marks a gacha with no banner characters and yields an empty
        // list.
        if (BannerCharaIdsString == "null") return BannerCharaIds;

        string[] BannerCharaIdsStringSplit = entity.BannerCharaIds.Split(',');
        foreach (string id in BannerCharaIdsStringSplit)
        {
            // Each comma-separated part must be an integer: "3,7" gives 3 and 7, while an empty
            // part makes Int32.Parse throw.
            BannerCharaIds.Add(Int32.Parse(id));
        }

        return BannerCharaIds;
    }

    /// <summary>
    /// ガチャを引けるかどうか
    /// </summary>
    public ErrorType CanPlayGacha(GachaEntity GachaEntity, GachaButtonType BtnType, ConsumeType
        Consume, int LimitedCount = 0)
    {
        // Nothing is consumed here; PlayGacha repeats these checks and consumes at the same time.
        if (GachaEntity == null)
        {
            return ErrorType.NotFound;
        }

        switch (Consume)
        {
            // Purchase is paid outside the game's items, so it always passes.
            case ConsumeType.Purchase:
                break;
            case ConsumeType.Gold:
                // The price comes from ObtainPriceItem, so a Right button with a LimitedCount is
                // checked against LimitedCount times the Left price.
                if (IsEnoughGold(BtnType.ObtainPriceItem(GachaEntity, LimitedCount)) == false)
                {
                    return ErrorType.Gold;
                }
                break;
            case ConsumeType.Silver:
                if (IsEnoughSilver(BtnType.ObtainPriceItem(GachaEntity, LimitedCount)) == false)
                {
                    return ErrorType.Silver;
                }
                break;
            case ConsumeType.Ticket:
                if (IsEnoughTicket(GachaEntity.TicketType, BtnType.ObtainPriceItem(GachaEntity, LimitedCount)) == false)
                {
                    return ErrorType.Ticket;
                }
                break;
        }

        return ErrorType.Ok;
    }

    /// <summary>
    /// ガチャを引く
    /// </summary>
    public ErrorType PlayGacha(GachaEntity GachaEntity, GachaButtonType BtnType, ConsumeType
        Consume, int LimitedCount = 0)
    {
        // Results of the previous call are dropped before any check, so after a NotFound return
        // ChosenBallList is empty.
        if (ChosenBallList != null)
        {
            ChosenBallList.Clear();
        }

        if (GachaEntity == null)
        {
            return ErrorType.NotFound;
        }

        ReturnGachaId = GachaEntity.GachaId;

        // All three values come from the same button; guaranteed draws are taken from the front of
        // the count.
        int count = BtnType.ObtainCount(GachaEntity, LimitedCount);
        int guaranteeCancount = BtnType.ObtainGuaranteeCount(GachaEntity);
        int price = BtnType.ObtainPriceItem(GachaEntity, LimitedCount);

        switch (Consume)
        {
            // For Purchase the item price is replaced by the store price of the button's product
            // type and nothing is consumed; that price is used only in the spend log.
            case ConsumeType.Purchase:
                //Hard Coded
                if (BtnType == GachaButtonType.Left)
                {
                    price = SVC.Purchase.GetPrice(GachaEntity.GachaProductTypeLeft);
                }
                else
                {
                    price = SVC.Purchase.GetPrice(GachaEntity.GachaProductTypeRight);
                }
                break;
            case ConsumeType.Gold:
                // A failed consume returns before any draw, so no balls are granted for an unpaid
                // call.
                if (ConsumeGold(price, ConsumeOrigin.Gacha) == false)
                {
                    return ErrorType.Gold;
                }
                break;
            case ConsumeType.Silver:
                if (ConsumeSilver(price, ConsumeOrigin.Gacha) == false)
                {
                    return ErrorType.Silver;
                }
                break;
            case ConsumeType.Ticket:
                if (ConsumeTicket(GachaEntity.TicketType, price, ConsumeOrigin.Gacha) == false)
                {
                    return ErrorType.Ticket;
                }
                break;
        }

        var dropLotBallList = new List<int>();
        for (int i = 0; i < count; ++i)
        {
            int ballId = 0;
            // The post-decrement spends one guaranteed slot per draw: with a guarantee count of 1
            // and 10 draws, the first uses the guarantee table and the other nine use the normal
            // table.
            if (0 < guaranteeCancount--)
            {
                ballId = GetGuaranteeLotBall(GachaEntity.GachaId);
            }
            else
            {
                ballId = GetLotBall(GachaEntity.GachaId);
            }

            dropLotBallList.Add(ballId);

            // This lookup runs before Earn grants the ball, so isNo1 is true when the ball id had
            // no collection entry at that point.
            var ballgetEventMark = GD.M.PlayerCollectBallList
                .Where(e => e.BallId == ballId)
                .FirstOrDefault();

            bool isNo1 = ballgetEventMark == null;

            var reward = new CommonRewardEntity();
            reward.Type = ItemKey.Ball;
            reward.Param = ballId;
            reward.Count = 1;
            SVC.Reward.Earn(reward, true, PresentOrigin.Gacha, string.Empty);

            var ball = SVC.Ball.CreateNewBall(ballId, false);
            // IsNew stores the flag as 1 or 0.
            ball.IsNew = Convert.ToInt32(isNo1);
            ChosenBallList.Add(ball);

            var ballEntity = SVC.Entity.GetBallEntity(ball.BallId);
            // Keeps the highest Rare seen; PlayGacha never resets it, so it starts at 1 and
            // carries values from earlier calls.
            CurrentMaxStar = CurrentMaxStar >= ballEntity.Rare ? CurrentMaxStar : ballEntity.Rare;

            if (GachaEntity.Type == GachaKey.Premiere)
            {
                var log = new PlayerGachaHistoryEntity();
                // The history id is one past the list's max index (deleted rows included). Only
                // Premiere draws are logged.
                log.Id = GD.M.PlayerGachaHistoryList.CurrentMaxIndex + 1;
                log.BallId = ballId;
                log.GachaId = GachaEntity.GachaId;
                log.Time = GRTimeUtil.GetNow();
                log.Type = GetLogType(Consume);
                GD.M.PlayerGachaHistoryList.Add(log);

                // Once the list is over the cap, one old row is removed per row added.
                if (GD.M.PlayerGachaHistoryList.Count > HistoryMaxCount) {
                    GD.M.PlayerGachaHistoryList.DeleteFirstElement();
                }
            }

            // One analytics event is sent per drawn ball, for every gacha type.
            SVC.Ana.SendGachaEarnedBallIdLogEvent(ballId);
        }

        // The spend log is sent once per call, after all draws, with the full drop list.
        var stpId = GetStpFromConsumeType(GachaEntity, BtnType, Consume);
        int returnGachaId = GachaEntity.GachaId;
        SVC.Server.RequestGachaSpendLog(stpId, price, returnGachaId, count, dropLotBallList);

        // A backup is reserved after every call that reaches this point.
        SingletonMonoBehaviour<DataMigrationManager>.Instance.ReserveShoudlBackupAfterGacha();

        // One save runs after all draws and history rows are done.
        GD.M.SavePlayerData();

        return ErrorType.Ok;
    }

    /// <summary>
    /// ガチャを引く(課金復旧)
    /// </summary>
    /// <param name="GachaId">ガチャID</param>
    public ErrorType RestorePlayGacha(int GachaId, string ProductId)
    {
        // The first gacha with a matching id is used.
        var gachaEntity = GD.M.GachaList.Where(e => e.GachaId == GachaId).FirstOrDefault();
        if (gachaEntity == null)
        {
            return ErrorType.NotFound;
        }

        var virtualcoinEntity = GD.M.VirtualCoinList.Where(e => e.ProductID == ProductId).FirstOrDefault();
        if (virtualcoinEntity == null)
        {
            return ErrorType.NotFound;
        }
        // The product type decides the button; a product matching neither side returns NotFound
        // and no draw runs.
        if (virtualcoinEntity.ProductType == gachaEntity.GachaProductTypeLeft)
        {
            // LimitedCount 0 uses the button's configured count, and Purchase consumes no items.
            return PlayGacha(gachaEntity, GachaButtonType.Left, ConsumeType.Purchase, 0);
        }
        else if (virtualcoinEntity.ProductType == gachaEntity.GachaProductTypeRight)
        {
            return PlayGacha(gachaEntity, GachaButtonType.Right, ConsumeType.Purchase, 0);
        }
        else
        {
            return ErrorType.NotFound;
        }
    }

    /// <summary>
    /// Maps the payment type to the history log type; any other value gives None.
    /// </summary>
    private GachaLogType GetLogType(ConsumeType Consume)
    {
        switch (Consume) {
            case ConsumeType.Gold:
                return GachaLogType.Gold;
            case ConsumeType.Silver:
                return GachaLogType.Silver;
            case ConsumeType.Ticket:
                return GachaLogType.Ticket;
            case ConsumeType.Purchase:
                return GachaLogType.Purchase;
            default:
                return GachaLogType.None;
        }
    }

    private bool ConsumeGold(int GoldCount, ConsumeOrigin Origin)
    {
        if (IsEnoughGold(GoldCount) == false)
        {
            return false;
        }

        SVC.Item.Consume(ItemKey.Gold, GoldCount, Origin);
        return true;
    }

    private bool ConsumeSilver(int SilverCount, ConsumeOrigin Origin)
    {
        if (IsEnoughSilver(SilverCount) == false)
        {
            return false;
        }

        SVC.Item.Consume(ItemKey.Silver, SilverCount, Origin);
        return true;
    }

    private bool ConsumeTicket(string TicketItemKey, int Ticket, ConsumeOrigin Origin)
    {
        if (IsEnoughTicket(TicketItemKey, Ticket) == false)
        {
            return false;
        }

        SVC.Item.Consume(TicketItemKey, Ticket, Origin);
        return true;
    }

    public bool IsEnoughGold(int Gold)
    {
        // Written as a difference: 100 owned against a price of 100 gives 0, which is enough.
        return SVC.Item.GetItemCount(ItemKey.Gold) - Gold >= 0;
    }

    public bool IsEnoughSilver(int Silver)
    {
        return SVC.Item.GetItemCount(ItemKey.Silver) - Silver >= 0;
    }

    public bool IsEnoughTicket(string TicketItemKey, int Ticket)
    {
        return SVC.Item.GetItemCount(TicketItemKey) - Ticket >= 0;
    }

    /// <summary>
    /// ボールの所持数が既定数を超えるかどうか
    /// </summary>
    public bool IsFullBall()
    {
        return IsFullBall(0);
    }

    /// <summary>
    /// ボールの所持数が既定数を超えるかどうか
    /// </summary>
    /// <param name="BallCount">ガチャで排出されるボールの数</param>
    public bool IsFullBall(int BallCount)
    {
        // The comparison is strict: with a maximum of 100, 90 owned plus 10 drawn is 100 and not
        // full, while 11 drawn is full.
        return GD.M.PlayerBallList.Count + BallCount > SVC.Party.GetMaxBallCount();
    }

    /// <summary>
    /// ガチャ抽選IDからレア度の降順で並んだガチャ詳細IDのリストを返す
    /// </summary>
    public IEnumerable<int> GetRateOrderList(int GachaId)
    {
        var list = SVC.Entity.GetGachaDetailList(GachaId);
        // OrderByDescending is stable, so rows of equal rarity keep their detail-list order; the
        // query is deferred, and each ball is looked up only when the result is enumerated.
        return
            list.OrderByDescending(e => SVC.Entity.GetBallEntity(e.ItemId).Rare)
            .Select(e => e.Id);
    }

    /// <summary>
    /// Highest Rare among drawn balls, raised in PlayGacha.
    /// </summary>
    public int CurrentMaxStar = 1;
    /// <summary>
    /// Balls from the latest PlayGacha call, cleared at its start and filled with one entry per
    /// draw.
    /// </summary>
    public List<PlayerBallEntity> ChosenBallList = new List<PlayerBallEntity>();

    public int GetStpFromConsumeType(GachaEntity Entity, GachaButtonType ButtonType, ConsumeType ConsumeType)
    {
        switch (ConsumeType)
        {
            case ConsumeType.Gold:
                return SVC.Entity.GetItemEntity(ItemKey.Gold).ItemId;
            case ConsumeType.Silver:
                return SVC.Entity.GetItemEntity(ItemKey.Silver).ItemId;
            case ConsumeType.Ticket:
                var ticketItemId = SVC.Entity.GetItemEntity(Entity.TicketType).ItemId;
                return ticketItemId;
            case ConsumeType.Purchase:
                // Purchase draws use the fixed id 1000 instead of an item id.
                return 1000;
            default:
                return -1;
        }
    }

    /// <summary>
    /// 引けるプレミアム以外のガチャ情報を返す
    /// </summary>
    public List<GachaCountDTO> GetNormalAndTicketGachaCountList()
    {
        List<GachaEntity> gachaEntityList = SVC.Entity.GetCurrentGachaList();
        List<GachaCountDTO> gachaCountDTOList = new List<GachaCountDTO>();
        foreach (var item in gachaEntityList)
        {
            // 値が異常であれば飛ばす
            if (item.GachaPriceItemLeft <= 0)
            {
                continue;
            }

            // Only Normal and Ticket gachas get an entry; other types are skipped.
            if (item.Type == GachaKey.Normal)
            {
                // Affordable draws at the single price, rounded down: 250 silver at 100 gives 2,
                // which is then capped at GachaBadgeCountMax.
                int GachaCount = SVC.Item.GetItemCount(ItemKey.Silver) / item.GachaPriceItemLeft;
                GachaCountDTO GachaCountDto = new GachaCountDTO();
                GachaCountDto.GachaId = item.GachaId;
                if (GachaCount <= GlobalParameter.GachaBadgeCountMax)
                {
                    GachaCountDto.GachaCount = GachaCount;
                }
                else
                {
                    GachaCountDto.GachaCount = GlobalParameter.GachaBadgeCountMax;
                }

                gachaCountDTOList.Add(GachaCountDto);
            }

            if (item.Type == GachaKey.Ticket)
            {
                // Ticket gachas count the gacha's own ticket item instead of silver.
                int GachaCount = SVC.Item.GetItemCount(item.TicketType) / item.GachaPriceItemLeft;
                GachaCountDTO GachaCountDto = new GachaCountDTO();
                GachaCountDto.GachaId = item.GachaId;
                if (GachaCount <= GlobalParameter.GachaBadgeCountMax)
                {
                    GachaCountDto.GachaCount = GachaCount;
                }
                else
                {
                    GachaCountDto.GachaCount = GlobalParameter.GachaBadgeCountMax;
                }
                gachaCountDTOList.Add(GachaCountDto);
            }
        }
        return gachaCountDTOList;
    }

    /// <summary>
    /// スタートボタン押下時、決定ボタン押下したときの10連の数を返す
    /// </summary>
    public int GetNormalAndTicketGachaRightCount(GachaEntity Entity)
    {
        // 値が異常であれば飛ばす
        if (Entity.GachaPriceItemLeft <= 0)
        {
            // A non-positive single price returns 1 before any division.
            return 1;
        }


        // Other gacha types keep this 1, which the last step turns into 2.
        int returnValue = 1;
        // シルバーが足りるかを確認
        if (Entity.Type == GachaKey.Normal)
        {
            returnValue = SVC.Item.GetItemCount(ItemKey.Silver) / Entity.GachaPriceItemLeft;
        }
        // チケットが足りるかを確認
        if (Entity.Type == GachaKey.Ticket)
        {
            returnValue = SVC.Item.GetItemCount(Entity.TicketType) / Entity.GachaPriceItemLeft;
        }

        // 最大ガチャ可能数と比較
        if (returnValue > Entity.GachaCountRight)
        {
            // Caps at the Right button's configured count: 3500 silver at 100 each gives 35, and a
            // GachaCountRight of 10 lowers it to 10.
            returnValue = Entity.GachaCountRight;
        }

        // 1以下だったら2に強制その他は見たままで返す
        if (returnValue <= 1)
        {
            // Values of 0 or 1 become 2: 50 silver at 100 gives 0, and 2 is returned.
            returnValue = 2;
        }

        return returnValue;
    }

    public int GetNormalAndTicketGachaCount()
    {
        int result = 0;
        List<GachaCountDTO> gachaCountDTOList = GetNormalAndTicketGachaCountList();
        foreach (var item in gachaCountDTOList)
        {
            // Sums the values already capped per gacha, so the total across several gachas can
            // exceed GachaBadgeCountMax.
            result += item.GachaCount;
        }

        return result;
    }

    /// <summary>
    /// ノーマルかチケットガチャを引けるかどうか
    /// </summary>
    public bool CanPlayNormalAndTicketGacha()
    {
        // True when at least one Normal or Ticket gacha can be afforded once.
        return GetNormalAndTicketGachaCount() > 0;
    }
}

/// <summary>
/// Extension methods that read per-button values from a GachaEntity; each indexes a two-element
/// Left/Right array by the enum's integer value.
/// </summary>
public static class GachaButtonTypeExt
{
    public static int ObtainCount(this GachaService.GachaButtonType value, GachaEntity Entity, int LimitedCount = 0)
    {
        if (Entity.Type == GachaKey.Normal || Entity.Type == GachaKey.Ticket) {
            // Only Normal and Ticket gachas use LimitedCount, and only on the Right button; other
            // types ignore it.
            if (value == GachaService.GachaButtonType.Right && LimitedCount > 0) {
                return LimitedCount;
            }
        }

        // Left reads index 0 and Right index 1; no other index is in range.
        int[] value2Count = { Entity.GachaCountLeft, Entity.GachaCountRight };

        return value2Count[(int)value];
    }

    public static string ObtainProductType(this GachaService.GachaButtonType value, GachaEntity Entity)
    {
        string[] value2Type = { Entity.GachaProductTypeLeft, Entity.GachaProductTypeRight };

        return value2Type[(int)value];
    }

    public static int ObtainPriceItem(this GachaService.GachaButtonType value, GachaEntity Entity, int LimitedCount = 0)
    {
        if (Entity.Type == GachaKey.Normal || Entity.Type == GachaKey.Ticket) {
            if (value == GachaService.GachaButtonType.Right && LimitedCount > 0) {
                // The limited Right price is LimitedCount times the single Left price: 3 draws at
                // 100 cost 300, whatever GachaPriceItemRight holds.
                return LimitedCount * Entity.GachaPriceItemLeft;
            }
        }
        
        int[] value2Item = { Entity.GachaPriceItemLeft, Entity.GachaPriceItemRight };

        return value2Item[(int)value];
    }

    public static int ObtainGuaranteeCount(this GachaService.GachaButtonType value, GachaEntity Entity)
    {
        // LimitedCount plays no part here, so a limited Right draw still gets the Right guarantee
        // count.
        int[] value2Count = { Entity.GachaGuaranteeCountLeft, Entity.GachaGuaranteeCountRight };

        return value2Count[(int)value];
    }
}
