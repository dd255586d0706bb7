/// <summary>
/// 敵のAIのタイプ(それぞれで仕様が異なる)
/// </summary>
public enum EnemyAIType
{
    /// <summary>
    /// 矢印
    /// </summary>
    Arrow,
    /// <summary>
    /// 範囲攻撃
    /// </summary>
    Attack,
}
