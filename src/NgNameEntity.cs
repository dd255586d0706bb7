/// <summary>
/// ボール名NG情報.
/// </summary>
public class NgNameEntity : GREntityMaster
{
    public static string TableName = "ng_name";
    /// <summary>
    /// Each row holds one name string.
    /// </summary>
    public int Id;
    public string Name;
}
