/*
 * One item change for a player, recording count, origin code and text, creation time and date.
 */
using UnityEngine;

/// <summary>
/// プレイヤーアイテムログ情報のEntity.
/// </summary>
public class PlayerItemLogEntity : GRPlayerEntityBase
{
    public static string TableName = "player_item_log";
    public int Id;
    public string ItemKey;
    public int Count;
    public int Origin;
    public string OriginStr;
    public long CreatedAt;
    public string CreatedDate;
}
