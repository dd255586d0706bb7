/*
 * Share popup. Init shows the screenshot scaled to the mask height, binds the share button and
 * registers a SocialConnector callback. A share tap and a completed Twitter or LINE share each run
 * ShareAfterEvent, which calls SuccessEvent when the share service allows the effect and then
 * hides the popup. Update refreshes the next-share minutes text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using System;

/// <summary>
/// シェアポップアップ.
/// </summary>
public class PopupShare : BasePopup {

    /// <summary>
    /// シェアボタン.
    /// </summary>
    [SerializeField]
    private Button ShareButton;
    /// <summary>
    /// シェア画像のImage.
    /// </summary>
    [SerializeField]
    private Image ScreenShot;
    /// <summary>
    /// シェア画像マスク.
    /// </summary>
    [SerializeField]
    private RectTransform ScreenShotMask;
    /// <summary>
    /// 次回シェア可能時間.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI NextShareLastMinText;

    /// <summary>
    /// シェア成功時のコールバック.
    /// </summary>
    private Action SuccessEvent;
    
    /// <summary>
    /// 初期化.
    /// </summary>
    public void Init(Sprite Sprite, Action SuccessEvent = null) {
        this.SuccessEvent = SuccessEvent;

        // マスク設定
        this.ScreenShot.sprite = Sprite;
        this.ScreenShot.color = Color.white;
        this.ScreenShot.SetNativeSize();
        // Both axes are scaled by the mask-to-image height ratio, which keeps the aspect ratio;
        // e.g. a 1080x1920 native image in a 960-high mask gets 0.5 and becomes 540x960.
        var fixDelta = this.ScreenShotMask.sizeDelta.y / this.ScreenShot.rectTransform.sizeDelta.y;
        this.ScreenShot.rectTransform.sizeDelta = new Vector2(this.ScreenShot.rectTransform.sizeDelta.x * fixDelta, this.ScreenShot.rectTransform.sizeDelta.y * fixDelta);

        this.Bind();

        //シェア完了後に再度呼び出される際に、徐々に位置がずれていくため
        this.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;

        // アナリティクス情報登録
        SocialConnector.Callback = (completed, activityType, stringActivityType) =>
        {
            SocialConnectorCallback(completed, activityType);
        };
    }

    private void Bind() {
        // シェアボタン
        this.ShareButton.OnClickAsObservable().Subscribe(_ => {
            SocialConnector.Share(GM.I.GetWord("share_text"), string.Empty, SVC.Share.ImagePath);
            // ShareAfterEvent runs as soon as the share sheet is requested, and it can run again
            // from the callback when a Twitter or LINE share completes.
            this.ShareAfterEvent();
        }).AddTo(this);
    }

    private void Update() {
        if(this.NextShareLastMinText != null){
            this.NextShareLastMinText.text = SVC.Share.GetNextShareLastMin().ToString();
        }
    }

    private void SocialConnectorCallback(bool Completed, SocialConnector.ActivityType ActivityType){
        // Cancelled or failed shares are ignored, and so are completed shares to any activity type
        // other than Twitter or LINE.
        if(Completed == false){ return; }

        if(ActivityType == SocialConnector.ActivityType.Twitter || ActivityType == SocialConnector.ActivityType.Line){
            SVC.Ana.SendShareLogEvent(ActivityType);
            this.ShareAfterEvent();
        }
    }

    private void ShareAfterEvent(){
        if(this.SuccessEvent != null && SVC.Share.CanShareEffect()){
            this.SuccessEvent.SafeCall();
        }
        this.Hide();
    }
}
