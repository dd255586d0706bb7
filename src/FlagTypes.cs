/// <summary>
/// フラグの種類(27ビットまで)
/// None(0bit目は全て1にすること),
/// BroadCast(10bit目は全体通知を使用する場合に立てること),
/// </summary>
[System.Flags]
public enum FlagTypes:int
{
    /// <summary>
    /// None is bit 0 with value 1, not zero, and BroadCast is bit 10 with value 1024, leaving bits
    /// 1 to 9 for Flag1 to Flag9.
    /// </summary>
    None = 1,
    Flag1 = 1 << 1,
    Flag2 = 1 << 2,
    Flag3 = 1 << 3,
    Flag4 = 1 << 4,
    Flag5 = 1 << 5,
    Flag6 = 1 << 6,
    Flag7 = 1 << 7,
    Flag8 = 1 << 8,
    Flag9 = 1 << 9,
    BroadCast = 1 << 10,
}
