/*
 * Settings popup. Awake fills every label from word lookups, loads the push toggle from the saved
 * player entity and the sliders from the audio manager, then binds the controls. Slider and toggle
 * changes take effect at once in the audio manager or push service, but volumes are copied into
 * the player entity and saved only when Close is pressed.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 設定ポップアップ.
/// </summary>
public class PopupSetting : BasePopup {
    [SerializeField]
    private Text Text_BGM;
    [SerializeField]
    private Text Text_SE;
    [SerializeField]
    private Text Text_Push;
    [SerializeField]
    private Text Text_Title;
    [SerializeField]
    private Text Text_Data;
    [SerializeField]
    private Text Text_License;
    [SerializeField]
    private Text Text_Terms;
    [SerializeField]
    private Text Text_Close;

    [SerializeField]
    private Button Button_Data;
    [SerializeField]
    private Button Button_License;
    [SerializeField]
    private Button Button_Terms;
    [SerializeField]
    private Button Button_Close;

    [SerializeField]
    private Toggle Toggle_Push;

    [SerializeField]
    private Slider Slider_BGM;
    [SerializeField]
    private Slider Slider_SE;

    protected override void Awake() {
        base.Awake();
        
        this.Text_BGM.text = GM.I.GetWord("setting_bgm");
        this.Text_SE.text = GM.I.GetWord("setting_se");
        this.Text_Push.text = GM.I.GetWord("setting_push");
        this.Text_Title.text = GM.I.GetWord("setting_title");
        this.Text_Data.text = GM.I.GetWord("setting_data");
        this.Text_License.text = GM.I.GetWord("setting_license");
        this.Text_Terms.text = GM.I.GetWord("setting_terms");
        this.Text_Close.text = GM.I.GetWord("setting_close");

        // These initial values are set before Bind; there, Skip(1) drops the current value that
        // each OnValueChangedAsObservable emits on subscribe, so loading them does not re-apply
        // volumes or change the push subscription.
        this.Toggle_Push.isOn = GD.M.PlayerEntity.Value.EnableNoti;

        Slider_BGM.value = GRAudioManager.Instance.BgmVolume;
        Slider_SE.value = GRAudioManager.Instance.SeVolume;

        this.Bind();
    }

    private void Bind() {
        // データ引き継ぎボタン
        this.Button_Data.OnClickAsObservable().Subscribe(_ =>
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.DataMigration)
            ).AddTo(this);
        // ライセンスボタン
        this.Button_License.OnClickAsObservable().Subscribe(_ =>
            UnityEngine.Application.OpenURL(GM.I.GetWord("licence_url"))
            ).AddTo(this);
        // 利用規約ボタン
        this.Button_Terms.OnClickAsObservable().Subscribe(_ =>
            UnityEngine.Application.OpenURL(GM.I.GetWord("term_url"))
            ).AddTo(this);
        // 設定を閉じるボタン
        this.Button_Close.OnClickAsObservable().Subscribe(_ => {
            // Volumes are read back from the audio manager, which the sliders have already
            // updated, and the save is passed to Hide as its callback.
            GD.M.PlayerEntity.Value.BgmVolume = GRAudioManager.Instance.BgmVolume;
            GD.M.PlayerEntity.Value.SeVolume = GRAudioManager.Instance.SeVolume;
            this.Hide(() => GD.M.SavePlayerEntity());
        }).AddTo(this);

        // Each later toggle change sets EnableNoti and the push subscription together;
        // PlayerEntity.EnableNoti, which Awake read, is not written here.
        Toggle_Push.OnValueChangedAsObservable().Skip(1).Subscribe(value => {
            SVC.Push.EnableNoti = value;
            SVC.Push.SetSubscribe(value); // プッシュの購読変更.
        }).AddTo(this);

        // Volume changes go straight to the audio manager; only the Close handler copies them into
        // the player entity.
        Slider_BGM.OnValueChangedAsObservable().Skip(1).Subscribe(amount =>
            GRAudioManager.Instance.SetBgmVolume(amount)
        ).AddTo(this);

        Slider_SE.OnValueChangedAsObservable().Skip(1).Subscribe(amount =>
            GRAudioManager.Instance.SetSEVolume(amount)
        ).AddTo(this);
    }
}
