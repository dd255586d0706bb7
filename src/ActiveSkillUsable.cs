/*
 * Tracks an active skill's cooldown in turns and runs the skill through a cutin. Init loads the
 * skill data and, unless TurnReset is false, sets Turn to the skill's turn count; UpdateTurn
 * counts it down. Once Turn is 0 or below, ToggleUseActiveSkill may mark the skill ready.
 * ExecuteActiveSkill plays a cutin whose end callback deploys the skill effects or attack, and
 * EndActiveSkill restarts the cooldown if the skill was ready.
 */
using System;
using UnityEngine;

public class ActiveSkillUsable : AbstractTurnUpdatable
{
	public ActiveSkillVO ActiveSkillInfo { get; private set; }

	public bool IsReadyActiveSkill { get; set; } //アクティブスキル準備可能か

	[SerializeField]
	GameObject CutinObject;

	public void Init (string ActiveSkillId, int SkillLevel, bool TurnReset = true)
	{
		var Row = SVC.Entity.GetActiveSkill(ActiveSkillId);
		ActiveSkillInfo = new ActiveSkillVO (Row, SkillLevel);
		if (TurnReset) {
			Turn = ActiveSkillInfo.Turn;
		}

		IsReadyActiveSkill = false;
	}

	public override void UpdateTurn ()
	{
		// Because of this early return, Turn stays at 0 until EndActiveSkill or Init sets it
		// again.
		if (Turn == 0) {
			// ターン0は未使用中を表すので、ターンは減らさない
			return;
		}
		base.UpdateTurn ();
	}

	/// <summary>
	/// ターンが0になったときのスキル発動可能タイミング
	/// </summary>
	public override void ExcuteTurn ()
	{
		IsReadyActiveSkill = false;
		GetComponent<BallView> ().AvailableActiveSkill (IsReadyActiveSkill);
	}

	public void ToggleUseActiveSkill ()
	{
		if (!CanExecuteActiveSkill ())
			return;

		// 未発動、発動チェンジのトグル
		IsReadyActiveSkill = !IsReadyActiveSkill;
		GetComponent<BallView> ().AvailableActiveSkill (IsReadyActiveSkill);
	}

	public void ExecuteActiveSkill (Action CutinAfterEvent, Action SkillAfterEvent = null)
	{
		SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE (ResourcesData.SeCutinSkill, false);
		var Cutin = Instantiate (CutinObject).GetComponent<CutinSkill> ();
		var BallPresenter = GetComponent<BallPresenter> ();
		Cutin.Init (BallPresenter.BallEntity, BallPresenter.BallType);
		// All skill work waits in this callback, so nothing is deployed until the cutin invokes
		// AutoDestroyEvent.
		Cutin.AutoDestroyEvent = () => {
			var BallView = GetComponent<BallView> ();
			BallView.ShowSkillTrail ();
			BallView.OnChangeActiveSkillEffect (false);
			GRUtil.SafeCall (CutinAfterEvent);

			if (ActiveSkillInfo.AttackType == EnemyAttackType.Skill) {
				for ( int i = 0 ; i < ActiveSkillInfo.SkillEffectList.Count ; i++ ) {
					var ActiveSkill = BallSkillFactory.CreateDeploySkill (ActiveSkillInfo.SkillEffectList [i], gameObject);
					// SkillAfterEvent is attached to the last effect only; with three effects,
					// only the third runs it.
					if ( i == ActiveSkillInfo.SkillEffectList.Count - 1 ) {
						ActiveSkill.AfterEvent += SkillAfterEvent;
					}
					ActiveSkill.Execute ();
				}
			} else if (ActiveSkillInfo.AttackType == EnemyAttackType.Attack) {
				var ActiveAttack = AttackSkillFactory.CreateSkill (ActiveSkillInfo.AttackVO, gameObject);
				ActiveAttack.AfterEvent += SkillAfterEvent;
				ActiveAttack.Execute ();
			}

			AddSpecialSkill ();
		};
	}

	void AddSpecialSkill ()
	{
		var entity = new SkillEffectEntity ();
		entity.Type = SkillType.Special;
		entity.Param = GM.I.GetParam ("special_skill_factor").ToString ("R");
		entity.Turn = 1;

		BallSkillFactory.CreateSkill (entity, gameObject);
	}

	public bool CanExecuteActiveSkill ()
	{
		// Turn at 0 or below means the cooldown is over.
		return Turn <= 0;
	}

	public void EndActiveSkill ()
	{
		if (!IsReadyActiveSkill) {
			return;
		}
		var BallHealth = GetComponent<BallHealth> ();

		IsReadyActiveSkill = false;
		Turn = ActiveSkillInfo.Turn;
		var View = GetComponent<BallView> ();
		View.OnResetActiveSkill ();
	}
}
