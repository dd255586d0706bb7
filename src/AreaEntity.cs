/*
 * Area master row with type, summary, background image, name and colour, and ids for its release
 * condition and pickup reward.
 */
using System;

public class AreaEntity : GREntityMaster
{
    public static string TableName = "area";
    public int Id;
    public int AreaId;
    public string Type;
    public string Summary;

    public string BgImage;

    /// <summary>
    /// エリア名.
    /// </summary>
    public string Name;
    public string NameColor;
    public int ReleaseConditionId;
    public int PickupRewardId;
}
