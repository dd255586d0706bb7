/// <summary>
/// バージョン情報のEntity.
/// </summary>
public class VersionEntity : GREntityMaster
{
    public static string TableName = "version_info";
    public int Id;
    /// <summary>
    /// These three integer versions match the same-named fields in PlayerEntity.
    /// </summary>
    public int GameVersion;
    public int AreaVersion;
    public int EventAreaVersion;
    /// <summary>
    /// Minimum versions and update links are held separately for iOS and Android as strings.
    /// </summary>
    public string MinVersionIos;
    public string MinVersionAndroid;
    public string ForceUpdateLinkIos;
    public string ForceUpdateLinkAndroid;

    /// <summary>
    /// エリア・イベントエリアの内容アップデードを常に許可.
    /// </summary>
    /// <return>エリア情報を毎回更新するか</return>
    public int EveryTimeUpdate;
}
