/// <summary>
/// ガチャ詳細情報のEntity.
/// </summary>
public class GachaDetailEntity : GREntityMaster
{
    public static string TableName = "gacha_detail";
    public int Id;
    public int GachaId;

    /// <summary>アイテム種類</summary>
    public string ItemType;
    /// <summary>
    /// ItemId pairs with ItemType to pick the item; Percent is in units of 1/10000, so 250 means
    /// 2.5%.
    /// </summary>
    public int ItemId;

    /// <summary>確率1/10000</summary>
    public int Percent;

    /// <summary>保障対象</summary>
    public bool GuaranteeTarget;

    /// <summary>保障対象がでる確率</summary>
    public int GuaranteePercent;
}
