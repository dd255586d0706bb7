/*
 * One gacha result for a player, recording ball, gacha, time and log type; Deleted backs the
 * logical-delete flag, Index returns Id, and GetBallEntity finds the ball master by BallId.
 */
using System.Linq;

/// <summary>
/// プレイヤーガチャ履歴情報のEntity.
/// </summary>
public class PlayerGachaHistoryEntity : GRPlayerEntityBase
{
    public static string TableName = "player_gacha_history";
    public int Id;
    public int BallId;
    public int GachaId;
    public long Time;
    public GachaLogType Type;
    public bool Deleted;

    public override bool LogicallyDeleted
    {
        get
        {
            return Deleted;
        }
        set
        {
            Deleted = value;
        }
    }

    public override int Index
    {
        get
        {
            return Id;
        }
    }

    public BallEntity GetBallEntity()
    {
        var list = GD.M.BallList.Where(e => e.BallId == this.BallId);
        return list.FirstOrDefaultFromMaster("ball", BallId);
    }
}
