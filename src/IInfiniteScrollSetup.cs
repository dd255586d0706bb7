using UnityEngine;

/// <summary>
/// InfiniteScrollのセットアップ処理のイベントを伝えるインターフェース
/// <see cref="UIWidgets.InfiniteScrollSetup"/>
/// </summary>
public interface IInfiniteScrollSetup
{
    /// <summary>
    /// Setupの処理が呼ばれた後
    /// </summary>
    void OnPostSetupItems();

    /// <summary>
    /// アイテム更新処理のイベント
    /// </summary>
    /// <param name="itemCount"></param>
    /// <param name="obj"></param>
    void OnUpdateItem(int itemCount, GameObject obj);
}
