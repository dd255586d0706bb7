/*
 * Records the app version and the iOS and Android resource versions used when resources were
 * released.
 */
using UnityEngine;

/// <summary>
/// 解放済みリソースの記録テーブル.
/// </summary>
public class ReleasedResourceEntity : GREntityMaster
{
    public static string TableName = "released_resource";

    /// <summary>ID</summary>
    public int Id;

    /// <summary>解放時に利用したアプリのVersion</summary>
    public string AppVersion;

    /// <summary>リリース証明時に利用したResのVersion(iOS)</summary>
    public string IOsResVersion;

    /// <summary>リリース証明時に利用したResのVersion(Android)</summary>
    public string AndroidResVersion;
}
