/*
 * Sets up the gacha selection screen. Each scroll view is bound to the tab toggle and restored to
 * the shared scroll position. If SVC.Gacha.ReturnGachaId names a gacha, its tab is selected, its
 * confirm popup is reopened, and the id is reset to 0 so this happens once; otherwise the premiere
 * tab opens. The static helpers build the popup for each gacha type, plus a generic confirm dialog
 * that runs its OK or cancel callback at most once.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class SelectGachaPresenter : BaseScenePresenter
{
    [SerializeField] private GachaTabToggle TabToggle;
    [SerializeField] private GameObject BackButtonObject;
    [SerializeField] private GameObject NormalTabNoti;
    [SerializeField] private List<AbstractGachaScrollRect> Views = new List<AbstractGachaScrollRect>();

    protected override void Start()
    {
        base.Start();
        Views.ForEach(view =>
        {
            view.Init(TabToggle);
            // Every view takes the same GM.I.AreaScrollPosY value.
            view.verticalNormalizedPosition = GM.I.AreaScrollPosY;
            view.ReLoad();
        });

        // A value above zero names the gacha to return to; it is reset to 0 after handling.
        if (SVC.Gacha.ReturnGachaId > 0)
        {
            GachaEntity entity = SVC.Entity.GetGachaInfo(SVC.Gacha.ReturnGachaId);
            if (entity.Type == GachaKey.Premiere)
            {
                TabToggle.OnPremiere();
                ShowGachaPopup(GachaService.GachaType.Premiere, entity);
            }
            else
            {
                TabToggle.OnNormal();
                if (entity.Type == GachaKey.Normal)
                {
                    ShowGachaPopup(GachaService.GachaType.Normal, entity);
                }
                else if (entity.Type == GachaKey.Ticket && SVC.Gacha.IsEnoughTicket(entity.TicketType, entity.GachaPriceItemLeft))
                {
                    ShowGachaPopup(GachaService.GachaType.Ticket, entity);
                }
            }

            SVC.Gacha.ReturnGachaId = 0;
        }
        else
        {
            TabToggle.OnPremiere();
        }

        TabToggle.IsPlaySeWithChangeTab = true;
        CommonButton button = BackButtonObject.GetComponentInChildren<CommonButton>();
        button.Event = () => GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
        NormalTabNoti.SetActive(SVC.Gacha.CanPlayNormalAndTicketGacha());
    }

    /// <summary>
    /// 各種ガチャの確認ポップアップ表示
    /// </summary>
    /// <param name="entity"></param>
    public static void ShowGachaPopup(GachaService.GachaType GachaType, GachaEntity entity)
    {
        // The type picks the prefab. Premiere uses the multi-pull prefab when GachaCountRight > 0
        // and the single prefab otherwise. Any other type creates nothing.
        if (GachaType == GachaService.GachaType.Normal)
        {
            PopupGachaNormal popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.GachaNormal))).GetComponent<PopupGachaNormal>();
            popup.Init(entity);
            popup.Show();
        }
        else if (GachaType == GachaService.GachaType.Premiere)
        {
            if (entity.GachaCountRight > 0)
            {
                PopupGachaPremiere popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.GachaPremiere))).GetComponent<PopupGachaPremiere>();
                popup.Init(entity);
                popup.Show();
            }
            else
            {
                PopupGachaPremiere popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.GachaPremiereSingle))).GetComponent<PopupGachaPremiere>();
                popup.Init(entity);
                popup.Show();
            }
        }
        else if (GachaType == GachaService.GachaType.Ticket)
        {
            PopupGachaTicket popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.GachaTicket))).GetComponent<PopupGachaTicket>();
            popup.Init(entity);
            popup.Show();
        }
    }

    //回すかどうかの確認
    public static void ShowGachaConfirmPop(string ItemName, int ItemCount, string ItemUnit, System.Action OkEvent, System.Action NoEvent)
    {
        string Word = GM.I.GetWord("popup_gacha_confirm");
        Word = Word.Replace("{0}", ItemName);
        // A count of 0 or less blanks {1}, leaving only the name and unit; a count of 300 inserts
        // "300".
        Word = Word.Replace("{1}", 0 >= ItemCount ? System.String.Empty : ItemCount.ToString());
        Word = Word.Replace("{2}", ItemUnit);

        PopupCommon popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
        popup.Init(Word, false);

        // The closure shares canTap, so the first tap on any button wins and later taps are
        // ignored; each callback runs at most once per popup.
        bool canTap = true;
        System.Action<bool> OnButtonTapped = isOk =>
        {
            if (!canTap)
            {
                return;
            }

            canTap = false;
            if (isOk)
            {
                GRUtil.SafeCall(OkEvent);
            }
            else
            {
                GRUtil.SafeCall(NoEvent);
            }

            popup.Hide(null);
        };
        popup.OkEvent = () => OnButtonTapped(true);
        popup.NoEvent = () => OnButtonTapped(false);
        // The third button is handled the same as No.
        popup.ThirdEvent = () => OnButtonTapped(false);
    }
}
