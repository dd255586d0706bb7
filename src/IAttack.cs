using UnityEngine;

/// <summary>
/// 攻撃
/// </summary>
public interface IAttack
{
    /// <summary>
    /// 攻撃力
    /// </summary>
    int Damage { get; set; }

    /// <summary>
    /// 攻撃
    /// </summary>
    void Attack(GameObject Target);
}
