/// <summary>
/// スキルActiveEntity.
/// </summary>
public class SkillActiveEntity : GREntityMaster
{
    /// <summary>
    /// Up to five steps of an active skill.
    /// </summary>
    public static string TableName = "skill_active";
    public int Id;

    /// <summary> アクティブキー </summary>
    public string SkillActiveKey;
    /// <summary>
    /// Turn of step 1; steps 2 to 5 follow the same pattern.
    /// </summary>
    public int Turn1;

    /// <summary> 攻撃型1 </summary>
    public string AttackType1;

    /// <summary> エフェクト1 </summary>
    public string Effects1;
    public int Turn2;

    /// <summary> 攻撃型2 </summary>
    public string AttackType2;

    /// <summary> エフェクト2 </summary>
    public string Effects2;
    public int Turn3;

    /// <summary> 攻撃型3 </summary>
    public string AttackType3;

    /// <summary> エフェクト3 </summary>
    public string Effects3;
    public int Turn4;

    /// <summary> 攻撃型4 </summary>
    public string AttackType4;

    /// <summary> エフェクト4 </summary>
    public string Effects4;
    public int Turn5;

    /// <summary> 攻撃型5 </summary>
    public string AttackType5;

    /// <summary> エフェクト5 </summary>
    public string Effects5;
}
