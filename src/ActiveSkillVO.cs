/*
 * Builds an enemy's active skill for one skill level from a SkillActiveEntity by reading that
 * level's turn, attack-type string and effect string. The type string is parsed to an
 * EnemyAttackType. For Skill, each comma-separated effect id is looked up into SkillEffectList.
 * For Attack, the effect string is used as an enemy mode id, and that mode's attack data is
 * wrapped in an EnemyAttackVO. The two validation methods only try-parse the same strings, and
 * calls to them are kept only when UNITY_EDITOR is defined.
 */
using System.Diagnostics;
using System.Collections.Generic;

/// <summary>
/// 敵キャラの発動スキル情報を持つクラス
/// </summary>
public class ActiveSkillVO 
{
	/// <summary>
	/// The chosen level's turn value, or 0 for a level outside 1 to 5.
	/// </summary>
	public int Turn { get; }
	public EnemyAttackType AttackType { get; }
	public List<SkillEffectEntity> SkillEffectList { get; }
	public EnemyAttackVO AttackVO { get; }

	public ActiveSkillVO(SkillActiveEntity Entity, int SkillLevel)
	{
		SkillEffectList = new List<SkillEffectEntity>();
        // For levels outside 1 to 5 TypeId stays empty, so the int.Parse after the switch throws a
        // FormatException.
        string TypeId = string.Empty;
        string EffectId = string.Empty;
        // The level selects one column set; for example, level 3 reads Turn3, AttackType3 and
        // Effects3.
        switch(SkillLevel)
        {
            case 1:
                Turn = Entity.Turn1;
                TypeId = Entity.AttackType1;
                EffectId = Entity.Effects1;
                break;
            case 2:
                Turn = Entity.Turn2;
                TypeId = Entity.AttackType2;
                EffectId = Entity.Effects2;
                break;
            case 3:
                Turn = Entity.Turn3;
                TypeId = Entity.AttackType3;
                EffectId = Entity.Effects3;
                break;
            case 4:
                Turn = Entity.Turn4;
                TypeId = Entity.AttackType4;
                EffectId = Entity.Effects4;
                break;
            case 5:
                Turn = Entity.Turn5;
                TypeId = Entity.AttackType5;
                EffectId = Entity.Effects5;
                break;
            default:
                Turn = 0;
                EffectId = string.Empty;
                break;
        }

        // TypeId must be an integer string. The cast does not check that the number is a defined
        // EnemyAttackType, and a type other than Skill or Attack leaves SkillEffectList
        // empty and AttackVO null.
        AttackType = (EnemyAttackType)(int.Parse(TypeId));
        if(AttackType == EnemyAttackType.Skill)
        {
            // 変にキャッシュすると死ぬ可能性あるのでキャッシュしない
            var effectIdList = GRUtil.CommaToArrayStr(EffectId);
            // Each id from EffectId is looked up in order, so SkillEffectList keeps the order of
            // the comma list.
            for(var i=0; i<effectIdList.Length; ++i)
            {
                SkillEffectEntity skillEffectEntity = SVC.Entity.GetSkillEffectEntity(effectIdList[i]);
                SkillEffectList.Add(skillEffectEntity);
            }
        }
        else if (AttackType == EnemyAttackType.Attack)
        {
            // Here EffectId must parse as an integer mode id, and the mode's Attack and Percent
            // strings must parse too. TypeId is passed again, so the new EnemyAttackVO also sees
            // Attack and looks up its attack entity by ModeEntity.AttackId.
            EnemyModeEntity ModeEntity = SVC.Entity.GetEnemyModeEntity(int.Parse(EffectId));
            AttackVO = new EnemyAttackVO(ModeEntity, int.Parse(TypeId), ModeEntity.AttackId, int.Parse(ModeEntity.Attack), int.Parse(ModeEntity.Percent));
        }
	}

    /// <summary>
    /// Try-parses EffectId and takes no action when parsing fails.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    void TypeValidate(SkillActiveEntity Entity, string EffectId)
    {
        int TypeInt;
        if (!int.TryParse(EffectId, out TypeInt))
        {
        }
    }

    /// <summary>
    /// Checks the same two mode strings that the Attack branch of the constructor passes to
    /// int.Parse.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    void AttackValidate(SkillActiveEntity SkillEntity, EnemyModeEntity ModeEntity)
    {
        int AttackInt;
        if (!(int.TryParse(ModeEntity.Attack, out AttackInt)))
        {
        }

        int PercentInt;
        if (!(int.TryParse(ModeEntity.Percent, out PercentInt)))
        {
        }
    }
}
