/*
 * After a scene transition ends, checks server data and marks a reboot when the app is below the
 * minimum version or a newer master data version exists, then shows the matching popup.
 * OnExitTransitionDidFinish runs CheckServerDataIfNeeded. That method skips the work while
 * GRUtil.ShouldAvoidUpdateData holds or a purchase is processing, and otherwise hands off to
 * CheckServerData. CheckServerData is guarded by IsExecuting so that checks do not overlap. A
 * timer clears that guard after GlobalParameter.TimeOutSeconds as a fallback.
 */
using System;
using UnityEngine;
using UniRx;

public class ChangeScenePostprocessor : MonoBehaviour
{
    public bool IsExecuting { get; private set; }

    public bool ShouldReboot { get; private set; }

    private IDisposable TimeOutDisposer;

    public System.Collections.IEnumerator OnExitTransitionDidFinish()
    {
        {
            var sceneInfo = SingletonMonoBehaviour<GRSceneManager>.Instance.NowSceneInfo;
            if (sceneInfo.Scene != GRSceneManager.MainScene.Story)
            {
                Novel.StatusManager.isMessageShowing = false;
            }
        }

        yield return CheckServerDataIfNeeded();

        // マスター情報更新時はLoadingロジックで吸収
        if (GRGameManager.IsReboot)
        {
            if (SingletonMonoBehaviour<GRSceneManager>.Instance.NowSceneInfo.Scene == GRSceneManager.MainScene.Loading)
            {
                // Started as a separate coroutine and not awaited, so this method finishes before
                // that load does.
                StartCoroutine(GD.I.GetMasterDataAsync(true, true));
            }
        }
    }

    public System.Collections.IEnumerator CheckServerDataIfNeeded(bool ShouldInterruptUserAction = false, Action<bool> OnSuccessCB = null)
    {
        if (GRUtil.ShouldAvoidUpdateData()) { yield break; }

        if (SVC.Purchase.IsPurchaseProcessing) { yield break; }

        yield return CheckServerData(ShouldInterruptUserAction, OnSuccessCB);
    }

    public System.Collections.IEnumerator CheckServerData(bool ShouldInterruptUserAction = false, Action<bool> OnSuccessCB = null)
    {
        if (IsExecuting) { yield break; }

        // NoCache: データ更新などサーバーからの情報に依存する処理が指定されている場合にぐるぐるを出す
        if (ShouldInterruptUserAction)
        {
            LoadIconView.Show();
        }

        IsExecuting = true;
        ShouldReboot = false;

        // 一定時間経っても読み込めなかった場合は、指定の処理を強制的に終了させてぐるぐるを消す
        TimeOutDisposer = Observable.Timer(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds)).Subscribe(_ =>
        {
            IsExecuting = false;
						if (ShouldInterruptUserAction)
						{
							LoadIconView.Hide();
						}
        });

        yield return GD.I.GetMasterDataAsync(false, false);

        // メンテナンス中は更新確認をしない
        if (!GM.I.IsInMaintenance)
        {
            // forceupdate
            string minVersion = GD.M.VersionEntity.MinVersionAndroid;
            // A force update takes priority: the data update check runs only when the app version
            // meets MinVersionAndroid.
            if (!GRUtil.IsUnlockTargetAppVer(minVersion, GRAppVersion.GetAppVersion()))
            {
                ShouldReboot = true;
                GD.I.ShowForceUpdatePopup();
            }
            // データ更新
            else if (GD.I.CanUpdateMasterVersion())
            {
                ShouldReboot = true;
                ShowDataUpdatePopup();
            }
        }

        IsExecuting = false;

        if (TimeOutDisposer != null)
        {
            TimeOutDisposer.Dispose();
            TimeOutDisposer = null;
        }

				if (ShouldInterruptUserAction)
				{
					LoadIconView.Hide();
				}

				// OnSuccessCB receives ShouldReboot. It is reached only when the check runs to the
				// end, not on the early exits above or in CheckServerDataIfNeeded.
				GRUtil.SafeCall(OnSuccessCB, ShouldReboot);
    }

    private void ShowDataUpdatePopup()
    {
        var sceneInfo = SingletonMonoBehaviour<GRSceneManager>.Instance.NowSceneInfo;
        var scene = sceneInfo.Scene;
        // No popup is shown on Loading or Top, even though the caller has already set
        // ShouldReboot.
        if (scene == GRSceneManager.MainScene.Loading || scene == GRSceneManager.MainScene.Top)
        {
            return;
        }

        GameObject Prefab = GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true);

        PopupCommon p = (Instantiate(Prefab)).GetComponent<PopupCommon>();
        var text = GlobalWord.RestartForData;

        p.Init(text, false);

        p.MakeCanvasOverlay();
        // 2100 places the popup above the loading canvas that ChangeScenePreprocessor builds,
        // whose sorting order is 1000.
        p.SetSortingOrder(2100);
        p.HideThirdButton();
        p.OkEvent = () => { GD.I.Reboot(); };
    }
}
