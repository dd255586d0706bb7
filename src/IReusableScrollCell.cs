using UIWidgets;

/// <summary>
/// リユーザブルスクロールのセルをとして処理するインターフェース
/// </summary>
public interface IReusableScrollCell
{
    /// <summary>
    /// スクロールのコンテナの初期化処理を呼び出す場合の処理
    /// <see cref="UIWidgets.ReusableScrollOptionContainer"></see>
    /// </summary>
    /// <param name="OptionContainer">リユーザブルスクロールのコンテナ<see cref="UIWidgets.ReusableScrollOptionContainer" /></param>
    void InitializeCache(ReusableScrollOptionContainer OptionContainer);
}
