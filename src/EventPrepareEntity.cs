/// <summary>
/// Eventprepareのエンティテイ.
/// </summary>
public class EventPrepareEntity : CommonUnlockEntity
{
    /// <summary>
    /// Start and end dates and iOS and Android versions come from CommonUnlockEntity.
    /// </summary>
    public static string TableName = "event_prepare";
    public int Id;

    /// <summary>バナー画像名</summary>
    public string BannerImage;

    /// <summary>キャラクターメッセージ</summary>
    public string CharaMessage;

    /// <summary>開催期間テキスト</summary>
    public string Period;

    /// <summary>アクティブステータス</summary>
    public bool Active;
}
