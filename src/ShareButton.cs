/*
 * Share button that grabs a screenshot on press and runs the share flow on click, playing its own
 * camera sound in place of the default one.
 */
using UniRx;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// シェアボタン
/// </summary>
public class ShareButton: CommonButton, IPointerDownHandler
{
    [SerializeField] private bool IsShowPopup = true;
    [SerializeField] private bool CanTakeScreenshot = true;

    protected override void Awake()
    {
        base.Awake();

        this.IsPlaySe = false;
        this.IsOnce = true;
    }

    public void Init(Action SuccessEvent = null, Action StartEvent = null, Action CancelEvent = null)
    {
        // This flag is shared by the click handler and the callbacks of this Init call; it blocks
        // further clicks until the share succeeds or is cancelled.
        bool isShowPopup = false;

        this.Button.OnClickAsObservable()
            .Subscribe(_ =>
            {
                if (isShowPopup) { return; }
                isShowPopup = true;

                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(
                    ResourcesData.SeCameraShere, false);

                if (StartEvent != null) StartEvent();

                Action<Action> onClosePopup = CB => 
                {
                    isShowPopup = false;
                    GRUtil.SafeCall(CB);
                };
                
                Action onSuccess = () => onClosePopup(SuccessEvent);
                Action onStart   = () => { };
                Action onCancel  = () => onClosePopup(CancelEvent);
                if (IsShowPopup)
                {
                    // When IsShowPopup is true the SVC.Share.Share coroutine runs; otherwise
                    // ShowPopup is called directly with the same callbacks.
                    StartCoroutine(SVC.Share.Share(onSuccess, onStart, onCancel));
                }
                else
                {
                    SVC.Share.ShowPopup(onSuccess, onStart, onCancel);
                }
            }).AddTo(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(!CanTakeScreenshot) { return; }

        // Pointer down comes before the click, so the screenshot starts loading before the share
        // flow begins.
        StartCoroutine(SVC.Share.LoadScreenshot());
    }
}
