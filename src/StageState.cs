/// <summary>
/// Lists stage progress states from Lock to Clear, numbered implicitly 0 to 3.
/// </summary>
public enum StageState
{
    Lock,
    New,
    Normal,
    Clear,
}
