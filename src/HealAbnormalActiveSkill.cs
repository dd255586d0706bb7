/*
 * Removes the abnormal passive skills that GetAbnormalSkillList picks from this ball. The recovery
 * effect plays only when there is something to remove.
 */
using System.Linq;
using UnityEngine;

/// <summary
/// 異常STATUS回復プログラム
/// </summary>
public class HealAbnormalActiveSkill : ActiveSkill
{
    /// <summary
    /// 異常Statusを回復する 
    /// </summary>
    /// <param name="Target">スキルターゲット</param>
	public override void Execute(GameObject Target = null)
    {
        var result = SVC.Skill.GetAbnormalSkillList(GetComponents<PassiveSkill>().ToList());

        if (result.Count == 0)
        {
            return;
        }

        Instantiate(GRResourceCommon.Load<UnityEngine.Object>("Prefabs/Scene/Ingame/Effect/Particle_Recovery"), transform.position, Quaternion.identity, transform);
        result.ForEach((PassiveSkill skill) =>
        {
            // DeleteSkill raises each skill's DeleteEvent, so each one can clear its own effect or
            // state.
            skill.DeleteSkill();
        });
    }
}
