/// <summary>
/// 論理削除するためのインターフェースです
/// 論理削除とは:データの中身を扱う際、削除フラグ等にて扱うデータと削除するデータを識別するという事です
/// </summary>
public interface ILogicalDeletable
{
    /// <summary>
    /// DBから取得して作るリストの場合、そのテーブルの中のプライマリキーの数字となるためプライマリキーのメソッドとして扱う。
    /// </summary>
    int Index { get; }

    /// <summary>
    /// 論理削除フラグ
    /// </summary>
    bool LogicallyDeleted { get; set; }
}
