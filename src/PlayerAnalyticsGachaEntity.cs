/*
 * Per-gacha tallies for one player, split into L and R fields for purchase, gold, silver and
 * ticket counts.
 */
using System;

/// <summary>
/// スタッフのガチャデータ集計情報のEntity.
/// </summary>
public class PlayerAnalyticsGachaEntity : GRPlayerEntityBase
{
    public static string TableName = "player_analytics_gacha";
    public int Id;
    public int GachaId;
    public string Type;
    public int CountPurchaseL;
    public int CountPurchaseR;
    public int CountGoldL;
    public int CountGoldR;
    public int CountSilverL;
    public int CountSilverR;
    public int CountTicketL;
    public int CountTicketR;
}
