/// <summary>
/// プレイヤー個別補償Entity.
/// </summary>
public class PlayerPrivateCompEntity : GRPlayerEntityBase
{
    public static string TableName = "player_private_comp";

    public int Id;
    /// <summary>
    /// Stores a compensation id with its creation time.
    /// </summary>
    public int CompensationId;
    public long CreatedAt;
}
