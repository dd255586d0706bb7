/*
 * One popup serves two prompts, chosen by Init's Type: a store review request and a request to
 * turn push notifications back on. Each variant sets the text and assigns its own OkEvent and
 * NoEvent, so Init must run before the buttons are used.
 */
using TMPro;
using UnityEngine;

public class PopupReview : PopupCommon {

    public enum Type {
        Review,     // レビュー
        PushOnAppeal    // 再訴求Push
    }

    [SerializeField]
    private TextMeshProUGUI ReviewAppealText;     // プッシュON再訴求テキスト

    // 初期化
    public void Init(Type type) {
        switch (type) {
            case Type.Review:
                this.InitReview();
                break;

            case Type.PushOnAppeal:
                this.InitPushOnAppeal();
                break;
        }
    }

    // レビュー初期化
    private void InitReview() {
        this.ReviewAppealText.text = GM.I.GetWord("review_appeal_text");

        // Both answers to the review prompt set EnableReview to false and save the player data, so
        // agreeing and declining record the same flag.
        OkEvent = () => {
            ForeverNoEvent();
            Hide();
            UnityEngine.Application.OpenURL(GM.I.GetWord("review_url_android"));
        };

        NoEvent = () => {
            this.ForeverNoEvent();
            Hide();
        };
    }

    // プッシュON再訴求初期化
    private void InitPushOnAppeal() {
        this.ReviewAppealText.text = GM.I.GetWord("push_on_appeal_text");

        OkEvent = () => {
            SVC.Push.SetSubscribeAll(true);
            Hide();
        };

        // Declining turns off both notification flags on the push service and leaves the
        // subscriptions unchanged.
        NoEvent = () => {
            SVC.Push.EnableNoti = false;
            SVC.Push.EnableAPFullNoti = false;
            Hide();
        };
    }

    private void ForeverNoEvent() {
        GD.M.PlayerEntity.Value.EnableReview = false;
        GD.M.SavePlayerData();
    }
}
