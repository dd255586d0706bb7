/// <summary>
/// プレイヤーお知らせ情報のEntity.
/// </summary>
public class PlayerAnnounceEntity : GRPlayerEntityBase
{
    public static string TableName = "player_announce";
    /// <summary>
    /// The row holds only an Id beyond the base fields.
    /// </summary>
    public int Id;
}
