/// <summary>
/// プレイヤーホーム表示キャラ情報のEntity.
/// </summary>
public class PlayerHomeCharaEntity : GRPlayerEntityBase
{
    public static string TableName = "player_home_chara";
    public int Id;
    public int BallId;
    /// <summary>
    /// Stores the ball shown, its area number and stand end time.
    /// </summary>
    public int AreaNum;
    public int StandEndTime;
}
