/*
 * A player's area progress, with clear count, stage type and state.
 */
using System;

/// <summary>
/// プレイヤーエリア情報のEntity.
/// </summary>
public class PlayerAreaEntity : GRPlayerEntityBase
{
    public static string TableName = "player_area";

    public int Id;
    public int PlayerAreaId;
    public int ClearCount;
    public StageType Type;
    public StageState State;
}
