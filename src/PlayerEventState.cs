/// <summary>
/// イベントの種類
/// </summary>
public enum PlayerEventState
{
    /// <summary>
    /// These values are sequential, not bit flags, so Finish (3) is not Seen | Entry.
    /// </summary>
    None = 0x00,
    /// <summary>
    /// 既読
    /// </summary>
    Seen = 0x01,
    /// <summary>
    /// 挑戦中
    /// </summary>
    Entry = 0x02,
    /// <summary>
    /// 挑戦（終了）
    /// </summary>
    Finish = 0x03,
}
