/*
 * Applies damage by subtracting it from the sibling CharaHealth's Hp, doing nothing while either
 * invincibility flag is set; the health component is looked up once and cached.
 */
using UnityEngine;

public class CharaDamagable : MonoBehaviour, IDamagable
{
	CharaHealth _SelfHealth;

	CharaHealth SelfHealth {
		get {
			return _SelfHealth != null ? _SelfHealth : _SelfHealth = GetComponent<CharaHealth> ();
		}
	}

	public virtual void TakeDamage (int Damage, GameObject Obj, DamageType Type = DamageType.Normal)
	{
		if (SelfHealth.IsMuteki || SelfHealth.IsForceMuteki)
			return;

		SelfHealth.Hp -= Damage;
	}
}
