/// <summary>
/// プレイヤー動画再生情報のEntity.
/// </summary>
public class PlayerVideoEntity : GRPlayerEntityBase
{
    /// <summary>
    /// Video ad view count for each ad type.
    /// </summary>
    public static string TableName = "player_video";
    public int Id;

    public AdZone VideoType;

    /// <summary> 視聴回数(当日) </summary>
    public int Count;
}
