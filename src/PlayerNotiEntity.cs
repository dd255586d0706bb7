/// <summary>
/// Three boolean notification flags held for a player.
/// </summary>
public class PlayerNotiEntity : GRPlayerEntityBase
{
    public static string TableName = "player_noti";
    public int Id;
    public bool HasPresentNoti;
    public bool HasAnnounceNoti;
    public bool HasHomeNoti;
}
