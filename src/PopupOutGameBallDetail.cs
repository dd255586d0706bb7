/*
 * Ball detail popup shown outside battle. BtnType chooses which back button stays and whether the
 * power-up, limit-break and allocation buttons appear. The header banner is hidden while the popup
 * exists and shown again in OnDestroy. During the gacha-result tutorial step, both back buttons
 * are hidden, and the first finished touch opens the tutorial popup and moves to Home.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class PopupOutGameBallDetail : BasePopup
{
    public enum BtnType{
        NORMAL,
        RETURN_GACHA_ONLY,
        RETURN_ONLY,
    }
    [SerializeField]
    private CommonBallDetail Detail;
    [SerializeField]
    private GameObject BackButtonObject;
    [SerializeField]
    private GameObject BackButtonGachaObject;
    [SerializeField]
    private CommonButton PowerUpButton;
    [SerializeField]
    private CommonButton ToppaButton;

    [SerializeField]
    private CommonButton AllocationButton;

    [SerializeField]
    private GameObject AllocationBadge;
    [SerializeField]
    private Text AllocationPoint;

    protected override void Awake()
    {
        ShowStateName = "Screen_In";
        HideStateName = "Screen_Out";

        GM.I.HeaderAdmobBaner.HideBanner();

        // These handlers are added with +=, so each of the three buttons keeps any existing action
        // and also closes this popup.
        PowerUpButton.Event += () => { Hide(); };
        ToppaButton.Event += () => { Hide(); };
        AllocationButton.Event += () => { Hide(); };
        base.Awake();
    }

    public void Init(PlayerBallEntity Entity, BtnType Type = BtnType.NORMAL)
    {
        Detail.Init(Entity);

        if(SVC.Tutorial.MainPhase == MainTutorialPhase.GachaResult){
            BackButtonObject.SetActive(false);
            BackButtonGachaObject.SetActive(false);

            // First() completes after the first finished touch, so the tutorial popup opens only
            // once per Init.
            Observable.EveryUpdate()
                .Where(_ => TouchManager.GetPhase() == TouchManager.ControlPhase.Ended)
                .First()
                .Subscribe(_ => 
                    SVC.Tutorial.ShowTutorialPopup(() => {
                        SVC.Tutorial.ProceedTutorial();
                        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
                    })
                ).AddTo(this);
        }

        // Both return-only modes hide the functional buttons and return early, so the allocation
        // badge and point are set only in NORMAL mode.
        if(Type==BtnType.RETURN_GACHA_ONLY)
        {
            BackButtonObject.SetActive(false);
            HideFunctionalButtons();
            return;
        }
        else if( Type==BtnType.RETURN_ONLY)
        {
            BackButtonGachaObject.SetActive(false);
            var btn=BackButtonObject.GetComponentInChildren<CommonButton>();
            btn.Event=()=>{Hide();};
            HideFunctionalButtons();
            return;
        }
        else
        {
            BackButtonGachaObject.SetActive(false);
            var btn=BackButtonObject.GetComponentInChildren<CommonButton>();
            btn.Event=()=>{Hide();};
        }
        // A level-1 ball has the allocation button disabled and its badge left as is. Otherwise
        // the badge shows only when kemo points are nonzero.
        if (Entity.Level == 1)
        {
            AllocationButton.SetEnabled(false);
        }
        else
        {
            var point = Entity.KemoPoint;
            AllocationBadge.SetActive(point != 0);
            AllocationPoint.text = point.ToString();
        }
    }

    public void HideFunctionalButtons()
    {
        PowerUpButton.gameObject.SetActive(false);
        ToppaButton.gameObject.SetActive(false);
        AllocationButton.gameObject.SetActive(false);
    }

    public override void OnDestroy()
    {
        GM.I.HeaderAdmobBaner.ShowBanner();
        Destroy(Detail);
        Destroy(this);
        base.OnDestroy();
    }
}
