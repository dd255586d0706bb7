/// <summary>
/// 有償通貨で購入するアイテムの種類
/// </summary>
public enum VirtualCoinProductType
{
    /// <summary>
    /// Values are set explicitly and run in order from 0 to 4.
    /// </summary>
    Stamina = 0,
    KemoPReset = 1,
    Continue = 2,
    Gacha360 = 3,
    Gacha3600 = 4
}
