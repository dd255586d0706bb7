/// <summary>
/// エリアJSONEntity.
/// </summary>
public class AreaJsonEntity : GREntityMaster
{
    public static string TableName = "area_json";
    public int Id;
    public string File;
}

public class EventAreaJsonEntity : AreaJsonEntity
{
    /// <summary>
    /// The new modifier hides the base TableName, so this class has its own table name.
    /// </summary>
    public static new string TableName = "event_area_json";
}
