/// <summary>
/// 各ゲームパラメータ情報.
/// </summary>
public class ParameterEntity : GREntityMaster
{
    public static string TableName = "parameter";
    public int Id;
    public string Keyword;
    /// <summary>
    /// Each row pairs a Keyword string with a float Number.
    /// </summary>
    public float Number;
}
