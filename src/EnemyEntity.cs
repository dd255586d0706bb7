/*
 * Serializable enemy master row holding stats, mode ids, visual resources and a BallId that
 * GetBallEntity resolves against the ball master.
 */
using System;
using System.Linq;

[Serializable]
public class EnemyEntity : GREntityMaster
{
    public static string TableName = "enemy";
    public int Id;
    public int EnemyId;
    public int BallId;

    /// <summary>敵のタイプ(ボス,雑魚)</summary>
    public string EnemyType;
    public string Prefab;
    public int Hp;
    public int Attack;
    public int Speed;
    public int Weight;
    public int Luck;
    public int SkillLevel;
    public int NormalId;
    public int AngerId;
    public int SilenceId;
    public string AngerThumb;
    public string DeadEffect;

    /// <summary>敵の影のプレハブ(名前付けが不明)</summary>
    public string ShadowImage;
    public string AnimatorPath;

    public BallEntity GetBallEntity()
    {
        // Keeps only ball master rows whose BallId matches this enemy's BallId.
        var list = GD.M.BallList.Where(e => e.BallId == this.BallId);
        // Passes the matches, the table name and the id to FirstOrDefaultFromMaster.
        return list.FirstOrDefaultFromMaster("ball", BallId);
    }
}
