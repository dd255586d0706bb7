/// <summary>
/// Lists event states from Close through Maintenance, numbered implicitly from 0.
/// </summary>
public enum EventState
{
    Close,
    Open,
    Collect,
    Reward,
    Maintenance,
}
