/// <summary>
/// 敵の攻撃モード
/// おこ、待機、静か
/// </summary>
public enum EnemyAttackMode
{
    Normal,
    Anger,
    Silence,
    /// <summary>
    /// Max equals the count of modes before it (3), so keep it last.
    /// </summary>
    Max
}
