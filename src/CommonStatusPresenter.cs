/*
 * Connects the common status bar UI to player data. Awake adds a CommonStatusModel to this same
 * GameObject and initializes it. Start then paints the rank, exp, stamina, coin and menu
 * notification badge, and calls Bind. Bind polls most values every frame with
 * DistinctUntilChanged, so the UI only changes when a value does, and drives the stamina countdown
 * from a one-second interval. Every subscription is tied to this component with AddTo. Pausing
 * saves player data, and resuming recalculates stamina from the elapsed time.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using UniRx;


public class CommonStatusPresenter : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI Rank;
    [SerializeField] private TextMeshProUGUI Exp;
    [SerializeField] private Image ExpGauge;
    [SerializeField] private TextMeshProUGUI Stamina;
    [SerializeField] private Image StaminaGauge;
    [SerializeField] private GameObject StaminaTime;
    [SerializeField] private TextMeshProUGUI StaminaTimeText;
    [SerializeField] private TextMeshProUGUI Coin;
    [SerializeField] private TextMeshProUGUI Gem;
    [SerializeField] private GameObject MenuNoti;

    private CommonStatusModel Model;

    private void Awake()
    {
        Model = gameObject.AddComponent<CommonStatusModel>();
        Model.Init();
    }

    public void Start()
    {
        // ステータスの初期化
        Rank.text = GD.M.PlayerEntity.Value.Rank.ToString();
        Model.UpdateExpUI(Exp, ExpGauge);
        Model.UpdateStaminaUI(Stamina, StaminaGauge);
        // This sets the first displayed coin value, because the Pairwise stream in Bind only
        // reacts from the second distinct count onward.
        Model.ViewCoin.Value = SVC.Item.GetItemCount(ItemKey.Coin);

        // お知らせが届いてるかチェック
        SVC.Announce.UpdateHasAnnounceNoti();
        SVC.Noti.WatchAnyNoti(isAnyNew => MenuNoti.SetActive(isAnyNew), gameObject);
        MenuNoti.SetActive(SVC.Noti.AnyNoti());

        Bind();
    }

    private void Bind()
    {
        // Status変化監視
        Observable.EveryUpdate().Select(_ => GD.M.PlayerEntity.Value.Stamina)
            .DistinctUntilChanged()
            .Subscribe(_ => Model.UpdateStaminaUI(Stamina, StaminaGauge))
            .AddTo(this);
        
        // This ticks the countdown once per second. The model skips the tick while stamina is
        // full.
        Observable.Interval(TimeSpan.FromSeconds(1))
            .Subscribe(_ => Model.DecreaceStaminaTimeUtil())
            .AddTo(this);

        // The time to the next stamina point, as m:ss; hidden while stamina is full.
        Model.TakeStaminaTimeUntil.Subscribe(time => StaminaTimeText.text = $"{time / 60}:{time % 60:00}").AddTo(this);
        // The countdown object is shown only while stamina is below the maximum.
        Observable.EveryUpdate().Select(_ => SVC.CStatus.IsMaxStamina())
            .DistinctUntilChanged()
            .Subscribe(isMax => StaminaTime.SetActive(!isMax))
            .AddTo(this);
            
        // 取得数増減でカウントインアニメーション
        Observable.EveryUpdate().Select(_ => SVC.Item.GetItemCount(ItemKey.Coin))
            .DistinctUntilChanged()
            .Pairwise().Subscribe((coin) => Model.GetCoin(coin.Current - coin.Previous))
            .AddTo(this);

        // N0 formats the coin count with group separators and no decimals.
        Model.ViewCoin.Subscribe(coin => Coin.text = coin.ToString("N0")).AddTo(this);
        
        // The Gold item count is what gets shown in the Gem text.
        Observable.EveryUpdate().Select(_ => SVC.Item.GetItemCount(ItemKey.Gold))
            .DistinctUntilChanged()
            .Subscribe(ticket => Gem.text = ticket.ToString())
            .AddTo(this);
            
        // ポーズ中にゲームデータを保存
        GM.I.PauseSubject
            .Subscribe(isPause =>
            {
                // Pausing saves player data so progress survives the app being suspended.
                if ( isPause ) {
                    GD.M.SavePlayerData();
                } else {
                    // On resume, stamina earned while away is granted and the countdown is
                    // realigned.
                    Model.TakeStaminaFromDiffTime();
                }
            })
            .AddTo(this);
    }

}
