/*
 * Player-owned ball whose stat properties add allocated points to raw values, with soft deletion
 * through Deleted and a lookup of its ball master by BallId.
 */
using System;
using System.Linq;

/// <summary>
/// プレイヤーボール情報のEntity.
/// </summary>
public class PlayerBallEntity : GRPlayerEntityBase, ICloneable
{
    public static string TableName = "player_ball";
    public int Id;
    public int BallId;
    public int Level;
    public int SkillLevel;
    public int KemoPoint;
    public int RawHp;
    public int RawAttack;

    public int RawSpeed;
    public int RawWeight;
    public int RawLuck;
    public int PointHp;
    public int PointAttack;
    public int PointSpeed;
    public int PointWeight;
    public int PointLuck;
    public int Exp;
    public int Toppa;
    public int IsNew;
    public bool Deleted;

    /// <summary>
    /// Maps the base logical-delete flag onto the serialized Deleted field, so both always read the
    /// same value.
    /// </summary>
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

    /// <summary>
    /// Only the getter is overridden to return Id; assigning Index goes to the inherited setter and
    /// leaves Id unchanged.
    /// </summary>
    public override int Index
    {
        get
        {
            return Id;
        }
    }

    /// <summary>
    /// Reads return RawHp plus PointHp, but writes set only RawHp; RawHp 100 with PointHp 20 reads
    /// 120, and assigning 150 then reads 170. Attack, Speed, Weight and Luck follow the same rule.
    /// </summary>
    public int Hp
    {
        get
        {
            return RawHp + PointHp;
        }
        set
        {
            RawHp = value;
        }
    }

    public int Attack
    {
        get
        {
            return RawAttack + PointAttack;
        }
        set
        {
            RawAttack = value;
        }
    }

    public int Speed
    {
        get
        {
            return RawSpeed + PointSpeed;
        }
        set
        {
            RawSpeed = value;
        }
    }

    public int Weight
    {
        get
        {
            return RawWeight + PointWeight;
        }
        set
        {
            RawWeight = value;
        }
    }

    public int Luck
    {
        get
        {
            return RawLuck + PointLuck;
        }
        set
        {
            RawLuck = value;
        }
    }

    /// <summary>
    /// Shallow memberwise copy; reference fields are shared with the original.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }

    public BallEntity GetBallEntity()
    {
        // Filters the ball master by BallId, then passes the result, the table name and the id to
        // FirstOrDefaultFromMaster.
        var list = GD.M.BallList.Where(e => e.BallId == this.BallId);
        return list.FirstOrDefaultFromMaster("ball", BallId);
    }
}
