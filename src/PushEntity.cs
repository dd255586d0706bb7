/// <summary>
/// プッシュ通知情報Entity.
/// </summary>
public class PushEntity : GREntityMaster
{
    public static string TableName = "push";
    public int Id;
    /// <summary>
    /// Time is an int alongside the title and description strings.
    /// </summary>
    public int Time;
    public string Title;
    public string Desc;
}
