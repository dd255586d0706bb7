/// <summary>
/// パワーキャンペーン情報のエンティテイ.
/// </summary>
public class PowerTermEntity : GREntityMaster
{
    public static string TableName = "power_term";
    public int Id;
    /// <summary>
    /// Dates are strings; Percent is an int.
    /// </summary>
    public string StartDate;
    public string EndDate;
    public int Percent;
}
