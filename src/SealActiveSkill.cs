/*
 * Attaches a PassiveSeal skill, built from a clone of this entity, to each target ball. A seal
 * effect goes under the ball's Wrapper and is destroyed when that skill is deleted.
 */
using UnityEngine;

/// <summary
/// 封印プログラム
/// </summary>
public class SealActiveSkill : ActiveSkill
{
    /// <summary
    /// 封印スキルを付与する
    /// </summary>
    /// <param name="Target">スキルターゲット</param>
	public override void Execute(GameObject Target = null)
    {
        var skillTargets = SVC.Skill.GetSkillTargets(Entity, GetComponent<BallPresenter>());
        foreach (var ball in skillTargets)
        {
            var sealEffect = Entity.Clone() as SkillEffectEntity;
            sealEffect.Type = SkillType.PassiveSeal;
            var skill = BallSkillFactory.CreateSkill(sealEffect, ball.gameObject);
            var effect = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/Particle_seal"), ball.position, Quaternion.identity);
            effect.transform.parent = ball.Find("Wrapper");
            // Plain assignment replaces any DeleteEvent handler the skill already had, unlike the
            // += used by the deploy skills.
            skill.DeleteEvent = () =>
            {
                Destroy(effect);
            };
        }
    }
}
