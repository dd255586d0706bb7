/// <summary>
/// Reward row with added Minute and Week values, stored in play_time.
/// </summary>
public class PlayTimeEntity : CommonRewardEntity
{
    public static string TableName = "play_time";
    public int Id;
    public int Minute;
    public int Week;
}
