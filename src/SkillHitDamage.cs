/*
 * Skill hit that applies its Damage as Normal damage to the target's IDamagable. Attack simply
 * forwards to Execute, and targets without IDamagable are ignored.
 */
using UnityEngine;

using UniRx;

public class SkillHitDamage : HitAttakcer, ISkill
{
    public void Init(int Damage)
    {
        this.Damage = Damage;
    }

    public override void Attack(GameObject Target)
    {
        Execute(Target);
    }
    
    public virtual void Execute(GameObject Target = null)
    {
        // IDamagableを持ってるやつがスキルの対象
        IDamagable damagable = Target.GetComponent<IDamagable>();
        if (damagable == null) return;
        Target.GetComponent<IDamagable>().TakeDamage(Damage, gameObject, DamageType.Normal);
    }
}
