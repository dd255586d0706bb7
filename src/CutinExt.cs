/// <summary>
/// Joins ResourcesData.CutinPath with the name at the Cutin's integer index, so the names must
/// follow the enum's order.
/// </summary>
public static class CutinExt
{
    public static string ObtainPath(this Cutin value)
    {
        string[] paths = {
            "CutinStart",
            "CutinWave",
            "CutinTurn",
            "CutinBoss",
            "CutinGameClear",
            "CutinGameOver"
        };
        return ResourcesData.CutinPath + paths[(int)value];
    }
}
