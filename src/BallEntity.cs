using System.Linq;

/// <summary>
/// ボール情報のEntity.
/// </summary>
public class BallEntity : GREntityMaster
{
    /// <summary>
    /// Master data for a ball.
    /// </summary>
    public static string TableName = "ball";
    public int Id;
    public int BallId;

    /// <summary>ボール名</summary>
    public string Name;

    /// <summary>ボールの詳細説明</summary>
    public string Desc;
    public int CharaId;

    /// <summary> サムネ画像名 </summary>
    public string ThumbnailImage;

    /// <summary> 図鑑画像名 </summary>
    public string StoryImage;

    /// <summary> スキル名テキスト画像名 </summary>
    public string SkillNameImage;

    /// <summary> スキル演出画像名 </summary>
    public string SkillRealImage;

    /// <summary> スキルボイス名 </summary>
    public string SkillVoice;

    /// <summary> ボールを引いた時のボイス </summary>
    public string PullVoice;

    /// <summary> 解説画面のSE </summary>
    public string CommentarySE;

    /// <summary>
    /// Rarity.
    /// </summary>
    public int Rare;

    /// <summary> Base体力 </summary>
    public int Hp;

    /// <summary> Baseすごさ </summary>
    public int Attack;

    /// <summary> Base速さ </summary>
    public int Speed;

    /// <summary> Base重さ </summary>
    public int Weight;

    /// <summary> Base巡り合わせ </summary>
    public int Luck;

    /// <summary>
    /// Maximum values for each stat.
    /// </summary>
    public int MaxHp;
    public int MaxAttack;
    public int MaxSpeed;
    public int MaxWeight;
    public int MaxLuck;
    public string SkillActiveKey;
    public string SkillActiveName;
    public string SkillPassiveId;
    public string SkillComboId;
    /// <summary>
    /// Links to the limit break table by LimitId.
    /// </summary>
    public int LimitId;
    public int ScenarioId;

    /// <summary> 百科事典ID </summary>
    public int BookId;

    /// <summary> 排出確率 </summary>
    public int Percent;

    /// <summary> 確定入手確率 </summary>
    public int LegendPercent;

    /// <summary> チュートリアル専用フラグ </summary>
    public int TutorialPercent;

    /// <summary>
    /// キャラクターエンティティを返す.
    /// </summary>
    /// <returns>キャラクターエンティティ</returns>
    public CharaEntity GetCharaEntity()
    {
        // Finds the character this ball belongs to.
        var list = GD.M.CharaList.Where(e => e.CharaId == this.CharaId);
        return list.FirstOrDefaultFromMaster("chara", CharaId);
    }
}
