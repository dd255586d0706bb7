/*
 * Lets the player spend points on a ball's five stats and previews the result. Each stat button
 * calls AllocatePoint. It checks that a point remains, applies the rarity-based step from
 * AllocationEntity to both AfterEntity and the running CurrentPointDiff, spends one point, and
 * redraws through SetAfterEntity. The redraw covers button states, a radar chart (the before
 * polygon and the after line), the per-stat diff badges and the changed values. The OK button
 * callback is told to show whenever any stat differs from BeforeEntity. Init must run before any
 * press, because it stores the callback and the steps and wires the buttons.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class BallAllocationProfile : BaseBallProfile {

  /** レーダーチャートのポイント関連 */
  [SerializeField] private Text    Text_Point;

  /** 「Hp」の変動後の値 */
  [SerializeField]private Text    Text_HP_Pink;

  /** 「ATK」の変動後の値 */
  [SerializeField]private Text    Text_ATK_Pink;

  /** 「SPEED」の変動後の値 */
  [SerializeField]private Text    Text_SPEED_Pink;

  /** 「WEIGHT」の変動後の値 */
  [SerializeField]private Text    Text_WEIGHT_Pink;

  /** 「LUCK」の変動後の値 */
  [SerializeField]private Text    Text_LUCK_Pink;

  /** 「Hp」の矢印 */
  [SerializeField]private GameObject Arrow_HP;

  /** 「ATK」の矢印 */
  [SerializeField]private GameObject Arrow_ATK;

  /** 「SPEED」の矢印 */
  [SerializeField]private GameObject Arrow_SPEED;

  /** 「WEIGHT」の矢印 */
  [SerializeField]private GameObject Arrow_WEIGHT;

  /** 「LUCK」の矢印 */
  [SerializeField]private GameObject Arrow_LUCK;

  /** 「HP」のボタン */
  [SerializeField] private CommonButton Button_HP;

  /** 「ATK」のボタン */
  [SerializeField] private CommonButton Button_ATK;

  /** 「SPEED」のボタン */
  [SerializeField] private CommonButton Button_SPEED;

  /** 「WEIGHT」の「-」ボタン */
  [SerializeField] private CommonButton Button_WEIGHT_Minus;

  /** 「WEIGHT」の「+」ボタン */
  [SerializeField] private CommonButton Button_WEIGHT_Plus;

  /** 「LUCK」のボタン */
  [SerializeField] private CommonButton Button_LUCK;

  /** 「HP」の差分 */
  [SerializeField]private BallAllocationDiff DiffHp;

  /** 「ATK」の差分 */
  [SerializeField]private BallAllocationDiff DiffAttack;

  /** 「SPEED」の差分 */
  [SerializeField]private BallAllocationDiff DiffSpeed;

  /** 「WEIGHT」の差分 */
  [SerializeField]private BallAllocationDiff DiffWeight;

  /** 「LUCK」の差分 */
  [SerializeField]private BallAllocationDiff DiffLuck;

  /** レーダーチャート */
  [SerializeField] private RadarChartPolygonUGUI RadarChartPolygon;

  /** レーダーチャートライン */
  [SerializeField] private RadarChartLineUGUI RadarChartLine;

  /** 分配時のエンティティ */
  private BallAllocationEntity AllocationEntity;

  /** OKボタンの表示切り替えイベント */
  private System.Action<bool> OkButtonVisibleEvent;

  /** 現在の振り分け差分 */
  private PointDiff CurrentPointDiff;

  /**
   * 初期化
   */
  public void Init(PlayerBallEntity Entity, System.Action<bool> EventOkButtonVIsibleEvent) {
    base.Init(Entity);
    OkButtonVisibleEvent = EventOkButtonVIsibleEvent;
    // The step added per press depends on the ball's rarity.
    AllocationEntity = SVC.Entity.GetBallAllocationEntity(Entity.GetBallEntity().Rare);
    // Bind assigns the button delegates with plain assignment, so calling Init again replaces them
    // rather than adding handlers.
    Bind();
  }

  // コネクト
  private void Bind() {

    // 「HP」ボタン
    Button_HP.Event = () => AllocatePoint(() => {
      // Each press adds one rarity step to the stat and records the same step in the running diff
      // that the badge shows.
      AfterEntity.PointHp += AllocationEntity.PointHp;
      CurrentPointDiff.Hp += AllocationEntity.PointHp;
    });

    // 「ATK」ボタン
    Button_ATK.Event = () => AllocatePoint(() => {
      AfterEntity.PointAttack += AllocationEntity.PointAttack;
      CurrentPointDiff.Attack += AllocationEntity.PointAttack;
    });

    // 「SPEED」ボタン
    Button_SPEED.Event = () => AllocatePoint(() => {
      AfterEntity.PointSpeed += AllocationEntity.PointSpeed;
      CurrentPointDiff.Speed += AllocationEntity.PointSpeed;
    });

    // 「WEIGHT」「-」ボタン
    Button_WEIGHT_Minus.Event = () => {
      // Moving WEIGHT back toward zero refunds two points before AllocatePoint spends one, a net
      // gain of one. With PointWeight 3 and 0 points, KemoPoint goes to 2 and then to 1. At zero
      // or below, the press costs one point and pushes WEIGHT further negative.
      if (AfterEntity.PointWeight > 0) AfterEntity.KemoPoint += 2;
      AllocatePoint(() => {
        AfterEntity.PointWeight -= AllocationEntity.PointWeight;
        CurrentPointDiff.Weight -= AllocationEntity.PointWeight;
      });
    };

    // 「WEIGHT」「+」ボタン
    Button_WEIGHT_Plus.Event = () => {
      // Mirrors the minus button. Raising WEIGHT while it is negative gains one point net; raising
      // it from zero or above costs one.
      if (AfterEntity.PointWeight < 0) AfterEntity.KemoPoint += 2;
      AllocatePoint(() => {
        AfterEntity.PointWeight += AllocationEntity.PointWeight;
        CurrentPointDiff.Weight += AllocationEntity.PointWeight;
      });
    };

    // 「LUCK」ボタン
    Button_LUCK.Event = () => AllocatePoint(() => {
      AfterEntity.PointLuck += AllocationEntity.PointLuck;
      CurrentPointDiff.Luck += AllocationEntity.PointLuck;
    });
  }

  /** エンティティを変更 */
  public override void SetAfterEntity(PlayerBallEntity AfterEntity) {
    // Every point change and every external entity swap passes through here. It writes the point
    // count and then refreshes button states, the chart, the badges and the after values, in that
    // order.
    this.AfterEntity = AfterEntity;

    // テキスト
    Text_Point.text = AfterEntity.KemoPoint.ToString();

    UpdateRadarButtonEnable();
    UpdateRadarChart();
    UpdateRadarPointDiff();
    UpdateAfterText();
  }

  /**
   * ポイントの分配
   */
  private void AllocatePoint(System.Action Event) {

    // チェック
    if (AfterEntity.KemoPoint < (1)) {
      // With no points left, the press changes nothing. When a WEIGHT refund has already been
      // added, the count is at least 2, so those presses always pass this check.
      return;
    }

    // 振り分ける
    Event();

    // ベース
    AfterEntity.KemoPoint--;

    // Redraws with the same entity object, which the lambda has just changed in place.
    SetAfterEntity(AfterEntity);
  }

  /** レーダーチャートのボタンのEnableを更新 */
  private void UpdateRadarButtonEnable() {
    // At zero points the plain stat buttons are disabled. Each WEIGHT button stays enabled while
    // pressing it would move WEIGHT toward zero, because that press refunds a point.
    bool Enable = AfterEntity.KemoPoint != 0;
    Button_HP.SetEnabled(Enable);
    Button_ATK.SetEnabled(Enable);
    Button_SPEED.SetEnabled(Enable);
    Button_WEIGHT_Minus.SetEnabled(Enable || AfterEntity.PointWeight > 0);
    Button_WEIGHT_Plus.SetEnabled(Enable || AfterEntity.PointWeight < 0);
    Button_LUCK.SetEnabled(Enable);
  }

  /** レーダーチャートを更新 */
  private void UpdateRadarChart() {

    // パラメータ取得
    float MaxHp = GM.I.GetParam("max_ball_hp");
    float MaxSpeed = GM.I.GetParam("max_ball_speed");
    float MaxLuck = GM.I.GetParam("max_ball_luck");
    float MaxWeight = GM.I.GetParam("max_ball_weight");
    float MaxAttack = GM.I.GetParam("max_ball_attack");

    float MinHp = GM.I.GetParam("min_ball_hp");
    float MinSpeed = GM.I.GetParam("min_ball_speed");
    float MinLuck = GM.I.GetParam("min_ball_luck");
    float MinWeight = GM.I.GetParam("min_ball_weight");
    float MinAttack = GM.I.GetParam("min_ball_attack");

    // パーセンテージを反映
    RadarChartPolygon.SetVolume(0, (BeforeEntity.Hp + MinHp)/MaxHp);
    // Each axis is (value + min) / max. For example, Hp 50 with min 10 and max 200 gives 0.3.
    RadarChartPolygon.SetVolume(1, (BeforeEntity.Speed + MinSpeed)/MaxSpeed);
    RadarChartPolygon.SetVolume(2, (BeforeEntity.Luck + MinLuck)/MaxLuck);
    RadarChartPolygon.SetVolume(3, (BeforeEntity.Weight + MinWeight)/MaxWeight);
    RadarChartPolygon.SetVolume(4, (BeforeEntity.Attack + MinAttack)/MaxAttack);

    // The line uses the same axis order as the polygon (0 Hp, 1 Speed, 2 Luck, 3 Weight, 4 Attack)
    // and the same formula, so before and after share one scale.
    RadarChartLine.SetVolume(0, (AfterEntity.Hp + MinHp)/MaxHp);
    RadarChartLine.SetVolume(1, (AfterEntity.Speed + MinSpeed)/MaxSpeed);
    RadarChartLine.SetVolume(2, (AfterEntity.Luck + MinLuck)/MaxLuck);
    RadarChartLine.SetVolume(3, (AfterEntity.Weight + MinWeight)/MaxWeight);
    RadarChartLine.SetVolume(4, (AfterEntity.Attack + MinAttack)/MaxAttack);

    // After the volumes are set, each chart is switched off and on again, which runs Unity's
    // OnDisable and OnEnable on it.
    RadarChartPolygon.gameObject.SetActive(false);
    RadarChartPolygon.gameObject.SetActive(true);
    RadarChartLine.gameObject.SetActive(false);
    RadarChartLine.gameObject.SetActive(true);
  }

  /** 振り分け差分を更新 */
  private void UpdateRadarPointDiff() {
    // Badges read the running diff, not the entity difference, so after ResetDiff they clear while
    // AfterEntity keeps its allocated points.
    DiffHp.SetDiff(CurrentPointDiff.Hp);
    DiffAttack.SetDiff(CurrentPointDiff.Attack);
    DiffSpeed.SetDiff(CurrentPointDiff.Speed);
    DiffWeight.SetDiff(CurrentPointDiff.Weight);
    DiffLuck.SetDiff(CurrentPointDiff.Luck);
  }

  /** 振り分け後パラメータを更新 */
  private void UpdateAfterText() {

    // The arrow and the after value appear only for stats whose value differs from BeforeEntity;
    // the text is still written when hidden.
    bool VisibleHp = BeforeEntity.Hp != AfterEntity.Hp;
    Text_HP_Pink.text = AfterEntity.Hp.ToString();
    Text_HP_Pink.gameObject.SetActive(VisibleHp);
    Arrow_HP.SetActive(VisibleHp);

    bool VisibleAtk = BeforeEntity.Attack != AfterEntity.Attack;
    Text_ATK_Pink.text = AfterEntity.Attack.ToString();
    Text_ATK_Pink.gameObject.SetActive(VisibleAtk);
    Arrow_ATK.SetActive(VisibleAtk);

    bool VisibleSpeed = BeforeEntity.Speed != AfterEntity.Speed;
    Text_SPEED_Pink.text = AfterEntity.Speed.ToString();
    Text_SPEED_Pink.gameObject.SetActive(VisibleSpeed);
    Arrow_SPEED.SetActive(VisibleSpeed);

    bool VisibleWeight = BeforeEntity.Weight != AfterEntity.Weight;
    Text_WEIGHT_Pink.text = AfterEntity.Weight.ToString();
    Text_WEIGHT_Pink.gameObject.SetActive(VisibleWeight);
    Arrow_WEIGHT.SetActive(VisibleWeight);

    bool VisibleLuck = BeforeEntity.Luck != AfterEntity.Luck;
    Text_LUCK_Pink.text = AfterEntity.Luck.ToString();
    Text_LUCK_Pink.gameObject.SetActive(VisibleLuck);
    Arrow_LUCK.SetActive(VisibleLuck);

    // OK is offered when at least one stat changed, and hidden again once every stat matches
    // BeforeEntity.
    bool Every = VisibleHp || VisibleAtk || VisibleSpeed || VisibleWeight || VisibleLuck;
    GRUtil.SafeCall(OkButtonVisibleEvent, Every);
  }

  /** ポイントの振り分けをリセット */
  public void ResetDiff() {
    // Only the badges are refreshed. AfterEntity, the chart and the OK button keep their state
    // until the next SetAfterEntity.
    CurrentPointDiff.Reset();
    UpdateRadarPointDiff();
  }

  /** 一時的な差分ポイント */
  private struct PointDiff {
    /// <summary>
    /// Signed totals in stat-point units. WEIGHT can go negative, which SetDiff shows as a down
    /// badge. The struct lives in a field, so the += in the button lambdas changes it in place.
    /// </summary>
    public int Hp;
    public int Attack;
    public int Speed;
    public int Weight;
    public int Luck;
    public void Reset() {
      this.Hp = 0;
      this.Attack = 0;
      this.Speed = 0;
      this.Weight = 0;
      this.Luck = 0;
    }
  }

}
