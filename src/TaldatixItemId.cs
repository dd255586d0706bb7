public enum TaldatixItemId
{
    /// <summary>
    /// Item IDs span 10000000–19999999 and balls 20000000–29999999, so 20000005 is a ball.
    /// </summary>
    None = 0,

    /// <summary>
    /// アイテムIDの起点
    /// </summary>
    ItemBase = 10000000,

    /// <summary>
    /// アイテムIDの終点
    /// </summary>
    ItemMax = 19999999,

    /// <summary>
    /// ボールIDの起点
    /// </summary>
    BallBase = 20000000,

    /// <summary>
    /// ボールIDの終点
    /// </summary>
    BallMax = 29999999
}
