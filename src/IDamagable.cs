using UnityEngine;

/// <summary>
/// ダメージを受けるオブジェクト
/// </summary>
public interface IDamagable
{
    /// <summary>
    /// ダメージを受ける
    /// </summary>
    /// <param name="Damage">ダメージ数</param>
    /// <param name="Obj">Attackerのオブジェクト。</param>
    /// <param name="Type">Damage Type.</param>
    void TakeDamage(int Damage, GameObject Obj, DamageType Type = DamageType.Normal);
}
