/// <summary>
/// プレイヤー捕獲ボール情報のEntity.
/// </summary>
public class PlayerCollectBallEntity : GRPlayerEntityBase
{
    public static string TableName = "player_collect_ball";
    public int Id;
    public int BallId;
    /// <summary>
    /// Collection state is held per BallId.
    /// </summary>
    public CollectState State;
}
