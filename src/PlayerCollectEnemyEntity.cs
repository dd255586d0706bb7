/// <summary>
/// プレイヤー捕獲敵情報のEntity.
/// </summary>
public class PlayerCollectEnemyEntity : GRPlayerEntityBase
{
    public static string TableName = "player_collect_enemy";
    public int Id;
    /// <summary>
    /// Collection state is keyed only by Id.
    /// </summary>
    public CollectState State;
}
