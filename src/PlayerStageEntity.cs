/*
 * A player's stage progress, with area, stage type, state and clear count.
 */
using System;

/// <summary>
/// プレイヤークエスト情報のEntity.
/// </summary>
public class PlayerStageEntity : GRPlayerEntityBase
{
    public static string TableName = "player_stage";

    public int Id;
    public int PlayerStageId;
    public int AreaId;
    public StageType Type;
    public StageState State;
    public int ClearCount;
}
