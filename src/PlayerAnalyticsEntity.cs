/// <summary>
/// Counters of player actions kept for analytics.
/// </summary>
public class PlayerAnalyticsEntity : GRPlayerEntityBase
{
    public static string TableName = "player_analytics";
    public int Id;

    /// <summary> スタミナ回復回数 </summary>
    public int CountPurchaseStamina;

    /// <summary> KP回復回数 </summary>
    public int CountPurchaseKemoPReset;

    /// <summary> ホーム画面動画畜音広告回数 </summary>
    public int CountHomeVideoAd;

    /// <summary> ホーム画面キャラタップ回数 </summary>
    public int CountTappedHomeFriends;

    /// <summary> フィーバー発動回数 </summary>
    public int CountFever;

    /// <summary> クエスト出発回数 </summary>
    public int CountQuestDeparture;

    /// <summary> ステージクリア回数 </summary>
    public int CountStageClear;

    /// <summary> 強化回数 </summary>
    public int CountEnhance;

    /// <summary> KP消費回数 </summary>
    public int CountUsedKemoPoint;

    /// <summary> パーティ編成回数 </summary>
    public int CountChangeParty;
}
