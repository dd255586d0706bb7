/*
 * Downloads the asset bundles whose hashes differ between the locally saved manifest and the
 * server manifest for a resource version, and writes each one under the storage root. Initialize
 * must come first; StartDownloadProcess then reads the local hashes, fetches and decrypts the
 * remote manifest, builds the list of new or changed bundles and starts up to ten coroutine
 * downloads at once. Each finished file starts the next one and reports progress. After the last
 * one, CloseDownloadProcess saves the remote manifest as the new local one. A failure sets a
 * shared flag that halts running and new downloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
public class VersionBasedAssetBundleDownloader : MonoBehaviour, IAssetBundleDownloader
{
    bool Initialized { get; set; }

    AssetBundleManifest RemoteManifest;
    AssetBundle RemoteManifestBundle;
    Dictionary<string, Hash128> LocalAssetHashDict;
    string RemoteUrl;
    byte[] DownloadedManifest;
    List<string> DownloadList;

    /// <summary>
    /// StartConnectProcess fills these slots, and ProceedNextDownload refills them one at a time.
    /// </summary>
    const int MaxConnectCount = 10;
    int CurrentConnectingCount;
    int DownloadedCount;
    /// <summary>
    /// ProcessStartedCount also serves as the index of the next DownloadList entry to start.
    /// </summary>
    int ProcessStartedCount;

    /// <summary>
    /// Every running DownloadBytes loop and RunUnitProcess read this flag; only Initialize clears
    /// it.
    /// </summary>
    bool OccuredError;

    /// <summary>
    /// 全ファイルダウンロード進捗
    /// 引数：完了数、DL予定ファイル数
    /// </summary>
    public System.Action<int, int> OnWholeDownloadProceeded { get; set; }
    /// <summary>
    /// 単一ファイルのダウンロード進捗
    /// 引数：進捗(0.0 〜 1.0f)
    /// </summary>
    public System.Action<float> OnUnitFileDowloadProceeded { get; set; }
    /// <summary>
    /// ダウンロード終了
    /// 引数：なし
    /// </summary>
    public System.Action OnDownloadFinished { get; set; }
    /// <summary>
    /// ダウンロードエラー発生
    /// 引数：なし
    /// </summary>
    public System.Action OnErrorOccured { get; set; }



    //       //
    // Setup //
    //       //

    public void Initialize(string ResourceVersion, string BaseUrl)
    {
        Initialized = true;
        CurrentConnectingCount = 0;
        DownloadedCount = 0;
        ProcessStartedCount = 0;
        OccuredError = false;
        // For example, base B with version "7" on Android gives B + "7/Android/", and manifest
        // bundle names are appended to that.
        RemoteUrl = BaseUrl + ResourceVersion + "/" + AssetBundleUtil.GetPlatformDirectoryName(Application.platform) + "/";

        AssetBundleResources.UnloadAll();
    }

    public void StartDownloadProcess()
    {
        // Local hashes must be ready before the remote callback runs
        // CreateDownloadAssetBundleNames, which compares against them.
        SetupLocalManifest();
        SetupRemoteManifest(() =>
        {
            DownloadList = CreateDownloadAssetBundleNames();

            StartConnectProcess();
        });
    }

    public void CloseDownloadProcess()
    {
        if (RemoteManifestBundle != null)
        {
            RemoteManifestBundle.Unload(true);
            RemoteManifestBundle = null;
        }

        if (LocalAssetHashDict != null)
        {
            LocalAssetHashDict.Clear();
            LocalAssetHashDict = null;
        }

        if (DownloadedManifest != null)
        {
            // The manifest is saved only here, after the bundles are written. In this class that
            // happens only on completion, so after a failure the old manifest stays and the next
            // run compares against it again.
            AssetBundleUtil.SaveLocalManifest(DownloadedManifest);
        }

        Initialized = false;
    }

    void SetupLocalManifest()
    {
        var localManifestBundle = AssetBundleUtil.LoadLocalManifestBundle();
        // Unity's bool conversion makes a null bundle false; LocalAssetHashDict then stays null
        // and every bundle is downloaded.
        if (!localManifestBundle)
        {
            return;
        }

        LocalAssetHashDict = new Dictionary<string, Hash128>();

        var localManifest = AssetBundleUtil.LoadAssetBudnleManifest(localManifestBundle);
        localManifest.GetAllAssetBundles().ToList().ForEach(abName =>
        {
            LocalAssetHashDict.Add(abName, localManifest.GetAssetBundleHash(abName));
        });

        // The hashes were copied into the dictionary first, so the bundle and its manifest can be
        // released.
        localManifestBundle.Unload(true);
    }

    void SetupRemoteManifest(System.Action Callback)
    {
        string url = RemoteUrl + AssetBundleDefine.ManifestFileName;

        Action<byte[]> success = bytes =>
        {
            AssetBundleResources.UnloadManifestBundle();
            RemoteManifestBundle = AssetBundleUtil.ExtractDecryptedAssetBundle(bytes);
            RemoteManifest = AssetBundleUtil.LoadAssetBudnleManifest(RemoteManifestBundle);
            DownloadedManifest = bytes;

            // Callback runs only on success; on failure the chain ends after the alert.
            GRUtil.SafeCall(Callback);
        };

        Action<string> failed = error =>
        {
            GRUtil.SafeCall(OnErrorOccured);
            GM.I.ShowAlertPop(GlobalWord.FailDownloadTitle, GlobalWord.FailDownloadResourceWord);
        };

        StartCoroutine(DownloadBytes(url, success, failed));
    }

    IEnumerator DownloadBytes(string Url, System.Action<byte[]> OnSuccess, System.Action<string> Failed, System.Action<float> UpdateProgress = null)
    {
        using (var request = UnityWebRequest.Get(Url))
        {
            request.SendWebRequest();
            while (!request.isDone)
            {
                // Polling stops early on a network error or when another download has failed. The
                // check below then reports failure, even if the error text is null.
                if (request.isNetworkError || OccuredError)
                {
                    break;
                }

                GRUtil.SafeCall(UpdateProgress, request.downloadProgress);

                yield return null;
            }

            if (!string.IsNullOrEmpty(request.error) || OccuredError)
            {
                GRUtil.SafeCall(Failed, request.error);
            }
            else
            {
                GRUtil.SafeCall(OnSuccess, request.downloadHandler.data);
            }
        }
    }

    List<string> CreateDownloadAssetBundleNames()
    {
        var remoteAssetBundleNames = RemoteManifest.GetAllAssetBundles();
        if (LocalAssetHashDict == null || LocalAssetHashDict.Count == 0)
        {
            return remoteAssetBundleNames.ToList();
        }

        var downloadList = new List<string>();
        for (int i = 0; i < remoteAssetBundleNames.Length; i++)
        {
            string abName = remoteAssetBundleNames[i];

            // For example, local {a:h1, b:h2} and remote {a:h1, b:h3, c:h4} give [b, c]; bundles
            // that exist only locally are ignored.
            if (LocalAssetHashDict.ContainsKey(abName))
            {
                var localHash = LocalAssetHashDict[abName];
                var remoteHash = RemoteManifest.GetAssetBundleHash(abName);

                if (localHash != remoteHash)
                {
                    downloadList.Add(abName);
                }
            }
            else
            {
                downloadList.Add(abName);
            }
        }

        return downloadList;
    }


    //          //
    // Download //
    //          //

    public void StartConnectProcess()
    {
        // An up-to-date cache finishes at once and still saves the new manifest.
        if (DownloadList.Count == 0)
        {
            CloseDownloadProcess();
            GRUtil.SafeCall(OnDownloadFinished);
            return;
        }

        for (int i = 0; i < MaxConnectCount; i++)
        {
            if (i >= DownloadList.Count)
            {
                break;
            }

            RunUnitProcess(DownloadList[i]);
        }
    }

    void ProceedNextDownload()
    {
        DownloadedCount++;
        CurrentConnectingCount--;

        // This refills the freed slot. With 25 entries, 10 start at once, and completion number n
        // starts entry 9+n until entry 24 has started.
        if (CanRunNextProcess())
        {
            RunUnitProcess(DownloadList[ProcessStartedCount]);
        }

        GRUtil.SafeCall(OnWholeDownloadProceeded, DownloadedCount, DownloadList.Count);

        // Finishing requires every file to complete, so one failed file means OnDownloadFinished
        // never fires.
        if (DownloadedCount == DownloadList.Count)
        {
            CloseDownloadProcess();
            GRUtil.SafeCall(OnDownloadFinished);
        }
    }

    bool CanRunNextProcess()
    {
        var canRun = DownloadedCount < DownloadList.Count &&
                     ProcessStartedCount < DownloadList.Count &&
                     CurrentConnectingCount < MaxConnectCount;
        return canRun;
    }

    void RunUnitProcess(string AssetPath)
    {
        // After an error, no new request starts, so the counters stop advancing.
        if (OccuredError)
        {
            GM.I.ShowAlertPop(GlobalWord.FailDownloadTitle, GlobalWord.FailDownloadResourceWord);
            return;
        }

        var url = RemoteUrl + AssetPath;
        StartCoroutine(DownloadBytes(url, (bytes) =>
        {
            UnitAssetBundleDownloaded(AssetPath, bytes);
        }, (error) =>
        {
            UnitAssetBundleDownloadFailed(AssetPath, error);
        }));

        CurrentConnectingCount++;
        ProcessStartedCount++;
    }

    void UnitAssetBundleDownloaded(string AssetName, byte[] Bytes)
    {
        try
        {
            var path = AssetBundleDefine.StorageRootPath + AssetName;
            // A name that resolves outside the storage root is handled as a failed download.
            if (!IsUnderStorageRoot(path))
            {
                UnitAssetBundleDownloadFailed(AssetName, null);
                return;
            }

            AssetBundleUtil.CreateDirectoryFromFilePath(path);

            File.WriteAllBytes(path, Bytes);
            ProceedNextDownload();
        }
        catch (Exception e)
        {
            UnitAssetBundleDownloadFailed(AssetName, e.Message);
        }
    }

    static bool IsUnderStorageRoot(string FilePath)
    {
        var rootPath = AssetBundleDefine.StorageRootPath;
        var root = Path.GetFullPath(string.IsNullOrEmpty(rootPath) ? "." : rootPath);
        // The trailing separator stops a sibling like "/p/cache2/x" from matching root
        // "/p/cache/". Likewise, a name "../x" under "/d/ab/" resolves to "/d/x" and is rejected.
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }

        var fullPath = Path.GetFullPath(FilePath);
        return fullPath.StartsWith(root, StringComparison.Ordinal);
    }

    void UnitAssetBundleDownloadFailed(string AssetName, string Error)
    {
        // The flag makes the other running DownloadBytes loops break and fail. OnErrorOccured can
        // therefore fire once per failing file.
        OccuredError = true;

        GRUtil.SafeCall(OnErrorOccured);
    }
}
