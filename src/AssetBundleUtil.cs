/*
 * Static helpers for the local asset bundle cache. They read, decrypt and load the saved manifest
 * bundle, write a new manifest, and give the platform folder name used in download URLs. They also
 * decide at startup whether a resource download is needed. ShouldDownloadOnTop compares the
 * version stored in player data with the released version for the running app, and
 * OnFinishedTopDownload records the new version afterwards.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
public static class AssetBundleUtil
{
    /// <summary>
    /// IsBuiltinScene matches these names exactly, so the check is case-sensitive.
    /// </summary>
    static string[] BuiltinSceneNames = new string[] {
        "Loading",
        "OutGame",
        "DataMigration",
        "Empty",
    };

    //      //
    // Local //
    //      //

    public static AssetBundle LoadLocalManifestBundle()
    {
        // A null return leaves the caller with no local hashes, so
        // VersionBasedAssetBundleDownloader then downloads every bundle.
        if (!File.Exists(AssetBundleDefine.LocalManifestPath))
        {
            // リソースは外部アセットからダウンロードすることが前提なので、
            // StreamingAssetsには入ってない……はず。
            return null;
        }

        // Any manifest bundle held by AssetBundleResources is unloaded first, so it is not loaded
        // alongside the one read from disk.
        AssetBundleResources.UnloadManifestBundle();

        byte[] ManifestBytes = File.ReadAllBytes(AssetBundleDefine.LocalManifestPath);
        var LocalManifestBundle = ExtractDecryptedAssetBundle(ManifestBytes);
        return LocalManifestBundle;
    }

    public static AssetBundle ExtractDecryptedAssetBundle(byte[] Bytes)
    {
        var ManifestBytes = Decrypt(Bytes);
        var bundle = AssetBundle.LoadFromMemory(ManifestBytes);
        return bundle;
    }

    public static AssetBundleManifest LoadAssetBudnleManifest(AssetBundle AssetBundle)
    {
        // "AssetBundleManifest" is the asset name Unity uses for the manifest object inside a
        // build's manifest bundle; the cast yields null if there is no such asset.
        var manifest = AssetBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
        return manifest;
    }

    public static void SaveLocalManifest(byte[] ManifestFile)
    {
        // Exceptions from creating the folder or writing the file are caught and not rethrown, so
        // the method returns normally either way.
        try
        {
            CreateDirectoryFromFilePath(AssetBundleDefine.LocalManifestPath);
            File.WriteAllBytes(AssetBundleDefine.LocalManifestPath, ManifestFile);
        }
        catch (System.Exception)
        {
        }
    }

    // ファイルパスからディレクトリを作る
    public static DirectoryInfo CreateDirectoryFromFilePath(string FilePath)
    {
        // This splits on '/' only. For example, "root/Android/ui/title.bundle" gives the name
        // "title.bundle", so the directory is "root/Android/ui". The method returns null if that
        // directory exists, otherwise the created DirectoryInfo.
        var buffArray = FilePath.Split(Path.AltDirectorySeparatorChar);
        var fileName = buffArray[buffArray.Length - 1];
        var directoryPath = FilePath.Substring(0, FilePath.Length - fileName.Length - 1);
        return Directory.Exists(directoryPath) ? null : Directory.CreateDirectory(directoryPath);
    }

    // リソースのルートディレクトリ名を取得
    public static string GetPlatformDirectoryName(RuntimePlatform Platform)
    {
        // The result becomes a path segment of the remote URL; unlisted platforms such as the
        // editor get null.
        switch (Platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";

            default:
                return null;
        }
    }

    public static byte[] Decrypt(byte[] Source)
    {
        // ExtractDecryptedAssetBundle sends its bytes through here before loading them.
        var decripted = HogeUtil.DeHoge(Source);
        return decripted;
    }

    /// <summary>
    /// Finds the release entry whose AppVersion equals the running app version and returns its iOS
    /// resource version on iOS and its Android one elsewhere; with no match it shows the failure
    /// alert and returns an empty string.
    /// </summary>
    public static string GetDownloadableResourceVersion()
    {
        var appVer = GRAppVersion.GetAppVersion();
        var resourceDesc = GD.M.ReleasedResourceList.Find(r => r.AppVersion == appVer);
        if (resourceDesc == null)
        {
            GM.I.ShowAlertPop(GlobalWord.FailDownloadTitle, GlobalWord.FailDownloadResourceWord);
            return string.Empty;
        }

        return Application.platform == RuntimePlatform.IPhonePlayer ? resourceDesc.IOsResVersion : resourceDesc.AndroidResVersion;
    }

    public static bool ShouldDownloadOnTop()
    {
        if (!GRGameManager.IsAssetBundleMode)
        {
            return false;
        }

        // With no saved manifest, a download is required without consulting the release list.
        if (!File.Exists(AssetBundleDefine.LocalManifestPath))
        {
            return true;
        }

        var lastDownloadableVersion = GetDownloadableResourceVersion();
        // An empty result means no release entry matched; the alert has already been shown.
        if (string.IsNullOrEmpty(lastDownloadableVersion))
        {
            return false;
        }

        // Any difference triggers a download, not only an older version: a stored "5" against a
        // released "4" still returns true.
        if (GD.M.PlayerEntity.Value.CurrentResourceVersion != lastDownloadableVersion)
        {
            return true;
        }

        return false;
    }

    public static void OnFinishedTopDownload(string DownloadedVersion)
    {
        // The version is saved before AssetBundleResources is reinitialized; the empty callback
        // means nothing waits for initialization to finish.
        GD.M.PlayerEntity.Value.CurrentResourceVersion = DownloadedVersion;
        GD.M.SavePlayerData();
        AssetBundleResources.Initialize(() => { });
    }

    public static void DeleteLocalCache()
    {
        if (Directory.Exists(AssetBundleDefine.StorageRootPath))
        {
            Directory.Delete(AssetBundleDefine.StorageRootPath, true);
        }
    }

    public static bool IsBuiltinScene(string SceneName)
    {
        // Linq Contains uses default string equality, which is ordinal.
        return BuiltinSceneNames.Contains(SceneName);
    }
}
