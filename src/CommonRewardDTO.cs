/// <summary>
/// Holds a reward's name and description strings in one value type.
/// </summary>
public struct CommonRewardDTO
{
    public string Name;
    public string Description;
}
