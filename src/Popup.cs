public enum Popup
{
    /// <summary>
    /// 共用のポップアップ
    /// </summary>
    Common,
    /// <summary>
    /// 回復報酬ポップアップ
    /// </summary>
    Recovery,
    /// <summary>
    /// スコアリザルトポップアップ 
    /// </summary>
    ClearReward,
    /// <summary>
    /// スコア追加ポップアップ 
    /// </summary>
    RankUp,
    /// <summary>
    /// ソートポップアップ
    /// </summary>
    Sort,
    /// <summary>
    /// フィルターポップアップ
    /// </summary>
    Filter,
    /// <summary>
    /// ボール進化おすすめポップアップ
    /// </summary>
    Recommend,
    /// <summary>
    /// 白金虹ガチャポップアップ
    /// </summary>
    GachaNormal,
    /// <summary>
    /// 虹ガチャポップアップ
    /// </summary>
    GachaPremiere,
    /// <summary>
    /// 単発虹ガチャポップアップ
    /// </summary>
    GachaPremiereSingle,
    /// <summary>
    /// チケットガチャポップアップ
    /// </summary>
    GachaTicket,
    /// <summary>
    /// ボール獲得ポップアップ
    /// </summary>
    BallGet,
    /// <summary>
    /// アウトゲームボール詳細ポップアップ
    /// </summary>
    OutGameBallDetail,
    /// <summary>
    /// インゲームボール詳細ポップアップ
    /// </summary>
    InGameBallDetail,
    /// <summary>
    /// 獲得アイテム株深詳細ポップアップ
    /// </summary>
    ItemDesc,
    /// <summary>
    /// パワーアップ確認ポップアップ
    /// </summary>
    PowerUp,
    /// <summary>
    /// レベルアップ確認ポップアップ
    /// </summary>
    LevelUp,
    /// <summary>
    /// 闘魂配分ポップアップ 
    /// </summary>
    Toppa,
    /// <summary>
    /// 闘魂配分計算中
    /// </summary>
    ToppaResult,
    /// <summary>
    /// ログインポップアップ
    /// </summary>
    Login,
    /// <summary>
    /// 図鑑ポップアップ
    /// </summary>
    Book,
    /// <summary>
    /// シェアポップアップ
    /// </summary>
    Share,
    /// <summary>
    ///  設定ポップアップ
    /// </summary>
    Setting,
    /// <summary>
    ///  分かりやすいポップアップ（初心者ガイド）
    /// </summary>
    Beginning,
    /// <summary>
    /// レビューポップアップ
    /// </summary>
    Review,
    /// <summary>
    /// ももいろいっくん特殊スキル発動シーン（イベントのやつ）
    /// </summary>
    Ikkun,
    /// <summary>
    /// イベントタイトル
    /// </summary>
    EventName,
    /// <summary>
    /// イベントリザルト
    /// </summary>
    EventReward,
    /// <summary>
    /// イベント詳細
    /// </summary>
    EventDetail,
    //ユニバーサルボール獲得ポップアップ
    CommonBallGet,
    /// <summary>
    /// All Popup values are implicit and Info is 30, so inserting a member above it renumbers every
    /// later popup.
    /// </summary>
    Info,
    PlayTime,
    Inst,
    Tutorial,
    TutorialMini,
    PresentItem,
    TakeStamina,
    QuestReward,
    Home,
    HomeLuckyBeast,
    Continue,
    ShareWait,
    ResourceDownload,
    /// <summary>
    /// These mirror AnnouncePopupType in the same order but hold 43–46 rather than 0–3, so convert
    /// between the two by name.
    /// </summary>
    AnnounceInfo,
    AnnounceGacha,
    AnnounceEvent,
    AnnounceImage,
    /// <summary>
    /// VideoAd is 47 and ConfirmPurchaseKemoPReset is 48; adding members after it keeps the
    /// existing numbers.
    /// </summary>
    VideoAd,
    /// <summary>
    /// 確認ポップアップ_加盟料初期化
    /// </summary>
    ConfirmPurchaseKemoPReset,
}
