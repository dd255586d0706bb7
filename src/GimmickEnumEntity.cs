/// <summary>
/// ギミックEnum情報のEntity.
/// </summary>
public class GimmickEnumEntity : CommonIconEntity
{
    public static string TableName = "gimmick_enum";
    /// <summary>
    /// Key, Name and Icon are inherited from CommonIconEntity.
    /// </summary>
    public bool IsNegative;
}
