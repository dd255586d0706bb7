/*
 * Passive ball skill that mostly exposes its entity's FloatParam as a factor for calculations.
 * Each getter returns the factor only when the entity type matches and 0 otherwise. The anger,
 * silence and mode getters also require the target to be a boss in the matching attack mode. Init
 * can also set IsForever.
 */
using System;
using UnityEngine;
using UniRx;

public class PassiveSkill : AbstractBallSkill
{
    public float GetAttackFactor()
    {
        if (Entity.Type != SkillType.Attack)
        {
            return 0.0f;
        }

        return Entity.FloatParam;
    }

    /// <summary>
    /// The damage factor also requires IsSkillTarget to accept this pair of balls.
    /// </summary>
    public float GetDamageFactor(BallPresenter SelfBall, BallPresenter TargetBall)
    {
        if (Entity.Type != SkillType.Damage)
        {
            return 0.0f;
        }

        if (!SVC.Skill.IsSkillTarget(Entity, SelfBall, TargetBall))
        {
            return 0.0f;
        }

        return Entity.FloatParam;
    }

    /// <summary>
    /// Unlike GetDamageFactor, the special factor ignores both balls.
    /// </summary>
    public float GetSpecialDamageFactor(BallPresenter SelfBall, BallPresenter TargetBall)
    {
        if (Entity.Type != SkillType.Special)
        {
            return 0.0f;
        }

        return Entity.FloatParam;
    }

    public float GetDefenseFactor()
    {
        if (Entity.Type != SkillType.Defense)
        {
            return 0.0f;
        }

        return Entity.FloatParam;
    }

    public float GetSilentDefenseFactor()
    {
        if (Entity.Type != SkillType.SilentDefense)
        {
            return 0.0f;
        }

        return Entity.FloatParam;
    }

    /// <summary>
    /// Other types get a one-element array holding 0. DeleteGimmick gets ids parsed from the
    /// comma-separated Range through GRUtil.CommaToArray.
    /// </summary>
    public int[] GetDeleteGimmickIds()
    {
        if (Entity.Type != SkillType.DeleteGimmick)
        {
            return new int[1];
        }

        return GRUtil.CommaToArray(Entity.Range);
    }

    /// <summary>
    /// True only for SkillType.Seal; ComboSkill uses it to block spreading.
    /// </summary>
    public bool IsSealPassiveSkill()
    {
        if (Entity.Type != SkillType.Seal)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The boss is found through a BossPresenter on the target; targets without one give 0.
    /// </summary>
    public float GetDamageAngerFactor(BallPresenter TargetBall)
    {
        if (Entity.Type != SkillType.DamageAnger)
        {
            return 0.0f;
        }

        var boss = TargetBall.GetComponent<BossPresenter>();
        if (boss == null)
        {
            return 0.0f;
        }

        if (boss.EnemyMode.Mode.Value != EnemyAttackMode.Anger)
        {
            return 0.0f;
        }

        return Entity.FloatParam;
    }

    public float GetDamageSilenceFactor(BallPresenter TargetBall)
    {
        if (Entity.Type != SkillType.DamageSilence)
        {
            return 0.0f;
        }

        var boss = TargetBall.GetComponent<BossPresenter>();
        if (boss == null)
        {
            return 0.0f;
        }

        if (boss.EnemyMode.Mode.Value != EnemyAttackMode.Silence)
        {
            return 0.0f;
        }

        return Entity.FloatParam;
    }

    /// <summary>
    /// Same type-and-mode test as GetDamageAngerFactor, applied to the ModeFactorAnger type.
    /// </summary>
    public float GetModeFactorAngerFactor(BallPresenter TargetBall)
    {
        if (Entity.Type != SkillType.ModeFactorAnger)
        {
            return 0.0f;
        }

        var boss = TargetBall.GetComponent<BossPresenter>();
        if (boss == null)
        {
            return 0.0f;
        }

        if (boss.EnemyMode.Mode.Value != EnemyAttackMode.Anger)
        {
            return 0.0f;
        }

        return Entity.FloatParam;
    }

    /// <summary>
    /// Matches only a boss in Normal attack mode.
    /// </summary>
    public float GetModeFactorNormalFactor(BallPresenter TargetBall)
    {
        if (Entity.Type != SkillType.ModeFactorNormal)
        {
            return 0.0f;
        }

        var boss = TargetBall.GetComponent<BossPresenter>();
        if (boss == null)
        {
            return 0.0f;
        }

        if (boss.EnemyMode.Mode.Value != EnemyAttackMode.Normal)
        {
            return 0.0f;
        }

        return Entity.FloatParam;
    }

    public virtual void Init(SkillEffectEntity Entity, bool IsForever = false)
    {
        base.Init(Entity);
        this.IsForever = IsForever;
    }
}
