/*
 * Manages the player's item counts. Adding goes through the reward earn path, while consuming
 * edits the held entity's Count directly and then appends a record through AddLog. Read helpers
 * return held counts, item types from the item list, and fixed values for specific item keys.
 * GetTableItemList builds an indexed display list: it copies the held items, filters them through
 * GetFilterItemList by chunk mode and a flag mask, drops empty stacks, and can expand stacks to
 * one entry per unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ItemService
{
    public void AddItem(string Item, int AddCount, PresentOrigin Origin)
    {
        // Additions are wrapped in a reward entity with Param 0, so they follow the same earn path
        // as other rewards.
        SVC.Reward.Earn(new CommonRewardEntity { Type = Item, Param = 0, Count = AddCount }, true, Origin, String.Empty);
    }

    public void Consume(string Item, int ConsumeCount, ConsumeOrigin Origin)
    {
        //ITEM CHECK
        var entity = SVC.Entity.GetPlayerItemEntity(Item);
        
        var hasCount = entity.Count - ConsumeCount;
        // When fewer are held than requested, the count is set to 0 and the method returns before
        // AddLog, so no log entry is written. For example, 2 held and 5 requested leaves 0.
        if (hasCount < 0)
        {
            entity.Count = 0;
            return;
        }

        entity.Count -= ConsumeCount;

        // The origin is passed twice, as the enum value for its name and as its integer.
        AddLog(Item, -ConsumeCount, Origin, (int)Origin);
    }

    public void ConsumeItems(List<ItemEntity> EntityList, ConsumeOrigin Origin)
    {
        for (int i = 0; i < EntityList.Count; i++)
        {
            string itemKey = EntityList[i].ItemKey;
            PlayerItemEntity playerEntity = SVC.Entity.GetPlayerItemEntity(itemKey);
            // Each list entry removes one unit and logs -1, so a key listed three times is
            // decremented by three.
            playerEntity.Count--;
            AddLog(itemKey, -1, Origin, (int)Origin);
        }
    }

    /// <summary>
    /// 아이템 개수 가져오기
    /// </summary>
    public int GetItemCount(string Item)
    {
        var entity = SVC.Entity.GetPlayerItemEntity(Item);

        // A missing entity reads as zero held.
        return entity != null ? entity.Count : 0;
    }

    public List<IndexedItemContainer> GetTableItemList(PlayerSortEntity SortEntity, bool IsChunk)
    {
        var itemList = GD.M.PlayerItemList.ToList();
        itemList = GetFilterItemList(itemList, SortEntity, IsChunk);
        // Empty stacks are dropped after type filtering, so they never reach the table.
        itemList = itemList.Where(item => item.Count > 0).ToList();

        // Outside chunk mode each entity is repeated Count times. For example, one entity with
        // Count 3 becomes three references to the same object, giving one row per unit.
        if (IsChunk == false)
        {
            itemList = itemList
                          .SelectMany(item => Enumerable.Range(0, item.Count)
                              .Select(count => item))
                          .ToList();
        }
        
        List<IndexedItemContainer> result = new List<IndexedItemContainer>();
        // Index is the position in the final list, so expanded copies of one entity get
        // consecutive indexes.
        for (int i = 0; i < itemList.Count; i++)
        {
            IndexedItemContainer container = new IndexedItemContainer()
            {
                Index = i,
                Item = itemList[i]
            };
            result.Add(container);
        }

        return result;
    }

    private List<PlayerItemEntity> GetFilterItemList(List<PlayerItemEntity> ItemList, PlayerSortEntity SortEntity, bool IsChunk)
    {
        // Enum.GetValues returns FlagTypes in value order, and below it is indexed by an item's
        // ItemType integer. The two enums must therefore line up position for position.
        Array flags = Enum.GetValues(typeof(FlagTypes));
        List<FlagTypes> flagList = flags.OfType<FlagTypes>().ToList();
        
        return ItemList.Where(e => {
            ItemType type = e.GetItemEntity().ItemType;
            // Chunk mode keeps every type except Coin, Gold and Silver. Otherwise only LvPower and
            // SkillLvPower pass.
            if (IsChunk == true)
            {
                if (type == ItemType.Coin)
                    return false;
                else if (type == ItemType.Gold)
                    return false;
                else if (type == ItemType.Silver)
                    return false;
                else
                    return true;
            }

            return type == ItemType.LvPower || type == ItemType.SkillLvPower;
        }).Where(e => {
            // A FilterItem of 0 turns the flag filter off. Otherwise an item passes only when the
            // mask contains the flag mapped from its type.
            return SortEntity.FilterItem == 0 ||
                   ((FlagTypes)SortEntity.FilterItem).HasFlag(flagList[((int)e.GetItemEntity().ItemType)]);
        }).ToList();
    }

    public void ExecuteThumb(CommonThumb Thumb, Action<CommonBallThumb> BallAction, Action<ItemThumb> ItemAction)
    {
        // The ball type is tested first and returns, so at most one action runs.
        var ball = Thumb as CommonBallThumb;
        if (ball != null)
        {
            GRUtil.SafeCall(BallAction, ball);
            return;
        }
        var item = Thumb as ItemThumb;
        if (item != null)
        {
            GRUtil.SafeCall(ItemAction, item);
        }
    }

    /// <summary>
    /// SkillLvPowerS yields 1 and 2, M yields 3 and L yields 4. Any other key yields a single 0.
    /// </summary>
    public int[] GetTargetRare(string value)
    {
        if (value == ItemKey.SkillLvPowerS)
        {
            return new int[] { 1, 2 };
        }

        if (value == ItemKey.SkillLvPowerM)
        {
            return new int[] { 3 };
        }

        if (value == ItemKey.SkillLvPowerL)
        {
            return new int[] { 4 };
        }

        return new int[1] { 0 };
    }

    public float ObtainTargetSkillUpRate(ItemType value)
    {
        if (value == ItemType.SkillLvPower)
        {
            return 1f;
        }

        return 0;
    }

    public ItemType GetItemType(string Item)
    {
        var itemEntity = GD.M.ItemList.FirstOrDefault(x => x.ItemKey == Item);
        if (itemEntity == null)
            return ItemType.None;

        return itemEntity.ItemType;
    }

    /// <summary>
    /// 개수 지정 X
    /// </summary>
    public int GetStaminaAmount(string Item)
    {
        // StaminaOne gives 1 and StaminaTwo gives 5. Other keys give 0.
        if (Item == ItemKey.StaminaOne)
        {
            return 1;
        }
        else if (Item == ItemKey.StaminaTwo)
        {
            return 5;
        }

        return 0;
    }
    
    public void AddLog<T>(string ItemKey, int Count, T Origin, int OriginInt)
    {
        var logEntity = new PlayerItemLogEntity();
        
        // Ids follow the list length. For example, with 4 existing entries the new Id is 5.
        logEntity.Id = GD.M.PlayerItemLogList.Count + 1;
        logEntity.ItemKey = ItemKey;
        logEntity.Count = Count;
        logEntity.Origin = OriginInt;
        // The integer comes in separately because the generic T cannot be cast to int here, and
        // only the name is read from Origin.
        logEntity.OriginStr = Origin.ToString();

        var now = GRTimeUtil.GetNow();
        logEntity.CreatedAt = now;
        logEntity.CreatedDate = GRTimeUtil.GetDateTime(now).ToString();
        
        GD.M.PlayerItemLogList.Add(logEntity);
    }
    
}

/// <summary>
/// Pairs an item reference with its position in the GetTableItemList result.
/// </summary>
public class IndexedItemContainer
{
    public int Index;
    public PlayerItemEntity Item;
}
