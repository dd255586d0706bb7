/// <summary>
/// プレイヤーデータ移行のEntity.
/// </summary>
public class PlayerDataMigrationEntity : GREntityMaster
{
    /// <summary>
    /// State for moving player data to another device.
    /// </summary>
    public static string TableName = "player_data_migration";
    public int Id;

    public string Rd;

    public string Ppx;

    /// <summary> データの引継ぎを利用したかどうか </summary>
    public bool IsUsedRd;

    /// <summary>
    /// Time of the last backup for the data move.
    /// </summary>
    public long LastBackupedAt;

    /// <summary>
    /// ガチャによって発生したアイテムをデータ引継ぎの準備ができていないため、
    /// 念のためガチャを引いた次のゲーム終了時(もしくはセッションがリセットされたとき)にデータ引継ぎの準備をする.
    /// </summary>
    public bool ShouldBackupAfterGacha;
}
