/*
 * Item master row; CommonReward turns it into a one-unit reward keyed by ItemKey.
 */
using System;

/// <summary>
/// アイテム情報のEntity.
/// </summary>
public class ItemEntity : GREntityMaster
{
    public static string TableName = "item";
    public int Id;
    public string ItemKey;
    public int ItemId;

    /// <summary>アイテム種類</summary>
    public ItemType ItemType;
    public string Name;
    public int Rare;
    public float Param;
    public int CountLimit;
    public string ThumbnailImage;
    public string Description;
    public string TextTop;
    public string TextBottom;
    public string TextTopMaterial;
    public string TextBottomMaterial;
    public string Unit;

    /// <summary>
    /// 報酬エンティティ情報を生成して返します.
    /// </summary>
    public CommonRewardEntity CommonReward
    {
        get
        {
            // A new object is built on every read, so changes to it never touch this item; Param
            // is always 0 and Count always 1.
            var entity = new CommonRewardEntity();
            entity.Type = ItemKey;
            entity.Param = 0;
            entity.Count = 1;
            return entity;
        }
    }
}
