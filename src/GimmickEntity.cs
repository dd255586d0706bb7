using System;


/// <summary>
/// ギミック情報のEntity.
/// </summary>
[Serializable]
public class GimmickEntity : GREntityMaster
{
    /// <summary>
    /// Master data for a gimmick.
    /// </summary>
    public static string TableName = "gimmick";
    public int Id;
    public int GimmickId;

    /// <summary>
    /// 効果のenum変換.
    /// </summary>
    public string GimmickKey;

    /// <summary> ギミック効果ID </summary>
    public string EffectId;
    /// <summary>
    /// Whether the ball passes through the gimmick.
    /// </summary>
    public bool IsThrough;
}
