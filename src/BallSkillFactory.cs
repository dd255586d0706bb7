/*
 * Maps a skill entity's type to the component added to a ball object, either for play
 * (CreateSkill) or for party deployment (CreateDeploySkill). Both paths end in ConfigureBallSkill,
 * which initialises the new component from the entity and adds it to the ball's
 * BallPresenter.SkillList. It also removes the component from that list when its DeleteEvent
 * fires. Types without a dedicated component fall back to PassiveSkill in play and to
 * CommonDeploySkill at deployment. The ball object needs a BallPresenter for configuration to
 * succeed.
 */
using UnityEngine;
using System;

public class BallSkillFactory : MonoBehaviour
{
    public static AbstractBallSkill CreateSkill(SkillEffectEntity Entity, GameObject BallObject)
    {
        AbstractBallSkill Skill = null;
        switch (Entity.Type)
        {
            // These types share CommonPassiveSkill, whose Execute does nothing, so their effect
            // comes only from the factor getters inherited from PassiveSkill.
            case SkillType.Null:
            case SkillType.Damage:
            case SkillType.DeleteGimmick:
            case SkillType.DamageAnger:
            case SkillType.DamageSilence:
            case SkillType.ModeFactorAnger:
            case SkillType.ModeFactorNormal:
            case SkillType.Special:
                Skill = BallObject.AddComponent<CommonPassiveSkill>();
                break;
            case SkillType.Defense:
                Skill = BallObject.AddComponent<DefencePassiveSkill>();
                break;
            case SkillType.Speed:
                Skill = BallObject.AddComponent<SpeedActiveSkill>();
                break;
            case SkillType.Attack:
                Skill = BallObject.AddComponent<AttackPassiveSkill>();
                break;
            case SkillType.HealHp:
                Skill = BallObject.AddComponent<HealHpActiveSkill>();
                break;
            case SkillType.HealAbnormal:
                Skill = BallObject.AddComponent<HealAbnormalActiveSkill>();
                break;
            case SkillType.DirectionChange:
                Skill = BallObject.AddComponent<DirectionActiveSkill>();
                break;
            case SkillType.Warp:
                Skill = BallObject.AddComponent<WarpActiveSkill>();
                break;
            case SkillType.GimmickCreate:
                Skill = BallObject.AddComponent<GimmickCreateActiveSkill>();
                break;
            case SkillType.AddCombo:
                Skill = BallObject.AddComponent<AddComboActiveSkill>();
                break;
            case SkillType.SkillTurn:
                Skill = BallObject.AddComponent<SkillTurnActiveSkill>();
                break;
            case SkillType.Drain:
                Skill = BallObject.AddComponent<DrainPassiveSkill>();
                break;
            case SkillType.Seal:
                Skill = BallObject.AddComponent<SealActiveSkill>();
                break;
            case SkillType.PassivePoison:
                Skill = BallObject.AddComponent<PoisonPassiveSkill>();
                break;
            // Passive sleep and seal get the base PassiveSkill, with no subclass behaviour on
            // execution.
            case SkillType.PassiveSleep:
            case SkillType.PassiveSeal:
                Skill = BallObject.AddComponent<PassiveSkill>();
                break;
            // Any type not listed above, such as Poison, Sleep or SilentDefense, also becomes a
            // plain PassiveSkill.
            default:
                Skill = BallObject.AddComponent<PassiveSkill>();
                break;
        }

        ConfigureBallSkill(Entity, Skill, BallObject);

        return Skill;
    }

    /// <summary>
    /// パーティ配備時。
    /// </summary>
    public static AbstractBallSkill CreateDeploySkill(SkillEffectEntity Entity, GameObject BallObject)
    {
        AbstractBallSkill Skill = null;

        // At deployment nearly every type becomes CommonDeploySkill; only Poison and Sleep get
        // dedicated deploy components.
        switch (Entity.Type)
        {
            case SkillType.Attack:
            case SkillType.Defense:
            case SkillType.Damage:
            case SkillType.HealHp:
            case SkillType.HealAbnormal:
            case SkillType.SkillTurn:
            case SkillType.Speed:
            case SkillType.DeleteGimmick:
            case SkillType.DirectionChange:
            case SkillType.Warp:
            case SkillType.GimmickCreate:
            case SkillType.AddCombo:
            case SkillType.Drain:
            case SkillType.Seal:
            case SkillType.PassivePoison:
            case SkillType.PassiveSleep:
            case SkillType.PassiveSeal:
            case SkillType.DamageAnger:
            case SkillType.DamageSilence:
            case SkillType.ModeFactorAnger:
            case SkillType.ModeFactorNormal:
            case SkillType.Special:
                Skill = BallObject.AddComponent<CommonDeploySkill>();
                break;
            case SkillType.Poison:
                Skill = BallObject.AddComponent<PoisonDeploySkill>();
                break;
            case SkillType.Sleep:
                Skill = BallObject.AddComponent<SleepDeploySkill>();
                break;
            default:
                Skill = BallObject.AddComponent<CommonDeploySkill>();
                break;
        }

        ConfigureBallSkill(Entity, Skill, BallObject);

        return Skill;
    }

    /// <summary>
    /// Shared last step for both factory methods. Init runs before the skill is listed, so the
    /// skill already holds its entity when the list is read. The removal handler captures this ball
    /// and this skill instance.
    /// </summary>
    static void ConfigureBallSkill(SkillEffectEntity Entity, AbstractBallSkill Skill, GameObject BallObject)
    {
        Skill.Init(Entity);

        var ball = BallObject.GetComponent<BallPresenter>();
        ball.SkillList.Add(Skill);
        // Removal is driven by the skill's DeleteEvent; List.Remove drops only the first matching
        // entry.
        Skill.DeleteEvent += () => ball.SkillList.Remove(Skill);
    }
}
