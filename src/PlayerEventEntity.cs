/// <summary>
/// プレイヤーイベント情報のEntity.
/// </summary>
public class PlayerEventEntity : GRPlayerEntityBase
{
    /// <summary>
    /// This table name ends in _entity, unlike the other player tables.
    /// </summary>
    public static string TableName = "player_event_entity";
    public int Id;
    public string GrainerToken;
    public int Rank;
    public int Score;
    public PlayerEventState State;
}
