/// <summary>
/// 攻撃-/どちらかのモード状態で使用可能
/// スキル-/通常モードでしか使用できない
/// スキルは発射するその場で表示
/// </summary>
public enum EnemyAttackType
{
    /// <summary>
    /// Skill is 0 and Attack is 1.
    /// </summary>
    Skill,
    Attack
}
