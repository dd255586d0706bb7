/// <summary>
/// A home row naming a prefab, with unlock dates and versions inherited.
/// </summary>
public class HomeEntity : CommonUnlockEntity
{
    public static string TableName = "home";
    public int Id;
    public string PrefabName;
}
