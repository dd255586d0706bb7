/*
 * Animates an experience panel after a reward. LevelUpStart hands the reward and the shared
 * duration to the model. The handlers set up in Bind then tween the experience text, the
 * remaining-to-next-level text and the fill gauge between pairs of values that the model emits. A
 * max-level signal from the model fixes the gauge at full and swaps the experience block for the
 * max banner. SkipAnimation sets the duration to zero, finishes every running tween and asks the
 * model to finish its own work. Subclasses decide how the two texts are drawn.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;


public abstract class AbstractLevelUpElement : MonoBehaviour {

  /** 経験値ゲージの画像（前） */
  [SerializeField] protected Image BeforeGauge;

  /** 経験値ゲージの画像（後） */
  [SerializeField] protected Image AfterGauge;

  /** 最大レベルに達した時に出るバナー */
  [SerializeField] protected GameObject LevelMaxObject;

  /** 経験値と次のレベルまでの経験値をまとめたオブジェクト */
  [SerializeField] protected GameObject ExpObject;

  /** モデル */
  [SerializeField] protected AbstractLevelUpModel Model;

  /** 経験値テキスト計算用Tween */
  private Tween ExpTween;

  /** 次のレベルまでの経験値テキスト計算用Tween */
  private Tween NextNeetExpTween;

  /** ゲージ計算用Tween */
  private Tween GaugeTween;

  /** 最大レベルであるか */
  private bool IsMax = false;

  /** うごく時間 */
  private float AnimSpeed;

  /** Awake */
  void Awake() {
    // Read once per component. SkipAnimation sets it to zero, and that zero is what later tweens
    // and later AddExp calls receive.
    AnimSpeed = GM.I.GetParam("level_up_animation_time");
  }

  /**
   * 初期化する
   */
  public virtual void Init() {
    // Only the after gauge and the texts are reset; BeforeGauge is driven solely by the model's
    // BeforeAmount stream.
    this.AfterGauge.fillAmount = 0f;
    this.ExpTextUpdate("0");
    this.NextNeedTextUpdate("0");
  }

  /**
   * メッセージ受信処理
   */
  protected virtual void Bind() {

    // 経験値が計算させる直前に最大判定であるか
    this.Model.IsMaxLevelValue.Where(isMax => isMax).Subscribe(_ => {
      // Nothing in this class clears IsMax, so once max is seen, every later experience update
      // skips the gauge tween.
      this.IsMax          = true;
      this.AfterGauge.fillAmount = 1f;
      this.ExpTextUpdate(this.Model.RewardExp.ToString());
      this.LevelMaxObject.SetActive(true);
      this.ExpObject.SetActive(false);
    });

    // 経験値が計算された通知が来たら
    this.Model.ExpSubject.Buffer(2).Subscribe(exp => {

      // 経験値コウシン

      // 前回に加算した経験値から計算する
      var initExp  = exp[0] - this.Model.PrevExp;
      // Buffer(2) groups emissions two at a time (first with second, third with fourth) as start
      // and end, both shown relative to PrevExp: with PrevExp 100 and emissions 120 and 180, the
      // text counts from 20 to 80.
      var finalExp = exp[1] - this.Model.PrevExp;

      // The int tween rounds each step for the text, and OnComplete writes the exact final number.
      ExpTween = DOTween.To(()         => initExp
          , (int n) => { this.ExpTextUpdate(n.ToString()); }
          , finalExp
          , this.AnimSpeed
      ).OnComplete(() => this.ExpTextUpdate(finalExp.ToString()));

      // 次のレベルまで必要な経験値
      var initValue  = this.Model.GetNextNeedExp() - exp[0];
      // Counts down toward the next level: if GetNextNeedExp returns 200, emissions 120 and 180
      // show 80 and then 20.
      var finalValue = this.Model.GetNextNeedExp() - exp[1];
      this.NextNeetExpTween = DOTween.To(() => initValue, (int n) => { this.NextNeedTextUpdate(n.ToString()); },
          finalValue, this.AnimSpeed
      ).OnComplete(() => this.NextNeedTextUpdate(finalValue.ToString()));

      // 最大レベルならゲージは更新しない
      if (this.IsMax) {
        // At max level both texts still animate; only the gauge stops here, keeping the full fill
        // set by the max handler.
        return;
      }

      // 経験値ゲージ更新
      var initAmount  = this.Model.GetGaugeAmount(exp[0]);
      // GetGaugeAmount turns each absolute experience value into a fill fraction, and the float
      // tween moves between the two.
      var finalAmount = this.Model.GetGaugeAmount(exp[1]);
      this.GaugeTween = DOTween.To(() => initAmount, (float n) => this.AfterGauge.fillAmount = n
          , finalAmount, this.AnimSpeed
      ).OnComplete(() => this.AfterGauge.fillAmount = finalAmount);
    });

    // ゲージを動かす（前）
    this.Model.BeforeAmount.Subscribe(amount => {
      // The before gauge follows the model at once, with no tween.
      this.BeforeGauge.fillAmount = amount;
    });
  }

  /** 経験値テキスト更新 */
  protected abstract void ExpTextUpdate(string Text);

  /** 次のレベルまで必要な経験値 */
  protected abstract void NextNeedTextUpdate(string Text);

  /**
   * レベルアップ開始
   * @param RewardExp レベルアップさせたい分の経験値
   */
  public void LevelUpStart(int RewardExp, Action AfterEvent) {

    // 経験値ゲージ加算音再生
    SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeGaugeUp);

    // 加算後の経験値をバインド
    this.Model.RewardExp = RewardExp;

    // 最大レベルであるかどうかのチェック
    if (this.Model.IsMaxLevel()) {
      // At max level the reward number is shown immediately, before AddExp starts the model's
      // update.
      ExpTextUpdate(RewardExp.ToString());
    }

    // 経験値を加算させて通知を受け取る
    this.Model.AddExp(RewardExp, AfterEvent, this.AnimSpeed);
  }

  /** タップ時の動き */
  public void SkipAnimation() {
    // While the model reports IsSkip, taps are ignored, so tweens are not killed again and
    // SkipCulc is not called twice.
    if (Model.IsSkip) return;

    // スピード
    AnimSpeed = 0.0f;

    // Tweenを終わらせる
    if (ExpTween != null) ExpTween.Kill(true);
    // The null checks cover a tap before the first pair of values has created any tween;
    // GaugeTween can also stay null when max level was reached first.
    if (NextNeetExpTween != null) NextNeetExpTween.Kill(true);
    // Killing with completion runs OnComplete, so the text and fill jump to their final values.
    if (GaugeTween != null) GaugeTween.Kill(true);

    // 処理の方
    Model.SkipCulc();
  }
}
