/// <summary>
/// イベントEntity.
/// </summary>
public class EventEntity : CommonUnlockEntity
{
    /// <summary>
    /// Start and end dates and per-platform versions are inherited from CommonUnlockEntity.
    /// </summary>
    public static string TableName = "event";
    public int Id;

    /// <summary>関連ドロゲーのエリアID</summary>
    public int AreaId;

    /// <summary>バナー画像の名前</summary>
    public string BannerImage;

    /// <summary>背景画像名</summary>
    public string BgImage;

    /// <summary>テーマカラー</summary>
    public string NameColor;

    /// <summary>開催期間</summary>
    public string Period;

    /// <summary>イベントタイプ</summary>
    public string EventType;
}
