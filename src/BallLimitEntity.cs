/// <summary>
/// Ball limit-break row that adds a limit id and count to reward fields.
/// </summary>
public class BallLimitEntity : CommonRewardEntity
{
    public static string TableName = "ball_limit";
    public int Id;
    public int LimitId;

    /// <summary>凸回数</summary>
    public int ToppaCount;
}
