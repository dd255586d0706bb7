/*
 * Deals Damage to any object carrying an IDamagable component when this object collides with it or
 * enters its trigger; subclasses override Attack to add conditions.
 */
using UnityEngine;

public class HitAttakcer : MonoBehaviour, IAttack
{
    public virtual int Damage { get; set; }

    /// <summary>
    /// ダメージを与える処理
    /// </summary>
    public virtual void Attack(GameObject Target)
    {
        var damagable = Target.GetComponent<IDamagable>();
        if (damagable == null)
        {
            return;
        }
        damagable.TakeDamage(Damage, gameObject);
    }

    protected virtual void OnCollisionEnter2D(Collision2D col)
    {
        Attack(col.gameObject);
    }

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        Attack(col.gameObject);
    }
}
