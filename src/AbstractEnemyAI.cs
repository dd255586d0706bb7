/*
 * Base for enemy behaviours. Init reads up to three mode IDs from the enemy entity and turns each
 * mode's comma-separated attack columns into a list of EnemyAttackVO, stored by mode. It then
 * fetches the ActiveSkillUsable component and configures it from the first entry of the current
 * mode's list. Subclasses implement Execute using AttackListDic and SkillUsable. UpdateSkillUsable
 * can be called again on mode changes, so Init must run first to fill the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// エネミー行動の抽象クラス
/// </summary>
public abstract class AbstractEnemyAI : MonoBehaviour, ISkill
{
	/// <summary>
	/// 攻撃パターンリストルール用辞書
	/// </summary>
	protected Dictionary<EnemyAttackMode, List<EnemyAttackVO>> AttackListDic;

	/// <summary>
	/// アクティブスキル発動クラス
	/// </summary>
	protected ActiveSkillUsable SkillUsable;

	/// <summary>
	/// ゲーム開始時の初期化
	/// </summary>
	/// <param name="Entity">エネミーエンティティ</param>
	public virtual void Init(EnemyEntity Entity)
	{
		// A new dictionary on each Init drops any lists built by an earlier call.
		this.AttackListDic = new Dictionary<EnemyAttackMode, List<EnemyAttackVO>>();
		this.AddAttackList(EnemyAttackMode.Normal, Entity.NormalId);
		this.AddAttackList(EnemyAttackMode.Anger, Entity.AngerId);
		this.AddAttackList(EnemyAttackMode.Silence, Entity.SilenceId);

		this.SkillUsable = this.GetComponent<ActiveSkillUsable>();
		var mode = this.GetComponent<EnemyMode>().Mode.Value;
		// TurnReset is true on first setup. The current mode must have a list, because
		// UpdateSkillUsable indexes the dictionary directly.
		this.UpdateSkillUsable(mode, true);
	}

	/// <summary>
	/// 攻撃パターンリストに追加
	/// </summary>
	/// <param name="Mode">エネミーモード</param>
	/// <param name="ModeId">エネミーモードID</param>
	private void AddAttackList(EnemyAttackMode Mode, int ModeId)
	{
		// ID 0 means the mode is absent, so no key is added. A later lookup of that mode in
		// AttackListDic throws KeyNotFoundException.
		if(ModeId == 0)
		{
			return;
		}

		var entity = SVC.Entity.GetEnemyModeEntity(ModeId);
		this.AttackListDic[Mode] = new List<EnemyAttackVO>();

		//カンマ区切りを分解
		var types = GRUtil.CommaToArray(entity.AttackType);
		var ids = GRUtil.CommaToArrayStr(entity.AttackId);
		var counts = GRUtil.CommaToArray(entity.Attack);
		var percents = GRUtil.CommaToArray(entity.Percent);

		// The four arrays are read in parallel by index, bounded by types.Length. For example,
		// types "1,2", ids "a,b", counts "3,1" and percents "70,30" give two entries. A shorter
		// array raises IndexOutOfRangeException.
		for(int i = 0; i < types.Length; i++)
		{
			var vo = new EnemyAttackVO(entity, types[i], ids[i], counts[i], percents[i]);
			this.AttackListDic[Mode].Add(vo);
		}
	}

	/// <summary>
	/// アクティブスキル設定の更新
	/// </summary>
	/// <param name="Mode">エネミーモード</param>
	/// <param name="TurnReset">ターンをリセットするか</param>
	public void UpdateSkillUsable(EnemyAttackMode Mode, bool TurnReset)
	{
		// Key and level come from the first entry. Every entry of a list was built from the same
		// mode entity, so index 0 stands for the whole mode. An empty list throws here.
		string skillKey = this.AttackListDic[Mode][0].ModeEntity.SkillActiveKey;
		int skillLevel = this.AttackListDic[Mode][0].ModeEntity.SkillLevel;
		this.SkillUsable.Init(skillKey, skillLevel, TurnReset);
	}

	/// <summary>
	/// Calls to this method are compiled only when UNITY_EDITOR is defined.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	private void CommaValidate(int[] AttackTypes, string[] AttackId, int[] Attack, int[] Percent, int ModeId)
	{
		if((AttackTypes.Length == AttackId.Length) && (AttackId.Length == Attack.Length) && (Attack.Length == Percent.Length)) {
			return;
		}
	}

	/// <summary>
	/// エネミーの攻撃を実行する
	/// </summary>
	/// <param name="Target">ターゲットオブジェクト</param>
	public abstract void Execute(GameObject Target = null);
	
	/// <summary>
	/// スキル開始前のアクション
	/// </summary>
	public virtual Action ActionStartEvent { get; set; }

	/// <summary>
	/// スキル終了後のアクション
	/// </summary>
	public virtual Action ActionEndEvent { get; set; }
}
