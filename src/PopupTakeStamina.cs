/*
 * Stamina recovery popup with several routes: trading gold, StaminaOne or StaminaTwo items, buying
 * with real money, or watching a reward video. Start loads the item icons, reads the per-exchange
 * item counts from GM.I parameters, shows the price and the remaining video count, and wires each
 * button. Every successful route goes through AddStamina, which adds that item's stamina amount
 * and opens a confirmation popup whose OK closes both popups; the item and purchase routes also
 * send a spend log to the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupTakeStamina : PopupCommon {
    // 金コイン交換スタミナ完治ボタン
    [SerializeField]
    private CommonButton GoldItemButton;
    // 有料スタミナ完治ボタン
    [SerializeField]
    private CommonButton PurchaseButton;
    // 動画視聴スタミナ回復ボタン
    [SerializeField]
    private CommonButton VideoButton;
    [SerializeField]
    private CommonButton StaminaOneItemButton;
    [SerializeField]
    private CommonButton StaminaTwoItemButton;
    // 同意確認ボタン
    [SerializeField]
    private CommonButton LeagalButton;
    [SerializeField]
    private Image GoldItemImage;
    [SerializeField]
    private Image StaminaOneItemImage;
    [SerializeField]
    private Image StaminaTwoItemImage;
    [SerializeField]
    private Text GoldItemTitleText;
    [SerializeField]
    private Text GoldItemText;
    [SerializeField]
    private Text StaminaOneItemText;
    [SerializeField]
    private Text StaminaTwoItemText;
    // 有料補給課金ボタンテキスト
    [SerializeField]
    private Text PurchaseText;
    // 動画視聴回復ボタンテキスト
    [SerializeField]
    private Text VideoText;

    protected override void Start() {
        base.Start();

        // 土台画像設定
        var goldItem = SVC.Entity.GetItemEntity(ItemKey.Gold);
        GoldItemImage.sprite = GRResourceCommon.LoadSprite("Textures/Item/" + goldItem.ThumbnailImage);
        var staminaOneItem = SVC.Entity.GetItemEntity(ItemKey.StaminaOne);
        StaminaOneItemImage.sprite = GRResourceCommon.LoadSprite("Textures/Item/" + staminaOneItem.ThumbnailImage);
        var staminaTwoItem = SVC.Entity.GetItemEntity(ItemKey.StaminaTwo);
        StaminaTwoItemImage.sprite = GRResourceCommon.LoadSprite("Textures/Item/" + staminaTwoItem.ThumbnailImage);

        // 商品個数情報の取得
        int consumeGoldCount = (int)GM.I.GetParam("ap_consume_gold_item_count");
        // The parameter values are cast to int, so any fractional part is dropped; the same counts
        // are shown on the buttons and charged as the cost in TakeStaminaEvent.
        int consumeStaminaOneCount = (int)GM.I.GetParam("ap_consume_ap1_item_count");
        int consumeStaminaTwoCount = (int)GM.I.GetParam("ap_consume_ap2_item_count");

        // 動画視聴回数取得
        int recoveryCount = SVC.Entity.GetPlayerVideoEntity(AdZone.VideoRecoverAP).Count;

        // テキスト情報の設定
        GoldItemTitleText.text = consumeGoldCount.ToString() + "個と交換で";
        // Count is the number of reward videos left for AP recovery; the video button is disabled
        // when it is 0, and the reward callback decrements it.
        GoldItemText.text = consumeGoldCount.ToString();
        StaminaOneItemText.text = consumeStaminaOneCount.ToString();
        StaminaTwoItemText.text = consumeStaminaTwoCount.ToString();
        // Gold is exchanged for the StaminaTwo recovery amount, so spending gold gives the same
        // recovery as a StaminaTwo item.
        PurchaseText.text = SVC.Purchase.GetStaminaPriceString();
        VideoText.text = "本日あと" + recoveryCount + "回";

        // 金コイン交換スタミナ完治ボタンイベント設定
        GoldItemButton.Event = () => TakeStaminaEvent(ItemKey.Gold, consumeGoldCount, ItemKey.StaminaTwo);
        // スタミナアイテム1交換スタミナ回復ボタンイベント設定
        StaminaOneItemButton.Event = () => TakeStaminaEvent(ItemKey.StaminaOne, consumeStaminaOneCount, ItemKey.StaminaOne);
        // たニーのはね完治ボタンイベント設定
        StaminaTwoItemButton.Event = () => TakeStaminaEvent(ItemKey.StaminaTwo, consumeStaminaTwoCount, ItemKey.StaminaTwo);

        // 課金ボタンのイベント設定
        PurchaseButton.Event = () => SVC.Purchase.PurchaseStamina(() => {
            this.AddStamina(ItemKey.StaminaTwo);
            // The purchase log sends 1000 in the Stp slot, where item routes send the consumed
            // item's ItemId, and sends the price where they send the item count.
            this.RequestSpendLog(1000, (int)SVC.Purchase.GetStaminaPrice(), ItemKey.StaminaTwo);
            SVC.Ana.SendPurchaseStaminaLogEvent();
        });

        // ビデオ回復ボタンのイベント設定
        VideoButton.SetEnabled(recoveryCount > 0);
        VideoButton.Event = () => SVC.Ad.ShowRewardVideoAd(AdZone.VideoContinue, () => {
            // Only the reward callback decrements the remaining count and grants StaminaOne's
            // recovery amount.
            SVC.Entity.GetPlayerVideoEntity(AdZone.VideoRecoverAP).Count--;
            this.AddStamina(ItemKey.StaminaOne);
        });

        // 同意確認ボタンのイベント設定
        LeagalButton.Event = () => UnityEngine.Application.OpenURL(GM.I.GetWord("setting_url_leagal"));
    }

    /// <summary>
    /// スタミナ回復イベント.
    /// </summary>
    /// <param name="ConsumeType">Consume type.</param>
    /// <param name="ConsumeCount">Consume count.</param>
    /// <param name="EarnItem">Earn item.</param>
    private void TakeStaminaEvent(string ConsumeType, int ConsumeCount, string EarnItem) {
        // アイテムを持っていない場合
        if (SVC.Item.GetItemCount(ConsumeType) < ConsumeCount) {
            // Compares the owned count with the full cost; e.g. owning 2 when 3 are needed shows
            // the no-item popup and consumes nothing.
            this.ShowNoItemPop();
        }
        else {
            // アイテム消費・スタミナ加算
            SVC.Item.Consume(ConsumeType, ConsumeCount, ConsumeOrigin.TakeStamina);
            // Items are consumed before stamina is added and the log is sent, with
            // ConsumeOrigin.TakeStamina marking the source.
            this.AddStamina(EarnItem);

            // ログ送信
            var itemId = SVC.Entity.GetItemEntity(ConsumeType).ItemId;
            this.RequestSpendLog(itemId, ConsumeCount, EarnItem);
        }
    }

    /// <summary>
    /// スタミナ加算処理.
    /// </summary>
    /// <param name="Type">Type.</param>
    private void AddStamina(string Type){
        // 回復量はアイテムによるので、アイテムごとの回復量を取得する
        var addStamina = SVC.Item.GetStaminaAmount(Type);
        // The amount comes from SVC.Item by item key, so EarnItem alone decides the recovery,
        // independent of what was consumed.
        SVC.CStatus.AddStamina(addStamina);

        // ポップアップ表示
        var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
        var title = GM.I.GetWord("popup_stamina_heal_title");
        var desc = GM.I.GetWord("popup_stamina_heal_desc");
        popup.Init(title, desc, false);
        // OK closes the confirmation and then this popup, so a single recovery ends the stamina
        // popup.
        popup.OkEvent = () => {
            popup.Hide();
            this.Hide();
        };
    }

    /// <summary>
    /// スタミナ回復ログリクエスト.
    /// </summary>
    /// <param name="Stp">Stp.</param>
    /// <param name="ConsumeCount">Consume count.</param>
    /// <param name="Item">Item.</param>
    private void RequestSpendLog(int Stp, int ConsumeCount, string Item){
        // サーバにログを残しに行く
        SVC.Server.RequestStaminaSpendLog(Stp, (int)ConsumeCount, Item);
    }

    /// <summary>
    /// アイテムを所持していない.
    /// </summary>
    private void ShowNoItemPop() {
        // Only informs the player; this stamina popup is left open.
        var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
        var title = GM.I.GetWord("popup_stamina_no_item_title");
        var desc = GM.I.GetWord("popup_stamina_no_item_desc");
        popup.Init(title, desc, false);
    }
}
