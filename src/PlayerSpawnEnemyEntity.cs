/// <summary>
/// プレイヤー出現敵情報のEntity.
/// </summary>
public class PlayerSpawnEnemyEntity : GRPlayerEntityBase
{
    public static string TableName = "player_spawn_enemy";
    public int Id;
    /// <summary>
    /// Each row holds one EnemyId.
    /// </summary>
    public int EnemyId;
}
