/// <summary>
/// 文言情報のEntity.
/// </summary>
public class WordEntity : GREntityMaster
{
    public static string TableName = "word";
    public int Id;
    /// <summary>
    /// Each row pairs a Keyword with its Text.
    /// </summary>
    public string Keyword;
    public string Text;
}
