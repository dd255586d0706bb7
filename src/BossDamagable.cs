/*
 * Makes a boss fill its mode gauge from damage. Start hooks TakeModeDamage onto DamageEvent, which
 * scales each hit by passive-skill factors found on the damaging object and adds the result to
 * EnemyMode.DamageCount.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ボスダメージ処理
/// </summary>
public class BossDamagable : BallDamagable
{
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
		// ダメージを受けた際にゲージを貯める処理を登録
		this.DamageEvent += (int damage, GameObject obj) => { this.TakeModeDamage(damage, obj); };
	}

	/// <summary>
	/// ダメージをゲージに蓄積する
	/// </summary>
	/// <param name="Damage"></param>
	/// <param name="Obj"></param>
	private void TakeModeDamage(int Damage, GameObject Obj)
	{
		// バフの発動確認
		float buffRate = 0;
		// Buffs are read from the damage source, but each factor is evaluated against this boss's
		// BallPresenter.
		List<PassiveSkill> buffList = Obj.GetComponents<PassiveSkill>().ToList();
		foreach (var buff in buffList)
		{
			if (null == buff) continue;
			buffRate += buff.GetModeFactorAngerFactor(GetComponent<BallPresenter>());
			// Anger and normal factors are summed. For example, 0.2 and -0.1 give 0.1, so a
			// 50-damage hit adds (int)(50 * 1.1) = 55, truncated toward zero.
			buffRate += buff.GetModeFactorNormalFactor(GetComponent<BallPresenter>());
		}

		// ゲージ量の増加
		this.GetComponent<EnemyMode>().DamageCount += (int)(Damage * (1f + buffRate));
	}
}
