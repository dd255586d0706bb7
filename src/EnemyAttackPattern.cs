/// <summary>
/// 敵の攻撃パターン
/// </summary>
public enum EnemyAttackPattern
{
    /// <summary>
    /// 全体攻撃
    /// </summary>
    ShockWave,
    /// <summary>
    /// 縦1列攻撃
    /// </summary>
    Direct,
    /// <summary>
    /// Xマーク攻撃
    /// </summary>
    X,
    /// <summary>
    /// 十字攻撃
    /// </summary>
    Cross,
    /// <summary>
    /// 縦2列攻撃
    /// </summary>
    Vertical,
    /// <summary>
    /// 横2列攻撃
    /// </summary>
    Horizontal,
    /// <summary>
    /// ＊マーク攻撃
    /// </summary>
    Asterisk,
    /// <summary>
    /// その他の打てない形
    /// </summary>
    Three,
}
