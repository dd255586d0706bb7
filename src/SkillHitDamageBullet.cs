/*
 * Bullet variant of the damage skill that only hurts targets carrying an AllyPresenter, and
 * requires an Animator on the same object.
 */
using UnityEngine;

using UniRx;

[RequireComponent(typeof(Animator))]
public class SkillHitDamageBullet : SkillHitDamage
{
    public override void Attack(GameObject Target)
    {
        Execute(Target);
    }

    public override void Execute(GameObject Target = null)
    {
        // BulletであるスキルはAllyにダメージを与える
        AllyPresenter com = Target.GetComponent<AllyPresenter>();
        // Non-ally targets are skipped, so bullets pass over enemies and gimmicks.
        if ( com == null ) { return; }
        IDamagable AllyDamagable = Target.GetComponent<IDamagable>();
        if ( AllyDamagable == null ) return;
        AllyDamagable.TakeDamage(Damage, gameObject, DamageType.Normal);
    }
}
