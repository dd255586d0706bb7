/// <summary>
/// Names three times of day: Default is 0, then Sunset and Night.
/// </summary>
public enum TimeOfDay
{
    Default,
    Sunset,
    Night,
}
