using System;

/// <summary>
/// Master data for a stage.
/// </summary>
public class StageEntity : GREntityMaster
{
    public static string TableName = "stage";
    public int Id;
    public int StageId;
    public int AreaId;

    /// <summary> ステージタイプ </summary>
    public string Type;
    public string ScenarioKey;
    public string Summary;

    /// <summary> 概要 </summary>
    public string SubSummary;
    public string Name;
    public string StageImage;

    /// <summary> 地形ID </summary>
    public string TerrainKey;

    /// <summary> 時間帯ID </summary>
    public string TimeOfDayKey;
    /// <summary>
    /// Stamina cost and rewards for clearing the stage.
    /// </summary>
    public int Stamina;
    public int BallExp;
    public int PlayerExp;
    public int Coin;
    public int FirstRewardId;
    public int RewardSetId;
    public int ReleaseConditionId;

    /// <summary> ギミック説明チュートリアル表示ID </summary>
    public int GimmickTutorialId;
}
