/*
 * Runs the transfer screen. Start fills the view, binds three buttons and shows the agreement
 * popup: one button creates or refreshes a backup with its credentials, one transfers using an
 * entered user ID and password, and one closes to the top scene. Each action walks through popups
 * created per call, calls DataMigrationManager, and then reflects the manager's state in
 * UpdateView. SetBusy disables every control while a confirmation popup or a manager call is
 * pending, so a second action cannot start.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// データ移行のPresenter
/// </summary>
public class DataMigrationPresenter : MonoBehaviour
{
    [SerializeField]
    private Button CloseButton;

    [SerializeField]
    private Button CreateButton;

    [SerializeField]
    private Text CreateButtonText;

    [SerializeField]
    private Text CreateDescriptionText;

    [SerializeField]
    private GameObject MyIdPass;

    [SerializeField]
    private Text MyIdPassText;

    [SerializeField]
    private Text UpdateAppealText;

    [SerializeField]
    private Button MigrateButton;

    [SerializeField]
    private InputField InputUserId;

    [SerializeField]
    private InputField InputPassword;

    [SerializeField]
    private GameObject Line;

    /// <summary>
    /// Set in Start before the buttons are bound, so every handler reads the singleton through it.
    /// </summary>
    DataMigrationManager Dmm;

    bool IsBusy;

    private void Start()
    {
        Dmm = DataMigrationManager.Instance;

        // 画面初期化
        UpdateView();

        // ボタンバインド
        Bind();

        // ダイアログ
        GD.M.SavePlayerData();
        // Player data is saved before the agreement popup is shown over the already filled view.
        ShowPopup(PopupDataMigration.PopupType.Agreement);
    }

    /// <summary>
    /// ボタンのバインド
    /// </summary>
    void Bind()
    {
        // 閉じる
        CloseButton.OnClickAsObservable()
            .Subscribe(_ =>
        {
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Top);
        })
        .AddTo(this);

        CreateButton.OnClickAsObservable()
            .Subscribe(_ =>
        {
            GenerateId();
        })
        .AddTo(this);

        MigrateButton.OnClickAsObservable()
            .Subscribe(_ =>
        {
            Migrate();
        })
        .AddTo(this);
    }

    /// <summary>
    /// ID発行処理
    /// </summary>
    void GenerateId()
    {
        // Controls stay disabled until the user cancels or the manager's callback finishes below.
        SetBusy(true);

        var popup = GetPopupMigrationInstance(PopupDataMigration.PopupType.ConfirmWithCheckBox);
        List<string> finalConfirmPopupItemStringList = Dmm.GetFinalConfirmPopupItemStringList(DataMigrationManager.FinalConfirmPopupType.GenerateID);
        popup.InitFinalConfirmGenerateIdPopup(finalConfirmPopupItemStringList, Dmm.HasMigrationId);
        // The confirm popup is hidden before the request starts; the result popup comes from the
        // callback.
        popup.OkEvent = () => {

            popup.Hide();

            Dmm.GenerateMigrationID((MigrationResult Result) => {

                switch (Result)
                {
                    case MigrationResult.Success:
                        ShowPopup(PopupDataMigration.PopupType.ResultMigrationId);
                        break;

                    case MigrationResult.ErrorRestrictionPeriod:
                        ShowErrorPopup(PopupDataMigration.ErrorType.RestrictionPeriod, Result);
                        break;

                    default:
                        ShowErrorPopup(PopupDataMigration.ErrorType.API, Result);
                        break;
                }

                // 画面更新
                UpdateView();
                // UpdateView runs after every outcome, since a failed generate or upload can clear
                // the stored ID and change the layout.
                SetBusy(false);
            });
        };
        popup.NoEvent = () => {
            popup.Hide();
            SetBusy(false);
        };
    }

    /// <summary>
    /// 引き継ぎ実行
    /// </summary>
    void Migrate()
    {
        // Blank fields return with no message and no busy state.
        if (string.IsNullOrEmpty(InputUserId.text) || string.IsNullOrEmpty(InputPassword.text))
        {
            return;
        }

        // Validation runs before controls are disabled, so its failure popup leaves them enabled.
        Dmm.ValidateForMigrate(InputUserId.text, InputPassword.text, (MigrationResult ValidateResult) =>
        {
            // エラー
            if (ValidateResult != MigrationResult.Success)
            {
                ShowMigrateErrorPopup(ValidateResult);
                return;
            }

            SetBusy(true);

            //警告4点POP表示
            var popup = GetPopupMigrationInstance(PopupDataMigration.PopupType.ConfirmWithCheckBox);
            var finalConfirmPopupItemStringList = Dmm.GetFinalConfirmPopupItemStringList(DataMigrationManager.FinalConfirmPopupType.Migrate);
            popup.InitFinalConfirmMigratePopup(finalConfirmPopupItemStringList);
            popup.OkEvent = () => 
            {
                // DoMigrate starts before the popup hides, and the busy state lasts until its
                // callback.
                DoMigrate();
                popup.Hide();
            };
            popup.NoEvent = () => {
                popup.Hide();
                SetBusy(false);
            };
        });


    }

    /// <summary>
    /// 引き継ぎ処理本体
    /// </summary>
    void DoMigrate()
    {
        // Sends the same field texts that were validated; editing them in between is blocked
        // because SetBusy disabled the inputs.
        Dmm.Migrate(InputUserId.text, InputPassword.text, (MigrationResult Result) =>
        {
            // 引き継ぎ成功
            if (Result == MigrationResult.Success)
            {
                ShowPopup(PopupDataMigration.PopupType.MigrateSuccess, () =>
                {
                    SetBusy(false);
                    // Busy is cleared only when the success popup is dismissed, just before
                    // GD.I.Reboot.
                    GD.I.Reboot();
                });
            }
            else
            {
                ShowMigrateErrorPopup(Result);

                if(!Dmm.IsSuccess(Result))
                {
                    // Any failure clears both fields, so the user re-enters the ID and password.
                    ClearEditBox();
                }

                SetBusy(false);
            }
        });
    } 
    /// <summary>
    /// POP表示処理
    /// </summary>
    /// <param name="Type">表示するPOPの種類</param>
    void ShowPopup(PopupDataMigration.PopupType Type, Action CB = null)
    {
        // Only the three types handled below get content; any other type is shown as instantiated.
        var popup = GetPopupMigrationInstance(Type);
        switch (Type)
        {
            case PopupDataMigration.PopupType.Agreement:
                popup.InitAgreementPopup(GM.I.GetWord("migrate_agreement"));
                break;

            case PopupDataMigration.PopupType.ResultMigrationId:
                popup.InitResultMigrationIdPopup(GD.M.PlayerAccountEntity.Value.Usid, DataMigrationData.MigrationID);
                break;

            case PopupDataMigration.PopupType.MigrateSuccess:
                popup.InitMigrateSuccessPopup();
                break;

            default:
                break;
        }

        popup.OkEvent = () =>
        {
            // CB runs before the popup hides, so DoMigrate's reboot starts from the success
            // popup's button.
            CB.SafeCall();
            popup.Hide();
        };
    }

    /// <summary>
    /// エラーPOP表示処理
    /// </summary>
    /// <param name="Type"></param>
    void ShowErrorPopup(PopupDataMigration.ErrorType ErrorType, MigrationResult Result = MigrationResult.ErrorAPI, Action CB = null)
    {
        // Result defaults to ErrorAPI when the caller passes only the error type.
        var popup = GetPopupMigrationInstance(PopupDataMigration.PopupType.Error);
        popup.InitErrorPopup(ErrorType, Result);
        popup.OkEvent = () =>
        {
            CB.SafeCall();
            popup.Hide();
        };
    }

    /// <summary>
    /// 引き継ぎ用のエラーポップ表示処理
    /// </summary>
    /// <param name="Result"></param>
    void ShowMigrateErrorPopup(MigrationResult Result)
    {
        switch (Result)
        {
            case MigrationResult.ErrorMigrateSameApp:
                ShowErrorPopup(PopupDataMigration.ErrorType.SameApp, Result);
                break;
            case MigrationResult.ErrorUsedId:
                ShowErrorPopup(PopupDataMigration.ErrorType.UsedId, Result);
                break;
            case MigrationResult.ErrorInvalidId:
                ShowErrorPopup(PopupDataMigration.ErrorType.InvalidId, Result);
                break;
            case MigrationResult.ErrorRestrictionPeriod:
                ShowErrorPopup(PopupDataMigration.ErrorType.RestrictionPeriod, Result);
                break;
            case MigrationResult.ErrorPrepareSql:
                ShowErrorPopup(PopupDataMigration.ErrorType.PrepareSql, Result);
                break;
            default:
                // Any result not listed, including ErrorAPI from a failed download or size check,
                // uses the MigrationAPI error type.
                ShowErrorPopup(PopupDataMigration.ErrorType.MigrationAPI, Result);
                break;
        }
    }

    /// <summary>
    /// インスタンスを生成
    /// </summary>
    /// <param name="Type">POPの種類</param>
    /// <returns>生成したPOPのComponentクラス</returns>
    PopupDataMigration GetPopupMigrationInstance(PopupDataMigration.PopupType Type)
    {
        var path = PopupDataMigration.PopupTypeExt.ObtainPath(Type);
        // Each call instantiates a new popup from the prefab at the type's path; nothing is
        // reused.
        var popupInstance = Instantiate(GRResourceCommon.LoadPrefab(path)).GetComponent<PopupDataMigration>();
        return popupInstance;
    }

    /// <summary>
    /// 画面の初期化
    /// </summary>
    void UpdateView()
    {
        // A used ID hides the whole creation section and returns before any text is set.
        if (DataMigrationData.IsUsedMigrationID)
        {
            CreateDescriptionText.gameObject.SetActive(false);
            CreateButton.gameObject.SetActive(false);
            MyIdPass.gameObject.SetActive(false);
            UpdateAppealText.gameObject.SetActive(false);
            Line.gameObject.SetActive(false);
            return;
        }

        // Credentials are shown only when an ID exists and the last ValidateS3Data found a valid
        // backup; an ID with a missing backup falls to the first-backup layout.
        if (Dmm.HasMigrationId && Dmm.HasValidS3Data)
        {
            CreateDescriptionText.text = "発行されたパスワードを\n新しい端末に入力することで\nデータを反映することができます。";

            MyIdPass.gameObject.SetActive(true);
            // Shows the account's Usid, with the migration ID as the password.
            MyIdPassText.text = "ユーザーID:" +GD.M.PlayerAccountEntity.Value.Usid+ "\nパスワード:"+ DataMigrationData.MigrationID;

            UpdateAppealText.gameObject.SetActive(true);
            UpdateAppealText.text = Dmm.LastS3DataModifiedString + "\nに保存されたデータが反映されます。\nデータが古い場合は、\n最新に更新ボタンを押してください。";

            CreateButtonText.text = "バックアップデータを更新";
        }
        else
        {
            CreateDescriptionText.text = "現時点のデータの\nバックアップができます。\n他の端末へのデータの移行にも\n利用できます。";

            MyIdPass.gameObject.SetActive(false);
            UpdateAppealText.gameObject.SetActive(false);

            CreateButtonText.text = "バックアップを取得";
        }
    }

    /// <summary>
    /// IsBusy records the state, while the visible effect is turning every control off or on
    /// together.
    /// </summary>
    void SetBusy(bool IsBusy)
    {
        this.IsBusy = IsBusy;
        SetAllButtonEnabled(!IsBusy);
    }

    void SetAllButtonEnabled(bool Enabled)
    {
        CloseButton.interactable = Enabled;
        CreateButton.interactable = Enabled;
        MigrateButton.interactable = Enabled;
        InputUserId.interactable = Enabled;
        InputPassword.interactable = Enabled;
    }

    void ClearEditBox()
    {
        InputUserId.text = string.Empty;
        InputPassword.text = string.Empty;
    }
}
