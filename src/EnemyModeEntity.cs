/// <summary>
/// エネミーモードEntity.
/// </summary>
public class EnemyModeEntity : GREntityMaster
{
    /// <summary>
    /// Settings for an enemy mode.
    /// </summary>
    public static string TableName = "enemy_mode";
    public int Id;
    public int EnemyModeId;
    /// <summary>
    /// Damage at which the enemy changes mode.
    /// </summary>
    public int ModeChangeDamage;

    /// <summary> ダメージのカット率 </summary>
    public float DamageCut;

    /// <summary> スキルID </summary>
    public string SkillActiveKey;

    /// <summary> スキルレベル </summary>
    public int SkillLevel;

    /// <summary> スキルタイプ(予備) </summary>
    public string AttackType;

    /// <summary> 攻撃ID </summary>
    public string AttackId;

    /// <summary> 攻撃力　※ステータスの攻撃と関係なく処理される </summary>
    public string Attack;
    /// <summary>
    /// Percent stored as text.
    /// </summary>
    public string Percent;
}
