/// <summary>
/// Names filter categories, with None first at value 0.
/// </summary>
public enum FilterType
{
    None,
    Rare,
    Animal,
    Terrain,
    TimeOfDay,
    Item,
}
