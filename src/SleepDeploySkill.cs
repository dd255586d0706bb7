/*
 * Sleep variant of the abnormal deploy skill. It sets the sleep projectile and hit effects and the
 * tween duration, and puts the target to sleep with a PassiveSleep skill.
 */
using UnityEngine;

public class SleepDeploySkill : AbstractAbnormalDeploySkill
{
    /// <summary>
    /// このスキルを初期化する
    /// </summary>
    /// <param name="Entity">SkillEffectEntity</param>
    public override void Init(SkillEffectEntity Entity)
    {
        base.Init(Entity);
        BulletEffect = GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/Particle_Cerulean_sleep");
        HitEffect = GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/Particle_Sleep");
        BulletSpeed = GM.I.GetParam("sleep_bullet_speed");
    }

    protected override AbstractBallSkill AddSkill(Transform ball)
    {
        var health = ball.GetComponent<BallHealth>();
        // The target must have a BallHealth. The ball is flagged asleep before the skill exists,
        // and the handler below clears the flag on deletion. The base class's effect handler,
        // added with +=, runs alongside it.
        health.IsSleeping = true;

        var effect = Entity.Clone() as SkillEffectEntity;
        effect.Type = SkillType.PassiveSleep;
        var skill = BallSkillFactory.CreateSkill(effect, ball.gameObject);
        skill.DeleteEvent += () =>
        {
            health.IsSleeping = false;
        };
        return skill;
    }
}
