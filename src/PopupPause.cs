/*
 * Pause popup shown during a stage. Init stops block time, shows the current stage's terrain and
 * time-of-day names and icons, and wires resume, share and retire. Each of these hides the
 * rectangle pause banner while another view is in front and shows it again afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPause : BasePopup
{
    [SerializeField]
    private CommonButton ResumeButton;
    [SerializeField]
    private ShareButton ShareButton;
    [SerializeField]
    private CommonButton RetireButton;
    [SerializeField]
    private Image TerrainIcon;
    [SerializeField]
    private Image TimeIcon;
    [SerializeField]
    private Text TerrainText;
    [SerializeField]
    private Text TimeText;

    protected override void Awake()
    {
        base.Awake();
        // The rectangle banner behind the popup is shown once the base popup runs its AfterEvent.
        AfterEvent = () =>
        {
            SVC.Ad.GetRectBanner(AdZone.RectPause)
                .ShowBackBanner();
        };
    }

    public void Init(System.Action OnResume)
    {
        HideStateName = "PauseHide";
        // Block time stays stopped until the resume button clears the flag, which happens before
        // the hide animation starts.
        SVC.Block.IsTimeStop = true;
        ShareButton.IsPlaySe = false;

        var stage = SVC.Stage.GetStage(SVC.Block.StageId);

        var terrainEntity = SVC.Entity.GetTerrainEntity(stage.TerrainKey);
        var timeEntity = SVC.Entity.GetTimeZoneEntity(stage.TimeOfDayKey);

        TerrainText.text = terrainEntity.Name;
        TimeText.text = timeEntity.Name;
        // The icon sprites are set to instantiated copies of the loaded sprites.
        TerrainIcon.sprite = Instantiate<Sprite>(GRResourceCommon.LoadSprite(ResourcesData.IconPath + terrainEntity.Icon));
        TimeIcon.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.IconPath + timeEntity.Icon));

        ResumeButton.Event = () =>
        {
            SVC.Block.IsTimeStop = false;

            SVC.Ad.GetRectBanner(AdZone.RectPause).HideBackBanner();
            Hide(() =>
            {
                GRUtil.SafeCall(OnResume);
            });
        };

        ShareButton.Init(null, () =>
        {
            SVC.Ad.GetRectBanner(AdZone.RectPause).HideBackBanner();
        }, () =>
         {
             SVC.Ad.GetRectBanner(AdZone.RectPause).ShowBackBanner();
         });

        RetireButton.Event = () =>
        {
            SVC.Ad.GetRectBanner(AdZone.RectPause).HideBackBanner();
            var prefab = GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true);
            // Retire builds the shared common popup and adds a PopupGiveup component to it. Its No
            // and Third actions close it and bring the banner back.
            var common = Instantiate(prefab).AddComponent<PopupGiveup>();
            common.NoEvent = () => { common.Hide(() => SVC.Ad.GetRectBanner(AdZone.RectPause).ShowBackBanner()); };
            common.ThirdEvent = () => { common.Hide(() => SVC.Ad.GetRectBanner(AdZone.RectPause).ShowBackBanner()); };
        };

        // Unscaled time lets the pause animations run regardless of Time.timeScale.
        Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }
}
