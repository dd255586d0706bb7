/*
 * Sets up the game-over continue popup with four ways out: spend gold items, buy a continue, watch
 * a reward video, or retire. Init loads the gold thumbnail, reads the gold cost from a game
 * parameter and the remaining video count, and writes them into the labels. It then binds each
 * button to a closure that hides the rectangle back banner before it acts. The gold and purchase
 * paths call ReviveEvent with ContinueType.All and the video path calls it with Half. Retire hides
 * the popup, plays a game-over cut-in and returns to stage select, and AfterEvent shows the banner
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupContinue : BasePopup
{
    [SerializeField]
    private CommonButton GoldItemButton;
    [SerializeField]
    private CommonButton PurchaseButton;
    [SerializeField]
    private CommonButton VideoButton;
    [SerializeField]
    private CommonButton RetireButton;
    [SerializeField]
    private CommonButton LeagalButton;
    [SerializeField]
    private Image GoldItemImage;
    [SerializeField]
    private Text GoldItemTitleText;
    [SerializeField]
    private Text GoldItemText;
    [SerializeField]
    private Text PurchaseText;
    [SerializeField]
    private Text VideoText;

    public void Init(Action<BlockModel.ContinueType> ReviveEvent)
    {
        ItemEntity ItemEntity = SVC.Entity.GetItemEntity(ItemKey.Gold);
        GoldItemImage.sprite = GRResourceCommon.LoadSprite("Textures/Item/" + ItemEntity.ThumbnailImage, false);
        // The closures capture this value, so the cost is fixed when Init runs.
        int ContinueConsumeItemCount = (int)GM.I.GetParam("continue_consume_gold_item_count");
        int VideoPlayCount           = SVC.Entity.GetPlayerVideoEntity(AdZone.VideoContinue).Count;
        GoldItemTitleText.text = ContinueConsumeItemCount.ToString() + "個と交換で";
        GoldItemText.text      = ContinueConsumeItemCount.ToString();
        PurchaseText.text      = SVC.Purchase.GetContinuePriceString();
        VideoText.text         = "本日あと" + VideoPlayCount + "回";

        GoldItemButton.Event = () =>
        {
            SVC.Ad.GetRectBanner(AdZone.RectGameOver).HideBackBanner();
            // Checks the held gold when the button is clicked, not at Init. Example: a cost of 5
            // with 3 held opens ShowNoItemPop and neither consumes anything nor revives.
            if (SVC.Item.GetItemCount(ItemKey.Gold) < ContinueConsumeItemCount)
            {
                ShowNoItemPop();
            }
            else
            {
                // Consumes the gold first, then logs the spend with the gold item id and the
                // count, and revives last.
                SVC.Item.Consume(ItemKey.Gold, ContinueConsumeItemCount, ConsumeOrigin.InGameContinue);
                int ItemId = SVC.Entity.GetItemEntity(ItemKey.Gold).ItemId;
                SVC.Server.RequestContinueSpendLog(ItemId, ContinueConsumeItemCount);
                ReviveEvent(BlockModel.ContinueType.All);
            }
        };
        PurchaseButton.Event = delegate
        {
            // The revive and the banner hide run only in the success callback; the second callback
            // is null.
            SVC.Purchase.PurchaseContinue(() =>
            {
                // Logs the spend with the fixed id shown and the current continue price.
                SVC.Server.RequestContinueSpendLog(1000, SVC.Purchase.GetContinuePrice());
                SVC.Ad.GetRectBanner(AdZone.RectGameOver).HideBackBanner();
                ReviveEvent(BlockModel.ContinueType.All);
            }, null);
        };
        VideoButton.SetEnabled(0 < VideoPlayCount);
        VideoButton.Event = delegate
        {
            SVC.Ad.GetRectBanner(AdZone.RectGameOver).HideBackBanner();
            SVC.Ad.ShowRewardVideoAd(AdZone.VideoContinue, () =>
            {
                // The stored count drops only after the reward callback, so the next time this
                // popup opens it shows one fewer.
                SVC.Entity.GetPlayerVideoEntity(AdZone.VideoContinue).Count--;
                ReviveEvent(BlockModel.ContinueType.Half);
            }, null);
        };
        RetireButton.Event = () =>
        {
            SVC.Ad.GetRectBanner(AdZone.RectGameOver).HideBackBanner();
            SingletonMonoBehaviour<GRAudioManager>.Instance.StopSE();
            // The cut-in is created only after Hide completes, and the scene change waits for the
            // cut-in's AfterEvent.
            Hide(() =>
            {
                BaseCutin cutin = Instantiate(GRResourceCommon.LoadPrefab(CutinExt.ObtainPath(Cutin.GameOver), false)).GetComponent<BaseCutin>();
                cutin.AfterEvent = () =>
                {
                    SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.SelectStage);
                };
            });
        };
        LeagalButton.Event = () => Application.OpenURL(GM.I.GetWord("setting_url_leagal"));
        // Shows the back banner again through the base popup's AfterEvent hook.
        AfterEvent = () => SVC.Ad.GetRectBanner(AdZone.RectGameOver).ShowBackBanner();
    }

    /// <summary>
    /// Opens a common popup with no No button; OK and Third both hide it and show the banner again,
    /// because the gold click had hidden it.
    /// </summary>
    private void ShowNoItemPop()
    {
        PopupCommon popup                = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
        string      title                = GM.I.GetWord("popup_continue_no_item_title");
        string      desc                 = GM.I.GetWord("popup_continue_no_item_desc");
        popup.Init(title, desc, false);
        popup.OkEvent = () => popup.Hide(() => SVC.Ad.GetRectBanner(AdZone.RectGameOver).ShowBackBanner());
        popup.ThirdEvent = () => popup.Hide(() => SVC.Ad.GetRectBanner(AdZone.RectGameOver).ShowBackBanner());
    }
}
