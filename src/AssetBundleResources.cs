/*
 * Loads encrypted asset bundles from local storage and serves assets from them, keeping each
 * opened bundle in a name-keyed cache. Initialize must run first: it releases earlier bundles,
 * opens the manifest bundle, reads its AssetBundleManifest and only then marks the class ready.
 * Load and LoadSceneAssetBundle use the manifest to open a bundle with all its dependencies,
 * reading and decrypting each file not yet cached. Unload, UnloadAll and UnloadManifestBundle
 * release bundles; the last also disables Load until Initialize runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Object = UnityEngine.Object;

public static class AssetBundleResources
{
    private static AssetBundleManifest Manifest;
    private static AssetBundle ManifestBundle;
    /// <summary>
    /// Keys are lowercased bundle names with the suffix appended, matching manifest names and file
    /// names under StorageRootPath.
    /// </summary>
    private static Dictionary<string, AssetBundle> LoadedABCache;
    static bool Initialized { get; set; }

    public static void Initialize(Action OnFailed)
    {
        // Outside asset bundle mode nothing is set up, so Load keeps returning null.
        if (!GRGameManager.IsAssetBundleMode)
        {
            return;
        }
        // 基本的なアンロード処理
        UnloadAll();
        // UnloadAll returns early after UnloadManifestBundle, so release bundles still cached.
        if (LoadedABCache != null)
        {
            foreach (var loadedAB in LoadedABCache.Values)
            {
                loadedAB.Unload(true);
            }
        }
        LoadedABCache = new Dictionary<string, AssetBundle>();
        
        // マニフェストファイルの読み込み
        ManifestBundle = AssetBundleUtil.LoadLocalManifestBundle();
        if (ManifestBundle == null)
        {
            Initialized = false;
            GRUtil.SafeCall(OnFailed);
            return;
        }

        Manifest = AssetBundleUtil.LoadAssetBudnleManifest(ManifestBundle);
        Initialized = true;
    }

    /// <summary>
    /// アセットを読み込み
    /// </summary>
    public static T Load<T>(string Name) where T : Object
    {
        if (!Initialized)
        {
            return null;
        }
        // Example: Load("Prefabs/Hero") looks up bundle "prefabs/hero__grd", then asset "hero"
        // inside it.
        Name += AssetBundleDefine.AssetBundleSuffix;
        Name = Name.ToLower();
        // 依存ファイルの読み込み
        LoadDependency(Name);
        
        // 依存ファイルが登録されていなければ、Nullを返す
        if (!LoadedABCache.ContainsKey(Name))
        {
            return null;
        }

        // アセットバンドルの取得
        AssetBundle assetBundle = LoadedABCache[Name];
        var assetName = Name.Replace(AssetBundleDefine.AssetBundleSuffix, string.Empty).Split('/').Last();

        if (assetBundle == null)
        {
            return null;
        }
        var t = assetBundle.LoadAsset<T>(assetName);
        if (t == null)
        {
            return null;
        }
        return t;
    }

    private static void LoadDependency(string RootAssetName)
    {
        // The root is added last so its dependencies open first; bundles that fail to open are
        // skipped, and a missing root makes Load return null.
        var dependencies = Manifest.GetAllDependencies(RootAssetName).ToList();
        dependencies.Add(RootAssetName);

        foreach (var dependency in dependencies)
        {
            if (LoadedABCache.ContainsKey(dependency))
            {
                continue;
            }
            var dependencyAssetBundle = LoadAssetBundleFromStorage(dependency);
            if (dependencyAssetBundle == null)
            {
                var missing = dependency + "が存在しません";
                continue;
            }
            LoadedABCache[dependency] = dependencyAssetBundle;
        }
    }

    public static void UnloadAll()
    {
        if (!Initialized)
        {
            return;
        }
        Debug.Log("[AssetBundle]Start unload all");

        if (LoadedABCache == null)
        {
            return;
        }

        // ロード済みのABをアンロードする
        foreach (var loadedAB in LoadedABCache)
        {
            // Unload(true) also destroys assets already loaded from each bundle.
            loadedAB.Value.Unload(true);
        }

        LoadedABCache.Clear();

        // 念のため、もう一度すべてアンロードする
        AssetBundle.UnloadAllAssetBundles(true);
        Debug.Log("[AssetBundle]Finished unload all");
    }

    /// <summary>
    /// 指定されたアセットバンドルをアンロード
    /// </summary>
    public static void Unload(string BundleName)
    {
        if (!Initialized)
        {
            return;
        }

        if (LoadedABCache == null || !LoadedABCache.ContainsKey(BundleName))
        {
            return;
        }

        // BundleName must be the exact cache key, lowercased and suffixed; Unload(false) keeps
        // assets already loaded from the bundle alive.
        LoadedABCache[BundleName].Unload(false);
        LoadedABCache.Remove(BundleName);
    }

    /// <summary>
    /// シーンのアセットバンドルを読み込み
    /// </summary>
    public static void LoadSceneAssetBundle(string SceneName)
    {
        // Scene bundles carry the scene prefix and no suffix; this needs Manifest and the cache
        // from a successful Initialize.
        string sceneBundleName = AssetBundleDefine.AssetBundleScenePrefix + SceneName.ToLower();

        LoadDependency(sceneBundleName);
    }

    /// <summary>
    /// アセットバンドルをストレージから読み込む
    /// </summary>
    private static AssetBundle LoadAssetBundleFromStorage(string Name, Action OnFailed = null)
    {
        try
        {
            // Any read, decrypt or load exception is caught below and reported as null.
            var encrypted = System.IO.File.ReadAllBytes(AssetBundleDefine.StorageRootPath + Name);
            var decrypted = AssetBundleUtil.Decrypt(encrypted);
            var bundle = AssetBundle.LoadFromMemory(decrypted);
            return bundle;
        }
        catch (Exception)
        {
            GRUtil.SafeCall(OnFailed);
            return null;
        }
    }

    // メモリを圧迫するので読み込み終わったら開放する
    public static void UnloadManifestBundle()
    {
        if (ManifestBundle != null)
        {
            ManifestBundle.Unload(true);
            // Clearing Initialized makes Load, Unload and UnloadAll return early until Initialize
            // runs again.
            Initialized = false;
        }
    }
}
