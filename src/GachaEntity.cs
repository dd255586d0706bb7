/*
 * Gacha master row with an unlock window inherited from CommonUnlockEntity, a type, display order,
 * ticket type, banner data and two mirrored field groups.
 */
using System;

/// <summary>
/// ガチャ情報のEntity.
/// </summary>
public class GachaEntity : CommonUnlockEntity
{
    public static string TableName = "gacha";
    public int Id;

    /// <summary>ガチャID</summary>
    public int GachaId;

    /// <summary>ガチャ種類</summary>
    public string Type;
    public int DisplayOrder;

    /// <summary>チケット種類</summary>
    public string TicketType;
    /// <summary>
    /// The Left and Right groups mirror each other, each holding a count, product type, price item
    /// and guarantee count.
    /// </summary>
    public int GachaCountLeft;
    public string GachaProductTypeLeft;
    public int GachaPriceItemLeft;
    public int GachaGuaranteeCountLeft;
    public int GachaCountRight;
    public string GachaProductTypeRight;
    public int GachaPriceItemRight;
    public int GachaGuaranteeCountRight;
    public bool IsShowPlusCount;

    /// <summary>バナーID</summary>
    public int BannerId;

    /// <summary>バナー対象キャラID(CSV)文字列</summary>
    public string BannerCharaIds;
}
