/*
 * Looks up a second skill entity by Param, attaches it to the same ball as a ComboSkill and
 * registers it in the presenter's SkillList.
 */
using UnityEngine;

public class AddComboActiveSkill : ActiveSkill
{
    public override void Execute(GameObject Target = null)
    {
        var entity = SVC.Entity.GetSkillEffectEntity(Entity.Param);
        var addition = gameObject.AddComponent<ComboSkill>();
        addition.Init(entity);
        GetComponent<BallPresenter>().SkillList.Add(addition);
    }
}
