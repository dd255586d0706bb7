/// <summary>
/// One, Two and Three use separate bits; BroadCast's 65535 sets all sixteen low bits, including
/// theirs.
/// </summary>
[System.Flags]
public enum RewardCount
{
    One = 1,
    Two = 2,
    Three = 4,
    BroadCast = 65535,
}
