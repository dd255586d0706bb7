/// <summary>
/// お知らせ情報のEntity.
/// </summary>
public class AnnounceEntity : GREntityMaster
{
    /// <summary>
    /// Announcement content and the period it is shown.
    /// </summary>
    public static string TableName = "announce";
    public int Id;

    /// <summary>タブ(お知らせ or メンテ)</summary>
    public string TabType;

    /// <summary>ポップアップ種類</summary>
    public string PopupType;

    /// <summary>ゲーム起動時に表示するか</summary>
    public bool IsStartup;

    /// <summary>日時表示テキスト</summary>
    public string DisplayDate;

    /// <summary>告知開始日時</summary>
    public string StartDate;

    /// <summary>告知終了日時</summary>
    public string EndDate;

    /// <summary>タイトル</summary>
    public string Title;

    /// <summary> 本文 </summary>
    public string Words;

    /// <summary> 画像 ※現在小キャラのみ </summary>
    public string Image;

    /// <summary> Fescガチャのリンク用のID </summary>
    public int GachaId;

    /// <summary> イベントのリンク用ID </summary>
    public int EventId;
}
