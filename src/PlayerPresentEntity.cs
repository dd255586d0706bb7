using System;

/// <summary>
/// プレイヤープレゼント情報のEntity.
/// </summary>
[Serializable]
public class PlayerPresentEntity : GRPlayerEntityBase
{
    /// <summary>
    /// A present waiting in the player's present box.
    /// </summary>
    public static string TableName = "player_present";
    public int Id;

    /// <summary> 報酬タイプ(ball,coin,stamina,ticket) </summary>
    public string Type;

    /// <summary> 報酬値 </summary>
    public int Param;

    /// <summary> 報酬個数 </summary>
    public int Count;
    /// <summary>
    /// Message shown with the present.
    /// </summary>
    public string Message;

    /// <summary> 発生源(0:システム、1:ボーナスブースト確定) </summary>
    public int Origin;

    /// <summary> 報酬プレゼントに入った時間 </summary>
    public long EarnedAt;

    /// <summary> プレゼントを受け取った時間 </summary>
    public long ReceivedAt;
    public bool Deleted;

    #region ILogicalDeletableの隠しプロパティ

    /// <summary>
    /// The index always equals Id.
    /// </summary>
    public override int Index
    {
        get
        {
            return Id;
        }
    }

    /// <summary>
    /// 報酬エンティティ情報を生成して返します.
    /// </summary>
    public CommonRewardEntity CommonReward
    {
        // Builds a new reward from this present on every call.
        get
        {
            var entity = new CommonRewardEntity();
            entity.Type = this.Type;
            entity.Param = this.Param;
            entity.Count = this.Count;
            return entity;
        }
    }

    /// <summary>
    /// Logical deletion goes through Deleted.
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
    #endregion

    /// <summary>
    /// 受け取り済みかどうか.
    /// </summary>
    /// <returns><c>true</c> if this instance has received; otherwise, <c>false</c>.</returns>
    public bool HasReceived()
    {
        // ReceivedAt of 0 means the present has not been received.
        return ReceivedAt != 0;
    }
}
