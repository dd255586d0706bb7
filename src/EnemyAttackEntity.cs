using System;

/// <summary>
/// エネミー攻撃Entity.
/// </summary>
public class EnemyAttackEntity : GREntityMaster
{
    /// <summary>
    /// Enemy attack pattern and timing.
    /// </summary>
    public static string TableName = "enemy_attack";
    public int Id;

    /// <summary> 攻撃 ID </summary>
    public string EnemyAttackId;

    /// <summary> 発生パターン </summary>
    public EnemyAttackPattern Pattern;

    /// <summary> 攻撃タイプ </summary>
    public AttackType Type;

    /// <summary> 発生数 </summary>
    public int Count;

    /// <summary> キャラクタープレファブ </summary>
    public string Prefab;

    /// <summary> SE </summary>
    public string Se;

    /// <summary> 出現間隔 </summary>
    public float Interval;

    /// <summary> 移動速度 </summary>
    public float Speed;

    /// <summary> 消滅時間 </summary>
    public float DeleteTime;
}
