/// <summary>
/// イベント報酬Entity.
/// </summary>
public class EventRewardEntity : CommonRewardEntity
{
    public static string TableName = "event_reward";
    public int Id;
    /// <summary>
    /// The reward Type, Param and Count fields are inherited from CommonRewardEntity.
    /// </summary>
    public int EventId;

    /// <summary>報酬下限</summary>
    public int RankStart;

    /// <summary>報酬上限</summary>
    public int RankEnd;
}
