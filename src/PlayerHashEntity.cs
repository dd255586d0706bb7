/// <summary>
/// プレイヤー進行状況HashのEntity.
/// </summary>
public class PlayerHashEntity : GREntityMaster
{
    /// <summary>
    /// Derives from GREntityMaster, so it has no Index or delete flag.
    /// </summary>
    public static string TableName = "player_hash_info";
    public int Id;
    public string Hash;
}
