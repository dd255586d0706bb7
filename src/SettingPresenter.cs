/*
 * Shows and edits the settings. Start loads the volumes, the commentary flag and the notification
 * flags into the controls, then Bind attaches handlers that apply each change and write it back.
 * The public OnTap methods serve UI buttons: they open links read from the word table, start a
 * contact-data upload, or go to the top scene.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SettingPresenter : BaseScenePresenter
{
    [SerializeField] private Slider SliderBGM;
    [SerializeField] private Slider SliderSE;
    [SerializeField] private Toggle ToggleCommentaryBGM;
    [SerializeField] private Toggle ToggleNotice;
    [SerializeField] private Toggle ToggleNoticeAPFull;
    [SerializeField] private SettingToggle SettingToggleCommentary;
    [SerializeField] private SettingToggle SettingToggleNotice;
    [SerializeField] private SettingToggle SettingToggleNoticeAPFull;
    [SerializeField] private PrefabInPrefab BtnBack;
    private DataMigrationManager Dmm;

    protected override void Start()
    {
        base.Start();

        Dmm = SingletonMonoBehaviour<DataMigrationManager>.Instance;
        SliderBGM.value = GD.M.PlayerEntity.Value.BgmVolume;
        SliderSE.value = GD.M.PlayerEntity.Value.SeVolume;
        ToggleCommentaryBGM.isOn = GD.M.PlayerEntity.Value.CanPlayCommentary;
        SettingToggleCommentary.UpdateImage(ToggleCommentaryBGM.isOn);
        ToggleNotice.isOn = SVC.Push.EnableNoti;
        SettingToggleNotice.UpdateImage(ToggleNotice.isOn);
        ToggleNoticeAPFull.isOn = SVC.Push.EnableAPFullNoti;
        SettingToggleNoticeAPFull.UpdateImage(ToggleNoticeAPFull.isOn);
        Bind();
    }

    /// <summary>
    /// バインド
    /// </summary>
    private void Bind()
    {
        // Skip(1) drops the current value that UniRx emits on subscription, so the values loaded
        // in Start are not applied again; only later changes run these handlers.
        SliderBGM.OnValueChangedAsObservable().Skip(1).Subscribe(value =>
        {
            SingletonMonoBehaviour<GRAudioManager>.Instance.SetBgmVolume(value);
            GD.M.PlayerEntity.Value.BgmVolume = value;
        }).AddTo(this);
        SliderSE.OnValueChangedAsObservable().Skip(1).Subscribe(value =>
        {
            SingletonMonoBehaviour<GRAudioManager>.Instance.SetSEVolume(value);
            GD.M.PlayerEntity.Value.SeVolume = value;
        }).AddTo(this);
        ToggleCommentaryBGM.OnValueChangedAsObservable().Skip(1).Subscribe(isOn =>
        {
            GD.M.PlayerEntity.Value.CanPlayCommentary = isOn;
            SettingToggleCommentary.UpdateImage(isOn);
        }).AddTo(this);
        ToggleNotice.OnValueChangedAsObservable().Skip(1).Subscribe(isOn =>
        {
            // Turning notifications off deletes the local pushes before the flag is cleared; the
            // push subscription follows the toggle both ways.
            if (!isOn)
            {
                SVC.Push.DeleteLocalPush();
            }

            SVC.Push.EnableNoti = isOn;
            SettingToggleNotice.UpdateImage(isOn);
            SVC.Push.SetSubscribe(isOn);
        }).AddTo(this);
        ToggleNoticeAPFull.OnValueChangedAsObservable().Skip(1).Subscribe(isOn =>
        {
            // The AP-full toggle only updates its flag and image.
            SVC.Push.EnableAPFullNoti = isOn;
            SettingToggleNoticeAPFull.UpdateImage(isOn);
        }).AddTo(this);

        BtnBack.Child.GetComponent<CommonButton>().Event = () =>
        {
            // Back returns to Top if the previous scene was Top, and otherwise goes Home.
            if (GRSceneManager.Instance.GetPrevScene().Scene == GRSceneManager.MainScene.Top)
            {
                GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Top);
            }
            else
            {
                GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
            }
        };
        return;
    }

    public void OnTapLicense()
    {
        Application.OpenURL(GM.I.GetWord("setting_url_license"));
    }

    public void OnTapTerms()
    {
        Application.OpenURL(GM.I.GetWord("setting_url_terms"));
    }

    public void OnTapCredit()
    {
        Application.OpenURL(GM.I.GetWord("setting_url_credit"));
    }

    // お問い合わせ
    public void OnTapContactUs()
    {
        // The upload's success callback receives an id that is passed to the contact mailer; no
        // failure handler is given.
        Dmm.UploadContactUsData(CsDataId => { GRUtil.OpenContactUsMailer(CsDataId); }, null);
    }

    // 一括DL
    public void OnTapBatchDownload()
    {
    }

    // Topに戻る
    public void OnTapMoveToTop()
    {
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Top);
    }
}
