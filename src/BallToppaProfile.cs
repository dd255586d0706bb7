/*
 * Shows what one more limit break gives a ball: the max level at Toppa + 1, and a blink animation
 * from the current stage to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BallToppaProfile : BaseBallProfile {

  /** 突破後のレベル上限 */
  [SerializeField] private TextMeshProUGUI Text_LevelLimit;

  /** アニメーション */
  [SerializeField] private RankAnimatorElement Toppa;

  //==== 初期化関数 ====

  /**
   * 初期化
   */
  public override void Init(PlayerBallEntity Entity) {
    base.Init(Entity);

    var levelLimit = SVC.Ball.GetMaxLevel(Entity, Entity.Toppa + 1).ToString();

    this.Text_LevelLimit.text = levelLimit;

    this.Toppa.SetBlinkAnimator(Entity.Toppa, Entity.Toppa + 1);
  }
}
