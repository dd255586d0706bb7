/// <summary>
/// スタッフのボールデータ集計情報のEntity.
/// </summary>
public class PlayerAnalyticsBallEntity : GRPlayerEntityBase
{
    public static string TableName = "player_analytics_ball";
    public int Id;
    /// <summary>
    /// One row per ball, with break count and owned count.
    /// </summary>
    public int BallId;
    public int Toppa;
    public int Count;
}
