/// <summary>
/// プレイヤーレベル情報のEntity.
/// </summary>
public class PlayerLevelEntity : GREntityMaster
{
    public static string TableName = "player_level";
    public int Id;
    /// <summary>
    /// Each row pairs an Exp value with a Stamina value.
    /// </summary>
    public int Exp;
    public int Stamina;
}
