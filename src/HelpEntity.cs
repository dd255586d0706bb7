/// <summary>
/// HelpのEntity.
/// </summary>
public class HelpEntity : GREntityMaster
{
    /// <summary>
    /// Each row places one help text under a top category, a sub category and a detail category.
    /// </summary>
    public static string TableName = "help";
    public int Id;

    /// <summary>カテゴリ大</summary>
    public string CategoryTop;

    /// <summary>カテゴリ大画像</summary>
    public string CategoryTopImage;

    /// <summary>カテゴリ中</summary>
    public string CategorySub;

    /// <summary>カテゴリ小</summary>
    public string CategoryDetail;

    /// <summary>詳細</summary>
    public string Detail;
}
