/*
 * Fills a ball's book entry after the base profile setup, writing the book number and the entity's
 * attack and HP as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallBookProfile : BaseBallProfile {

  /** タイトルバーに表示する、ボールの図鑑NO */
  [SerializeField] private Text       Text_No;

  /** ステータスの攻撃力と連動している */
  [SerializeField] private Text       Text_ATK_Value;

  /** ステータスのHPと連動している */
  [SerializeField] private Text       Text_HP_Value;

  /** ステータスのスキル連動 */
  [SerializeField] private Text       Text_SKILL_Value;

  // アイコン

  /** サマリー用 */
  [SerializeField] private Image      IconSize_s;

  /** ゲームオーバー用(result) */
  [SerializeField] private Image      IconSize_m;

  /** 未使用 */
  [SerializeField] private Image      IconSize_l;

  /**
   * 初期化
   */
  public override void Init(PlayerBallEntity Entity) {
    base.Init(Entity);

    // The book number comes from the ball data reached through the entity. The attack and HP come
    // from BeforeEntity, the player-owned entity set up by base.Init.
    BallEntity Ball = BeforeEntity.GetBallEntity();

    // 図鑑NO
    Text_No.text = Ball.BookId.ToString();

    // ステータス
    Text_ATK_Value.text = BeforeEntity.Attack.ToString();
    Text_HP_Value.text = BeforeEntity.Hp.ToString();
  }
}
