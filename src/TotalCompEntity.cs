/// <summary>
/// 全体補償( 一斉送信報酬 )
/// </summary>
public class TotalCompEntity : CommonUnlockEntity
{
    /// <summary>全体補償テーブル</summary>
    public static string TableName = "total_comp";

    /// <summary>全体補償ID</summary>
    public int Id;

    /// <summary>アイテムID</summary>
    public int ItemId;

    /// <summary>個数</summary>
    public int Amount;

    /// <summary>付随メッセージ</summary>
    public string Message;
}
