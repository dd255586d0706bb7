/// <summary>
/// Carries an area's integer id plus its type and background image strings.
/// </summary>
public struct AreaDTO
{
    public int AreaId;
    public string Type;
    public string BgImage;
}
