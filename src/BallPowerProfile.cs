/*
 * Previews feeding experience and skill material to a ball. Each value on the Point stream builds
 * a powered-up entity from BeforeEntity's experience plus that amount. That value, and changes to
 * the ball or item skill rates, recompute the skill level and then redraw the level, the after
 * gauge and the max icon. The two rate properties are created before base.Init and Bind, since
 * Bind subscribes to them.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class BallPowerProfile : BaseBallProfile {

  /** ゲージ */
  [SerializeField] private Image Gauge_Before;

  /** ゲージ */
  [SerializeField] private Image Gauge_After;

  /** 最大アイコン */
  [SerializeField] private GameObject MaxIcon;

  /** 現在のスキルレベルの最低値 */
  private int CurrentLevelExp;

  /** 現在のスキルレベルの最大値 */
  private int NextLevelExp;

  /** スキルレベルの割合 */
  public float SkillRate { get; set; }

  /** アイテムによるスキルレベル割合 */
  public ReactiveProperty<float> ItemSkillRate { get; set; }

  /** ボールによるスキルレベル割合 */
  public ReactiveProperty<float> BallSkillRate { get; set; }

  //==== 初期化イベント ====

  /**
   * 初期化
   */
  public override void Init(PlayerBallEntity Entity) {
    // Both rates are created anew on each Init, starting at 0.
    BallSkillRate = new ReactiveProperty<float>(0);
    ItemSkillRate = new ReactiveProperty<float>(0);

    base.Init(Entity);

    // UniRx ReactiveProperty hands its current value to each new subscriber, so Bind runs
    // UpdateSkillLevelFactor once for each rate straight away.
    Bind();
  }

  // コネクト
  private void Bind() {

    // ポイント(経験値)が変更された時にレベル以下を反映
    Point.Subscribe(exp => {

      // 加算後のエンティティ
      var powerUpEntity = SVC.Enhance.GetPowerUpBall(BeforeEntity, (BeforeEntity.Exp+exp));

      // 選んだ素材のスキルレベルを掛け直して、エンティティを反映
      AfterEntity = powerUpEntity;
      // UpdateSkillLevelFactor ends in SetAfterEntity, so each experience change also redraws the
      // gauge and the level.
      UpdateSkillLevelFactor();
    }).AddTo(this);

    // ボールのスキルレベルが変更された時
    BallSkillRate.Subscribe(rate => UpdateSkillLevelFactor()).AddTo(this);

    // アイテムのスキルレベルが変更された時
    ItemSkillRate.Subscribe(rate => UpdateSkillLevelFactor()).AddTo(this);
  }

  /** プロフィールパネル内の更新 */
  protected override void UpdateProfile() {
    base.UpdateProfile();

    // Cumulative experience at the start of the current level and of the next. With 100 and 300
    // and Exp 150, the before gauge fills (150-100)/(300-100) = 0.25.
    CurrentLevelExp = SVC.Ball.GetSumNeedExp(BeforeEntity.Level, BeforeEntity);
    NextLevelExp = SVC.Ball.GetSumNeedExp(BeforeEntity.Level + 1, BeforeEntity);

    // レベル
    BallThumb.Level.LevelChangeColor.Init(BeforeEntity.Level.ToString());
    BallThumb.Level.PrefixChangeColor.Init("Lv");
    BallThumb.SetSimpleThumb(true);

    // 塗りつぶされている範囲
    Gauge_Before.fillAmount = ((float)(BeforeEntity.Exp - CurrentLevelExp) / (float)(NextLevelExp - CurrentLevelExp));
  }

  /**
   * エンティティを変更
   * @aparam AfterEntity
   */
  public override void SetAfterEntity(PlayerBallEntity AfterEntity) {
    base.SetAfterEntity(AfterEntity);

    // レベルを表示
    BallThumb.Level.SetLevel(AfterEntity.Level);

    // ゲージ
    float CurrentLevelExp = SVC.Ball.GetSumNeedExp(AfterEntity.Level, AfterEntity);
    float NextLevelExp = SVC.Ball.GetSumNeedExp(AfterEntity.Level + 1, AfterEntity);
    float Percentage = (float)(AfterEntity.Exp - CurrentLevelExp) / (float)(NextLevelExp - CurrentLevelExp);
    bool IsMax = SVC.Ball.IsMaxLevel(AfterEntity, false);

    // The fill is held at full when the share passes 1 or the ball is at max level.
    Gauge_After.fillAmount = (Percentage > 1.0f || IsMax) ? 1.0f : Percentage;

    // Before
    bool VisibleAfter = BeforeEntity.Exp < AfterEntity.Exp || BeforeEntity.Level < AfterEntity.Level;
    // The before gauge hides as soon as the preview gains experience or a level, leaving only the
    // after gauge.
    Gauge_Before.gameObject.SetActive(!VisibleAfter);

    // MAXアイコン
    MaxIcon.SetActive(IsMax);
  }

  /** スキルレベルの割合を更新 */
  private void UpdateSkillLevelFactor() {

    // スキルレベルの分数を取得
    SkillRate = SVC.Ball.GetSkillPointRate(BeforeEntity, BallSkillRate.Value) ;

    // スキルレベルの設定
    SetSkillUpRate(SkillRate, ItemSkillRate.Value);

    // 1以上ならば+1レベルみて、アイテムのスキルをあげる
    int BallSkillLv = SkillRate >= 1f ? 1 : 0;
    // Ball material adds at most one level, once its rate reaches 1. The item rate counts whole
    // levels by truncation, so 2.7 gives 2. The sum is then capped at MaxSkillLevel.
    int ItemSkillLv = (int)ItemSkillRate.Value;

    int AfterSkillLv = BeforeEntity.SkillLevel + BallSkillLv + ItemSkillLv;
    AfterSkillLv = (AfterSkillLv <= GlobalParameter.MaxSkillLevel) ? AfterSkillLv : GlobalParameter.MaxSkillLevel;

    // ボールレベルアップ
    AfterEntity.SkillLevel = AfterSkillLv;

    // AfterEntity is changed in place and drawn again.
    SetAfterEntity(AfterEntity);
  }

}
