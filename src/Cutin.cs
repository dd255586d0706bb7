/// <summary>
/// デジタルカットインのType
/// </summary>
public enum Cutin
{
    /// <summary>
    /// Start is 0 and later cut-ins count up, so GameOver is 5.
    /// </summary>
    Start = 0,
    Wave,
    Turn,
    Boss,
    GameClear,
    GameOver,
}
