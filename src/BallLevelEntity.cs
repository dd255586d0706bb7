/// <summary>
/// ボールレベル情報のEntity.
/// </summary>
public class BallLevelEntity : GREntityMaster
{
    public static string TableName = "ball_level";
    /// <summary>
    /// Each row pairs an Exp value with a Defense value.
    /// </summary>
    public int Id;
    public int Exp;
    public int Defense;
}
