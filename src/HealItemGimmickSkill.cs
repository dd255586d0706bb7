/*
 * Heal item gimmick: only allied balls trigger it. After the emphasised grant of its skill it
 * destroys its parent object.
 */
using UnityEngine;


public class HealItemGimmickSkill : GimmickEmphasisSkill
{
    public override void Init(GimmickEffectEntity Entity, bool IsSlowdown = true)
    {
        base.Init(Entity, IsSlowdown);
    }

    /// <summary>
    /// 味方にのみ反応する
    /// </summary>
    public override void Execute(GameObject Target = null)
    {
        var ally = Target.GetComponent<AllyPresenter>() != null;
        if (!ally)
        {
            return;
        }

        base.Execute(Target);
    }

    protected override void EmphasisExecute(GameObject Target = null)
    {
        base.EmphasisExecute(Target);

        Destroy(transform.parent.gameObject);
    }
}
