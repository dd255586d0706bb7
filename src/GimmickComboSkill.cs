/*
 * Gimmick form of ComboSkill: Init looks up a skill entity from the gimmick entity's Param, and
 * any ball that touches the gimmick receives that skill through AddSkill while a text animation
 * plays.
 */
using UnityEngine;

public class GimmickComboSkill : ComboSkill
{
    protected GimmickEffectEntity GimmickEffectEntity;

    public virtual void Init(GimmickEffectEntity Entity)
    {
        GimmickEffectEntity = Entity;
        SkillEffectEntity subEntity = SVC.Entity.GetSkillEffectEntity(Entity.Param);
        this.Entity = subEntity;
    }

    public override void Execute(GameObject Target = null)
    {
        var ball = Target.GetComponent<BallPresenter>();
        if (ball == null) return;

        ShowExecuteText();
        AddSkill(Target);
    }

    void ShowExecuteText()
    {
        var animator = GetComponent<Animator>();
        if (animator == null) return;

        // The text animation lives on layer 1, so animators with a single layer skip it.
        if (animator.layerCount == 1) return;

        animator.Play("show_text", 1, 0f);
    }
}
