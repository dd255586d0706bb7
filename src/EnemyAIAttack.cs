
/// <summary>
/// エネミー攻撃を行う処理
/// </summary>
public class EnemyAIAttack : AbstractEnemyAI
{
	/// <summary>
	/// エネミー実行
	/// </summary>
	public override void Execute(UnityEngine.GameObject Target = null)
	{
		// The start event fires before either branch.
		GRUtil.SafeCall(this.ActionStartEvent);

		if (this.SkillUsable.CanExecuteActiveSkill())
		{
			// アクティブスキル発動
			this.SkillUsable.ToggleUseActiveSkill();
			// The skill path ignores the attack list and hands ActionEndEvent to the skill as its
			// second argument.
			this.SkillUsable.ExecuteActiveSkill(null, this.ActionEndEvent);
		}
		else
		{
			//エネミーのモードに一致するAttackListを取得
			var mode = this.GetComponent<EnemyMode>().Mode.Value;
			
			//確率テーブルに基づき、何番目の攻撃パターンを行うか決定
			var index = SVC.Enemy.GetSkillIndexByLottery(this.AttackListDic[mode]);
			// The index is drawn from the current mode's list. A mode without a list throws
			// KeyNotFoundException.
			var AttackEntity = this.AttackListDic[mode][index];

			//攻撃タイプによって処理を分ける
			if(AttackEntity.AttackType == EnemyAttackType.Skill)
			{
				for(int i = 0; i < AttackEntity.SkillEffectList.Count; i++)
				{
					var skill = BallSkillFactory.CreateDeploySkill(AttackEntity.SkillEffectList[i], this.gameObject);

					//一番最後のスキルは検知用に終了後の処理を登録
					if(i == AttackEntity.SkillEffectList.Count -1)
					{
						// Only the last deployed skill reports the end. With three effects, just
						// the third triggers ActionEndEvent.
						skill.AfterEvent += this.ActionEndEvent;
					}
					skill.Execute();
				}
			}
			else if (AttackEntity.AttackType == EnemyAttackType.Attack)
			{
				var skill = AttackSkillFactory.CreateSkill(AttackEntity, this.gameObject);
				// Attack types other than Skill and Attack execute nothing and never raise
				// ActionEndEvent.
				skill.AfterEvent += this.ActionEndEvent;
				skill.Execute();
			}
		}
	}
}
