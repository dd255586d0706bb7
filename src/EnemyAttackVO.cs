/*
 * Holds one enemy attack: the mode entity, type, id, attack value and percent. The constructor
 * resolves AttackId by type: for Skill it looks up comma-separated skill effect ids into
 * SkillEffectList, and for Attack it looks up a single enemy attack entity. For any other type the
 * list stays empty and AttackEntity null.
 */
using UnityEngine;
using UniRx;
using System.Collections.Generic;

/// <summary>
/// 敵キャラの攻撃情報を持つクラス
/// </summary>
public class EnemyAttackVO
{
	public EnemyModeEntity ModeEntity{ get; }
    public EnemyAttackEntity AttackEntity { get; }
    public EnemyAttackType AttackType { get; }
    public List<SkillEffectEntity> SkillEffectList { get; }
	public string AttackId { get; }
	public int Attack { get; }
	public int Percent { get; }

    public EnemyAttackVO(EnemyModeEntity Entity , int AttackType, string AttackId, int Attack, int Percent)
	{
        SkillEffectList = new List<SkillEffectEntity>();
        ModeEntity = Entity;
        // The cast accepts any integer, defined member or not.
        this.AttackType = (EnemyAttackType)AttackType;
        this.AttackId = AttackId;
		this.Attack = Attack;
		this.Percent = Percent;
        
        if (this.AttackType == EnemyAttackType.Skill)
        {
            var effectIdList = GRUtil.CommaToArrayStr(AttackId);
            for (var i = 0; i < effectIdList.Length; ++i)
            {
                SkillEffectEntity skillEffectEntity = SVC.Entity.GetSkillEffectEntity(effectIdList[i]);
                SkillEffectList.Add(skillEffectEntity);
            }
        }
        else if (this.AttackType == EnemyAttackType.Attack)
        {
            AttackEntity = SVC.Enemy.GetEnemyAttackEntity(AttackId);
        }
	}
}
