/*
 * Runs the GimmickCreateGimmickSkill of gimmicks under the block whose GimmickId equals
 * FloatParam.
 */
using UnityEngine;

/// <summary>
/// ギミック生成スキルを持つギミックを発動させるプログラム
/// </summary>
public class GimmickCreateActiveSkill : ActiveSkill
{
    /// <summary
    /// ギミックIDから対象を探索し、起動させる
    /// </summary>
    /// <param name="Target">スキルターゲット</param>
    public override void Execute(GameObject Target = null)
    {
        var gimmicks = GameObject.Find("Block").GetComponent<BlockModel>().Gimmicks;
        foreach (Transform child in gimmicks.transform)
        {
            var presenter = child.Find("Wrapper").GetComponent<GimmickPresenter>();
            if (presenter.GimmickEntity.GimmickId != Entity.FloatParam)
            {
                continue;
            }
            var gimmickSkill = presenter.GetComponent<GimmickCreateGimmickSkill>();

            if (gimmickSkill == null)
            {
                // A matching gimmick without that skill ends the whole search, so matches after it
                // are not run.
                return;
            }

            gimmickSkill.Execute(null);
        }
    }
}
