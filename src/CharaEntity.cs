/// <summary>
/// キャラクター情報のEntity.
/// </summary>
public class CharaEntity : GREntityMaster
{
    /// <summary>
    /// Master data for a species.
    /// </summary>
    public static string TableName = "chara";
    public int Id;
    public int CharaId;

    /// <summary>
    /// キャラの種族名.
    /// </summary>
    public string Name;

    /// <summary>
    /// 詳細説明文.
    /// </summary>
    public string Desc;

    /// <summary> 生き物種別(ID) </summary>
    public string AnimalKey;

    /// <summary>
    /// 得意とする地形のキー.
    /// </summary>
    public string StrongTerrainKeys;
    /// <summary>
    /// Terrain and time keys stored as text.
    /// </summary>
    public string WeakTerrainKeys;
    public string TimeZoneKeys;

    /// <summary>
    /// 足画像.
    /// </summary>
    public string FootImage;
    public bool IsFootFlip;

    public string AnimalImage;

    public string StoryImage;
    /// <summary>
    /// Stored as an int flag.
    /// </summary>
    public int IsRedList;

    public string CategoryMon;
    public string CategoryKou;
    public string CategoryMoku;
    public string CategoryKa;
    public string CategoryZoku;
    public string CategorySyu;
}
