/*
 * A player's item stack; GetItemEntity returns the first item master with the same ItemKey, and
 * First throws InvalidOperationException when none matches.
 */
using System.Linq;

/// <summary>
/// プレイヤーアイテム情報のEntity.
/// </summary>
public class PlayerItemEntity : GRPlayerEntityBase
{
    public static string TableName = "player_item";
    public int Id;
    public ItemType ItemType;
    public string ItemKey;
    public int Count;

    /// <summary>
    /// アイテムマスターを返す.
    /// </summary>
    /// <returns>アイテムマスター</returns>
    public ItemEntity GetItemEntity()
    {
        return GD.M.ItemList.Where(e => e.ItemKey == this.ItemKey).First();
    }
}
