/// <summary>
/// アイテム（効果付き）Indexマスターと対応
/// </summary>
public enum ItemType
{
    None = 0,
    LvPower = 1,
    /// <summary>
    /// SkillLvPower and ApRecover take 2 and 3 implicitly, so values 1 through 9 stay contiguous.
    /// </summary>
    SkillLvPower,
    ApRecover,
    Toppa = 4,
    Ball = 5,
    Coin = 6,
    Gold = 7,
    Silver = 8,
    Ticket = 9,
}
