/*
 * Shows two ways to get encrypted asset bundles: through VersionBasedAssetBundleDownloader
 * followed by AssetBundleResources, and by a direct web request that decrypts and opens one bundle
 * in memory. Start runs only the downloader path.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Beast.Demo
{
    public class GRAssetBundleDemo : MonoBehaviour
    {
        private const string Url = "https://assets.example/dev/sample/";

        private void Start()
        {
            ViaDonloaderSample();
        }

        private void ViaDonloaderSample()
        {
            // Unloading everything first means no bundle from an earlier run is still open when
            // the new ones load.
            AssetBundle.UnloadAllAssetBundles(true);
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            var downloader = gameObject.AddComponent<VersionBasedAssetBundleDownloader>();
            downloader.Initialize("sample_3", Url);
            downloader.OnWholeDownloadProceeded = (index, max) =>
            {
            };
            downloader.OnUnitFileDowloadProceeded = progress =>
            {
            };
            // AssetBundleResources is initialized only once the download has finished; Load still
            // returns null unless asset bundle mode is on.
            downloader.OnDownloadFinished = () =>
            {
                sw.Stop();
                var ts = sw.Elapsed;

                AssetBundleResources.Initialize (() => {
                });

                var prefab = AssetBundleResources.Load<GameObject>("sample0");
                var instance = Instantiate(prefab);
            };
            downloader.StartDownloadProcess();
        }

        private void SimpleDownloadSample()
        {
            StartCoroutine(Download(Url));
        }

        private IEnumerator Download(string url)
        {
            using (var request = UnityWebRequest.Get(url + "sample0"))
            {
                // The response body is the encrypted bundle, so it must pass through Decrypt
                // before LoadFromMemory.
                yield return request.Send();
                var downloaded = request.downloadHandler.data;
                var decrypted = AssetBundleUtil.Decrypt(downloaded);
                var bundle = AssetBundle.LoadFromMemory(decrypted);
                var go = bundle.LoadAsset("sample0") as GameObject;
                var instance = Instantiate(go);
            }
        }
    }
}
