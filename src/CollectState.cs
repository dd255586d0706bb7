/// <summary>
/// Holds two collection states; Default is 0, the value of uninitialised fields.
/// </summary>
public enum CollectState
{
    Default,
    Get,
}
