using System;

/// <summary>
/// プレイヤーソートEntity.
/// </summary>
public class PlayerSortEntity : GREntityMaster, ICloneable
{
    /// <summary>
    /// Sort and filter settings saved for each scene.
    /// </summary>
    public static string TableName = "player_sort";
    public int Id;
    public GRSceneManager.MainScene SceneType;

    /// <summary> ソートタイプ </summary>
    public SortType SortType;

    /// <summary> フィルタ(レア) </summary>
    public int FilterRare;

    /// <summary> フィルタ(生き物) </summary>
    public int FilterAnimal;

    /// <summary> フィルタ(地形) </summary>
    public int FilterTerrain;
    /// <summary>
    /// Time-of-day filter.
    /// </summary>
    public int FilterTimeOfDay;

    /// <summary> フィルタ(持ち物) </summary>
    public int FilterItem;

    /// <summary> 絞込 初回推奨(1) </summary>
    public int RecommendActive;
    public int RecommendTimeOfDay;

    /// <summary>
    /// Shallow copy, so the settings can be edited without changing the saved record.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
