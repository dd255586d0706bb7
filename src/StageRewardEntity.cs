/// <summary>
/// One reward in a stage reward set.
/// </summary>
public class StageRewardEntity : CommonRewardEntity
{
    public static string TableName = "stage_reward";
    public int Id;
    public int StageRewardId;

    /// <summary> 報酬抽選方法 </summary>
    public string RandType;

    /// <summary> 当該報酬の出現確率 </summary>
    public float Percent;
    /// <summary>
    /// Reward description text.
    /// </summary>
    public string Description;

    /// <summary> 概要(説明文の色) </summary>
    public string DescriptionColor;
}
