/// <summary>
/// 課金情報Entity.
/// </summary>
public class VirtualCoinEntity : CommonUnlockEntity
{
    /// <summary>課金情報テーブル</summary>
    public static string TableName = "virtual_coin";

    /// <summary>プロダクトID</summary>
    public int Id;

    /// <summary>プロダクトタイプ</summary>
    public string ProductType;

    /// <summary>iOS/AndroidのID</summary>
    public string ProductID;

    /// <summary>stgのID</summary>
    public string ProductID_STG;

    /// <summary>回数</summary>
    public int Amount;
}
