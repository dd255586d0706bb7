/// <summary>
/// プレイヤー復旧に必要な情報のEntity.
/// </summary>
public class PlayerAccountEntity : GRPlayerEntityBase
{
    public static string TableName = "player_account";
    /// <summary>
    /// Index and LogicallyDeleted keep the base auto-properties and are not linked to Id.
    /// </summary>
    public int Id;
    public string Usid;
    public string Td;
    public string Tn;

    public string BLD;
}
