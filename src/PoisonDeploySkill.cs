/*
 * Poison variant of the abnormal deploy skill. It sets the poison projectile and hit effects and
 * the tween duration, and turns arrivals into a PassivePoison skill.
 */
using UnityEngine;

public class PoisonDeploySkill : AbstractAbnormalDeploySkill
{
    /// <summary>
    /// このスキルを初期化する
    /// </summary>
    /// <param name="Entity">SkillEffectEntity</param>
    public override void Init(SkillEffectEntity Entity)
    {
        base.Init(Entity);
        BulletEffect = GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/Particle_Cerulean_poison");
        HitEffect = GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/Particle_Poison");
        BulletSpeed = GM.I.GetParam("poison_bullet_speed");
    }

    protected override AbstractBallSkill AddSkill(Transform ball)
    {
        // Cloning leaves this skill's own Entity unchanged when the type is switched to
        // PassivePoison.
        var effect = Entity.Clone() as SkillEffectEntity;
        effect.Type = SkillType.PassivePoison;
        var skill = BallSkillFactory.CreateSkill(effect, ball.gameObject);
        return skill;
    }
}
