/*
 * Meets the IAssetBundleDownloader contract, but Initialize, StartDownloadProcess and
 * CloseDownloadProcess have empty bodies, so this class never invokes any of the callbacks.
 */
using System;
using UnityEngine;
public class SpecifiedAssetBundleDownloader : MonoBehaviour, IAssetBundleDownloader
{
    public Action<int, int> OnWholeDownloadProceeded { get; set; }
    public Action<float> OnUnitFileDowloadProceeded { get; set; }
    public Action OnDownloadFinished { get; set; }
    public Action OnErrorOccured { get; set; }

    public void Initialize(string ResourceVersion, string BaseUrl)
    {
    }

    public void StartDownloadProcess()
    {
    }

    public void CloseDownloadProcess()
    {
    }
}
