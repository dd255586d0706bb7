using System;

/// <summary>
/// 全回収報酬Entity.
/// </summary>
public class PickupRewardEntity : GREntityMaster
{
    /// <summary>
    /// Reward for collecting everything.
    /// </summary>
    public static string TableName = "pickup_reward";
    public int Id;

    /// <summary> 報酬タイプ </summary>
    public string Type;

    /// <summary> 報酬値 </summary>
    public int Param;

    /// <summary> 説明文の色 </summary>
    public string Color;

    /// <summary> 画像名 </summary>
    public string ImagePath;
}
