/*
 * Extends the enemy presenter for bosses. The HP gauge is instantiated under UICanvas together
 * with its child mode gauge. Bind adds streams that redraw the mode gauge on damage-count changes,
 * and on each mode change reconfigure the AI skill and the boss view. Buff indicators are
 * refreshed whenever the skill list count changes. During the mode-gauge tutorial phase, the mode
 * change waits for a tutorial popup while time is stopped.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// ボスのプレゼンター
/// </summary>
public class BossPresenter : EnemyPresenter
{
	// フィールド
	[SerializeField] GameObject HpObject;

	// 変数
	ModeGauge ModeGauge;

	/// <summary>
	/// HPゲージの初期化
	/// </summary>
	protected override void InitHpGauge()
	{
		// 親要素はUICanvasを規定
		Transform parent = GameObject.Find("UICanvas").transform;
		// Needs an object named UICanvas; GameObject.Find returns null otherwise, and reading
		// .transform then throws.
		this.HpGauge = GameObject.Instantiate(this.HpObject, parent).GetComponent<HpGauge>();
		// The mode gauge is the child named "Mode" of the instantiated HP gauge.
		this.ModeGauge = this.HpGauge.transform.Find("Mode").GetComponent<ModeGauge>();
	}

	/// <summary>
	/// バインド
	/// </summary>
	protected override void Bind()
	{
		base.Bind();
		var bossView = this.GetComponent<BossView>();

		// Damage-count changes do not redraw the gauge while the mode is Silence.
		this.EnemyMode.ReactiveDamageCount
			.Where(_ => !(this.EnemyMode.Mode.Value == EnemyAttackMode.Silence))
			.Subscribe(count => {
				this.ModeGauge.OnHpChanged(count, this.EnemyMode.GetMaxCount(), this.EnemyMode.Mode.Value);
			})
			.AddTo(this);

		this.EnemyMode.Mode
			.Subscribe(mode => {
				// Bundles the mode-change work so it can run at once or be deferred. It redraws
				// the gauge without animation, refreshes indicators, reconfigures the AI skill
				// without a turn reset, updates damage cut and switches the view.
				var modeEvent = new Action(() => {
					this.ModeGauge.OnHpChanged(this.EnemyMode.DamageCount, this.EnemyMode.GetMaxCount(), mode, IsAnim: false);
					this.UpdateModeInfo();
					this.AIDirector.AI.UpdateSkillUsable(mode, false);
					this.UpdateModeDamageCutSkill(mode);
					bossView.OnChangeEnemyMode(mode);
				});

				// In the tutorial phase, the phase advances to Result and time stops immediately.
				// Restarting time and the bundled work run only in the popup callback.
				if(SVC.Tutorial.MainPhase == MainTutorialPhase.ModeGauge) {
					SVC.Tutorial.ShowTutorialPopup(() => {
						SVC.Block.IsTimeStop = false;
						modeEvent();
					});

					// PhaseをResultに設定
					SVC.Tutorial.ProceedTutorial(MainTutorialPhase.Result);
					
					// タイムストップ
					SVC.Block.IsTimeStop = true;
				} else {
					modeEvent();
				}
			})
			.AddTo(this);

		// スキル数の変化を反映
		Observable.EveryUpdate()
			.Select(_ => this.SkillList.Count)
			.DistinctUntilChanged()
			.Subscribe(_ =>
				{
					// SkillList.Count is sampled every frame, and DistinctUntilChanged lets only
					// changes of the count through.
					this.UpdateModeInfo();
				})
			.AddTo(this);
	}

	/// <summary>
	/// ゲージブーストダウンの表示を更新する
	/// </summary>
	private void UpdateModeInfo()
	{
		// The damage rate sums anger and silence damage factors, and the increase rate sums anger
		// and normal mode factors. A negative increase rate shows increase-down, a positive one
		// shows decrease-up, and zero shows neither.
		var damageRate = this.GetComponents<PassiveSkill>().Sum(skill => skill.GetDamageAngerFactor(this));
		damageRate += this.GetComponents<PassiveSkill>().Sum(skill => skill.GetDamageSilenceFactor(this));

		var increaseRate = this.GetComponents<PassiveSkill>().Sum(skill => skill.GetModeFactorAngerFactor(this));
		increaseRate += this.GetComponents<PassiveSkill>().Sum(skill => skill.GetModeFactorNormalFactor(this));

		this.ModeGauge.SetActiveDamageUp(damageRate > 0);
		this.ModeGauge.SetActiveDecreaseUp(increaseRate > 0);
		this.ModeGauge.SetActiveIncreaseDown(increaseRate < 0);
	}
}
