/*
 * Keeps at most one master-data download error popup, held in a static field. ShowIfPossible does
 * nothing while one exists, and HideIfNeeded hides it and clears the field so a later call can
 * create it again. IsVisible reports whether the field is set.
 */
using System;
using UniRx;
using UnityEngine;

public class PopupMasterLoadError : PopupCommon
{
    private static PopupCommon Instance;

    public static void ShowIfPossible(Action OnTapOkCB = null)
    {
        if (Instance != null)
        {
            return;
        }

        var prefab = GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true);
        Instance = Instantiate(prefab).GetComponent<PopupCommon>();
        Instance.Init(GlobalWord.FailDownloadTitle, GlobalWord.FailDownloadMasterdataWord);
        Instance.OkText.text = GlobalWord.FailDownloadOkText;
        Instance.HideNoButton();
        Instance.HideThirdButton();
        Instance.MakeCanvasOverlay();
        // The popup is put on an overlay canvas with sorting order 2100 so it draws above the
        // other canvases.
        Instance.SetSortingOrder(2100);

        // Without a callback there is no OK button, so only HideIfNeeded can close the popup.
        if (OnTapOkCB == null)
        {
            Instance.HideOkButton();
        }
        else
        {
            // On each OK tap the callback runs at once, and ReleaseOk is scheduled one second
            // later. AddTo ties that timer to the popup's lifetime.
            Instance.OkEvent = () =>
            {
                Observable.Timer(TimeSpan.FromSeconds(1))
                        .Subscribe(_ => { Instance.ReleaseOk(); })
                        .AddTo(Instance);

                GRUtil.SafeCall(OnTapOkCB);
            };
        }
    }

    public static void HideIfNeeded()
    {
        if (Instance == null)
        {
            return;
        }

        Instance.Hide();
        Instance = null;
    }

    public static bool IsVisible()
    {
        return Instance != null;
    }
}
