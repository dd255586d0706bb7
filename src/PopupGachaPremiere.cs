/*
 * Extends the gacha popup for gold, adding paid purchase buttons, "plus" variants and a history
 * list. Init shows the gold count and fills the left and right purchase buttons with store prices
 * and draw counts when they are wired. When entity.IsShowPlusCount is set, it swaps the right
 * buttons for plus versions labelled one below GachaCountRight. The purchase buttons call
 * PlayGacha with ConsumeType.Purchase, while the plus item button uses the base class's
 * ConsumeType. The history buttons play animator states, and HistoryCellInit fills the scroll
 * view.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupGachaPremiere : BasePopupGacha
{
    [SerializeField]
    protected CommonButton GachaButtonPurchaseLeft;
    [SerializeField]
    protected CommonButton GachaButtonPurchaseRight;
    [SerializeField]
    protected Text PurchasePriceCountTextLeft;
    [SerializeField]
    protected Text PurchasePriceCountTextRight;
    [SerializeField]
    protected TextMeshProUGUI PurchaseCountTextLeft;
    [SerializeField]
    protected TextMeshProUGUI PurchaseCountTextOutlineLeft;
    [SerializeField]
    protected TextMeshProUGUI PurchaseCountTextRight;
    [SerializeField]
    protected TextMeshProUGUI PurchaseCountTextOutlineRight;

    [SerializeField]
    protected CommonButton GachaButtonPurchaseRightPlus;
    [SerializeField]
    protected TextMeshProUGUI PurchaseCountTextRightPlus;
    [SerializeField]
    protected TextMeshProUGUI PurchaseCountTextOutlineRightPlus;
    [SerializeField]
    protected Text PurchasePriceCountTextRightPlus;

    [SerializeField]
    protected CommonButton GachaButtonRightPlus;
    [SerializeField]
    protected TextMeshProUGUI GachaCountTextRightPlus;
    [SerializeField]
    protected TextMeshProUGUI GachaCountTextOutlineRightPlus;
    [SerializeField]
    protected Text GachaPriceCountTextRightPlus;

    [SerializeField]
    protected CommonButton GachaHistoryShow;
    [SerializeField]
    protected CommonButton GachaHistoryHide;
    [SerializeField]
    protected BaseScrollRect HistoryScrollView;

    public override void Init(GachaEntity entity)
    {
        base.Init(entity);
        
        this.MyItemCountText.text = SVC.Item.GetItemCount(ItemKey.Gold).ToString();

        //ガチャが回せる回数を取得
        string gachaCountLeft = this.Entity.GachaCountLeft.ToString();
        string gachaCountRight = this.Entity.GachaCountRight.ToString();

        //ガチャを回す(フルラン)
        if (this.GachaButtonPurchaseLeft)
        {
            this.PurchasePriceCountTextLeft.text = SVC.Purchase.GetPriceString(entity.GachaProductTypeLeft);
            this.PurchaseCountTextLeft.text = gachaCountLeft;
            this.PurchaseCountTextOutlineLeft.text = gachaCountLeft;
            this.GachaButtonPurchaseLeft.Event = () => PlayGacha(GachaService.GachaButtonType.Left, GachaService.ConsumeType.Purchase, 0);
        }
        if (this.GachaButtonPurchaseRight)
        {
            this.PurchasePriceCountTextRight.text = SVC.Purchase.GetPriceString(entity.GachaProductTypeRight);
            this.PurchaseCountTextRight.text = gachaCountRight;
            this.PurchaseCountTextOutlineRight.text = gachaCountRight;
            this.GachaButtonPurchaseRight.Event = () => PlayGacha(GachaService.GachaButtonType.Right, GachaService.ConsumeType.Purchase, 0);
        }

        // Example: a GachaCountRight of 11 labels the plus buttons "10"; they still pass Right to
        // PlayGacha, just as the plain right buttons do.
        var gachaCountPlus = (this.Entity.GachaCountRight - 1).ToString();
        //ガチャを回す(プラス)
        if (entity.IsShowPlusCount)
        {
            if (this.GachaButtonPurchaseRightPlus)
            {
                // Hides the normal right purchase button and shows the plus button in its place,
                // priced with the same right product type.
                this.GachaButtonPurchaseRight.gameObject.SetActive(false);
                this.GachaButtonPurchaseRightPlus.gameObject.SetActive(true);
                this.PurchasePriceCountTextRightPlus.text = SVC.Purchase.GetPriceString(entity.GachaProductTypeRight);
                this.PurchaseCountTextRightPlus.text = gachaCountPlus;
                this.PurchaseCountTextOutlineRightPlus.text = gachaCountPlus;
                this.GachaButtonPurchaseRightPlus.Event = () => PlayGacha(GachaService.GachaButtonType.Right, GachaService.ConsumeType.Purchase, 0);
            }
            if (this.GachaButtonRightPlus)
            {
                // Same swap for the item-priced right button, whose price label comes from
                // GachaPriceItemRight.
                this.GachaButtonRight.gameObject.SetActive(false);
                this.GachaButtonRightPlus.gameObject.SetActive(true);
                this.GachaPriceCountTextRightPlus.text = this.Entity.GachaPriceItemRight.ToString();
                this.GachaCountTextRightPlus.text = gachaCountPlus;
                this.GachaCountTextOutlineRightPlus.text = gachaCountPlus;
                this.GachaButtonRightPlus.Event = () => PlayGacha(GachaService.GachaButtonType.Right, this.ConsumeType, 0);
            }
        }

        //ガチャ履歴
        this.GachaHistoryShow.Event = () => Play("GachaPopupHistoryShow");
        this.GachaHistoryHide.Event = () => Play("GachaPopupHistoryHide");
        HistoryCellInit();
    }

    /// <summary>
    /// 課金失敗
    /// </summary>
    public void OnPurchaseFailed()
    {
    }

    /// <summary>
    /// Walks the history list in reverse, so the last entry is added first. Each cell gets a
    /// level-1 ball param for its thumbnail, with IsNew cleared so no NEW badge shows, and its
    /// detail popup limited to a return button.
    /// </summary>
    protected void HistoryCellInit()
    {
        foreach (PlayerGachaHistoryEntity History in GD.M.PlayerGachaHistoryList.AsEnumerable().Reverse())
        {
            GameObject    Prefab  = Instantiate(GRResourceCommon.LoadPrefab(ResourcesData.PopupPath + "PopupGacha/HistoryContent"));
            HistoryContent Content = Prefab.GetComponentInChildren<HistoryContent>();
            Content.Init(History);
            BallEntity            BallEntity   = History.GetBallEntity();
            PlayerBallEntity      Param        = SVC.Ball.GetParamFromLevel(1, BallEntity);
            Param.IsNew = 0;
            CommonBallThumb       ThumbContent = Prefab.GetComponentInChildren<CommonBallThumb>();
            ThumbContent.Init(Param);
            ThumbContent.BallDetailBtnType = PopupOutGameBallDetail.BtnType.RETURN_ONLY;
            HistoryScrollView.AddChild(Prefab);
        }
    }
    
    /// <summary>
    /// Moves to the gacha performance scene when the base class triggers it.
    /// </summary>
    protected override void ChangeGachaPerformanceScene()
    {
        SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.GachaPerformance);
    }
}
