/// <summary>
/// Tags where a consumption came from, using explicit codes 1000 through 1004.
/// </summary>
public enum ConsumeOrigin
{
    Gacha = 1000,
    InGameContinue = 1001,
    PowerUp = 1002,
    TakeStamina = 1003,
    Toppa = 1004,
}
