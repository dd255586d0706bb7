/// <summary>
/// Renderer.sortingOrderにセットする値 
/// ※各オブジェクトで値が重ならないように注意してください。
/// </summary>
public enum GlobalSortOrder
{
    /// <summary>
    /// 通常UI用
    /// </summary>
    Normal = 0,

    /// <summary>
    /// シーン遷移UI
    /// -----が見えないように前面配置 
    /// </summary>
    PreChangeSceneUI = 1000,

    /// <summary>
    /// シーンフェードイン・フェードアウト
    /// (シーン遷移UI > シーンフェードイン・フェードアウト) 
    /// となるように遷移しています。
    /// </summary>
    SceneFadeInOut = 1100,

    /// <summary>
    /// メンテナンス用
    /// </summary>
    Maintenance = 2000,

    /// <summary>
    /// アラートポップアップ
    /// </summary>
    AlertPopup = 2100,

    /// <summary>
    /// ローディングUI
    /// -----が見えないように前面配置 
    /// </summary>
    LoadingUI = 3000,
}
