/// <summary>
/// ログインボーナスのEntity.
/// </summary>
public class LoginBonusEntity : CommonRewardEntity
{
    /// <summary>
    /// Day, texts, voices and BallId sit on top of the inherited reward Type, Param and Count.
    /// </summary>
    public static string TableName = "login_bonus";
    public int Id;

    /// <summary>日数</summary>
    public int Day;

    /// <summary>取得報酬テキスト</summary>
    public string DescItemToday;
    public string DescItemTomorrow;

    /// <summary>取得ボイス名</summary>
    public string Voice;

    /// <summary>次の日取得ボイス名</summary>
    public string VoiceNext;

    /// <summary>もらいボール</summary>
    public int BallId;
}
