/*
 * Holds the file names, prefixes and storage root used to find downloaded asset bundles under
 * Application.persistentDataPath.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// アセットバンドル用の名前やパスをまとめて登録するためのスクリプト
/// </summary>
public static class AssetBundleDefine
{
    /// <summary>
    /// ストレージのディレクトリのルートとなるパス
    /// </summary>
    public static readonly string StorageRootPath;

    /// <summary>
    /// AssetBundleManifestのファイル名
    /// </summary>
    public static readonly string ManifestFileName = "Map";

    /// <summary>
    /// AssetBundleにアクセスするディレクトリ
    /// </summary>
    private static readonly string AssetStorageDirectory = "___data/";

    /// <summary>
    /// マニフェストファイルのフルパス
    /// </summary>
    public static string LocalManifestPath
    {
        // StorageRootPath ends in a slash, so plain concatenation gives a file path such as
        // .../___data/Map.
        get { return StorageRootPath + ManifestFileName; }
    }

    /// <summary>
    /// AssetBundleの拡張子
    /// </summary>
    public static readonly string AssetBundleSuffix;

    /// <summary>
    /// AssetBundleでのシーンを表すプレハブの接頭辞
    /// </summary>
    public static readonly string AssetBundleScenePrefix;

    /// <summary>
    /// AssetBundleでのテクスチャパッカーを表すプレハブの接頭辞
    /// </summary>
    public static readonly string AssetBundleTexturePackerPrefix;

    static AssetBundleDefine()
    {
        AssetBundleSuffix = "__grd";
        // Field initializers run before this body, so AssetStorageDirectory is already set; its
        // trailing slash lets callers append file names directly.
        StorageRootPath = Path.Combine(Application.persistentDataPath, AssetStorageDirectory);
        AssetBundleScenePrefix = "scene__";
        AssetBundleTexturePackerPrefix = "t_p__";
    }
}
