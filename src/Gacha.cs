public struct GachaCountDTO
{
    /// <summary>
    /// ガチャID
    /// </summary>
    public int GachaId;

    /// <summary>
    /// 引いた回数
    /// </summary>
    public int GachaCount;
}

/// <summary>
/// Names differ from the gachas they log; the member comments give the mapping, and Gold covers
/// two.
/// </summary>
public enum GachaLogType
{
    /// <summary>
    /// 無し
    /// </summary>
    None,
    /// <summary>
    /// 虹ガチャチケット
    /// </summary>
    Ticket,
    /// <summary>
    /// 金ガチャ
    /// 虹ガチャプレミア
    /// </summary>
    Gold,
    /// <summary>
    /// 銀ガチャ
    /// </summary>
    Silver,
    /// <summary>
    /// 虹ガチャノーマル
    /// </summary>
    Purchase,
}
