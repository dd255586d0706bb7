/*
 * Holds the game's fixed keys and tuning values as static members of several holder classes.
 * ItemKey, GachaKey, EventType, RandType and EnemyType give string keys for item, gacha, event,
 * random-gacha and enemy categories. SpendType gives integer codes for what a spend is for.
 * GlobalParameter gathers limits, timings, initial positions, collider sizes and offsets, the
 * screen size, and colours parsed from hex codes. None of the classes holds instance state, so
 * callers read every value through the class name.
 */
using UnityEngine;

internal class ItemKey
{
    /// <summary>
    /// Each key is a plain string compared by value, so changing a literal changes what it matches,
    /// while renaming a field only affects code.
    /// </summary>
    public static readonly string Ball = "Ball";                                        /// アイテム区分(ボール)
    public static readonly string Coin = "Coin";                                        /// アイテム区分(コイン)
    public static readonly string Gold = "Gold";                                        /// アイテム区分(報酬銅宝箱(金)) ※2019/03/28イベント追加
    public static readonly string Silver = "Silver";                                    /// アイテム区分(報酬銀宝箱(金)) ※2019/03/28イベント追加
    public static readonly string GachaTicket = "GachaTicket";                          /// アイテム区分(ガチャチケット)
    public static readonly string StaminaOne = "ApRecoverHalf";
    public static readonly string StaminaTwo = "ApRecoverAll";
    public static readonly string LvPowerS = "LvPowerS";                                /// アイテム区分(レベル上限解放素材S)
    public static readonly string LvPowerM = "LvPowerM";                                /// アイテム区分(レベル上限解放素材M)
    public static readonly string LvPowerL = "LvPowerL";                                /// アイテム区分(レベル上限解放素材L)
    public static readonly string SkillLvPowerS = "SkillLvPowerS";                      /// アイテム区分(スキルレベル上限解放素材S)
    public static readonly string SkillLvPowerM = "SkillLvPowerM";                      /// アイテム区分(スキルレベル上限解放素材M)
    public static readonly string SkillLvPowerL = "SkillLvPowerL";                      /// アイテム区分(スキルレベル上限解放素材L)
}

internal class GachaKey
{
    public static readonly string Normal = "Normal";                                    /// ガチャ区分(通常ガチャ)
    public static readonly string Premiere = "Premiere";                                /// ガチャ区分(プレミアガチャ)
    public static readonly string Ticket = "Ticket";                                    /// ガチャ区分(チケットガチャ)
}

internal class EventType                                                                /// イベント種別下位カテゴリ
{
    public static readonly string MiniEvent = "MiniEvent";                              /// イベント種別(いまイベ)
}

internal class RandType                                                                 /// お気に入りガチャ種類、お気に入りランダム
{
    public static readonly string Confirm = "Confirm";                                  /// 確認ガチャ
    public static readonly string Random = "Random";                                    /// ランダムガチャ
}

internal class EnemyType                                                                /// エネミー分類テーブルキー
{
    /// <summary>
    /// EnemyType.Ball holds the same text as ItemKey.Ball; the two live in separate classes, so the
    /// string alone does not show which category it belongs to.
    /// </summary>
    public static readonly string Ball = "Ball";                                        /// ボール襲撃
    public static readonly string Cerulean = "Cerulean";                                /// 決戦
    public static readonly string Boss = "Boss";                                        /// ボス
}
/// <summary>
/// These are declared const, unlike the other holders, so the numbers are compiled into every place
/// that uses them and can serve as switch case labels.
/// </summary>
internal class SpendType                                                                /// 消費アイテム種類
{
    public const int Purchase = 1000;                                                   /// 課金
    public const int ObjectBall = 1;                                                    /// アイテム本数(ボール)
    public const int ObjectContinue = 2;                                                /// コンティニュー
    public const int ObjectStamina = 3;                                                 /// スタミナ
    public const int ObjectKemoPReset = 4;                                              /// KemoPリセット
}
/// <summary>
/// These are static readonly, so each is set once when the class is first used; the Color fields
/// call GRUtil.GetColorFromCode at that moment.
/// </summary>
internal class GlobalParameter
{
    /// MaxCount
    public static readonly int MaxPartyBoxCount = 5;                                    /// パーティーBOX上限値
    public static readonly int MaxPartyBallCount = 4;                                   /// パーティーBOX内キャラ上限値
    public static readonly int MaxToppaCount = 4;
    public static readonly int MaxSkillLevel = 5;                                       /// スキルレベル上限
    public static readonly int SameSkillLevelUpCount = 1;                               /// 同スキルのレベルアップ数
    public static readonly int MaxPowerMaterialCount = 10;                              /// パワーアップ合成材料上限
    public static readonly int PlayerMaxHp = 16;                                       /// ボール襲撃プレイヤー最大HP

    /// ガチャ関連
    public static readonly int GachaBadgeCountMax = 99;

    // ボス襲撃
    public static readonly int TimeOutSeconds = 10;                                     /// ボス襲撃隕石待ち時間(2018/05/10時点)

    public static readonly int EventAreaIdOffset = 5000;

    /// 初期化変数
    public static readonly Vector3 PlayerInitPosition = new Vector3(0f, -3.17f, 0.1f);  /// プレイヤーの座標初期化
    /// <summary>
    /// Charging makes the collider 0.7 taller and moves its centre 0.2 up: the default box spans
    /// -2.35 to -0.05 on y around the player's origin, and the charge box spans -2.5 to 0.5.
    /// </summary>
    public static readonly Vector2 PlayerDefaultColliderSize = new Vector2(2f, 2.3f);   /// 通常時プレイヤーのコライダサイズ
    public static readonly Vector2 PlayerChargeColliderSize = new Vector2(2f, 3f);      /// チャージ時プレイヤーのコライダサイズ
    public static readonly Vector2 PlayerDefaultOffset = new Vector2(0f, -1.2f);        /// 通常時プレイヤーのオフセット値
    public static readonly Vector2 PlayerChargeOffset = new Vector2(0f, -1f);           /// チャージ時プレイヤーのオフセット値

    /// ゲージ
    public static readonly Vector2 BarDefaultOffset = new Vector2(0f, 0f);              /// 通常時プレイヤー上のバーオフセット値
    public static readonly Vector2 BarChargeOffset = new Vector2(0f, 0.52f);            /// チャージ時バーの上のバーオフセット値

    public static readonly float PopHealItemTime = 1.5f;                                /// 回復アイテム表示時間

    /// <summary>
    /// The ball starts 0.03 below the player's initial y and the arrow 0.53 below it, and all three
    /// share x = 0.
    /// </summary>
    public static readonly Vector3 BallInitPosition = new Vector3(0f, -3.2f, 0.1f);     /// ボールの座標初期化
    public static readonly Vector3 ArrowInitPosition = new Vector3(0f, -3.7f, 0f);      /// アローの座標初期化
    public static readonly Vector2 ScreenSize = new Vector2(640f, 1136f);               /// スクリーンサイズ
    public static readonly Color CautionColor = GRUtil.GetColorFromCode("#C70101FF");   /// 警告色
    public static readonly Color HomeOverlayColor = GRUtil.GetColorFromCode("#369690");      /// ホーム画面のオーバーレイ背景色 基準色
    public static readonly Color StoryOverlayColor = GRUtil.GetColorFromCode("#808080");      /// ストーリー画面のオーバーレイ背景色
}
