/*
 * Runs the title screen: it hides the ad banners, shows the player's ID, plays the intro animation
 * and binds four buttons. A first screen tap finishes the intro; a later tap optionally confirms
 * and downloads asset bundles, then routes to the tutorial, the login bonus or home. The other
 * buttons open data migration, the prologue or a cache-clear prompt. Scene changes other than to
 * data migration go through MoveToNextSceneViaButton, which blocks them with a warning once a
 * migration ID has been used.
 */
using UniRx;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

/// @brief トップ画面のプレゼンター
public class TopPresenter : BaseScenePresenter
{
    [SerializeField]
    private Button BtnCacheClear;

    [SerializeField]
    private Button BtnDataMigration;

    [SerializeField]
    private Button BtnPrologue;

    [SerializeField]
    private Button BtnTop;

    [SerializeField]
    private TextMeshProUGUI TextUsid;

    [SerializeField]
    private BaseAnimator AnimController;

    /// <summary>
    /// Set by the intro's completion callback or by tapping to skip, and decides whether a tap
    /// routes onward.
    /// </summary>
    private bool FinishAppearAnim = false;
    /// <summary>
    /// Set only inside MoveToNextSceneViaScreen, so taps are ignored once routing has begun but not
    /// while a download confirmation is pending.
    /// </summary>
    private bool IsLoadingHome    = false;

    protected override void Start()
    {
        base.Start();
        GM.I.HeaderAdmobBaner.HideBanner();
        GM.I.FooterAdmobBaner.HideBanner();

        TextUsid.text = string.Format("ID:{0}", GD.M.PlayerAccountEntity.Value.Usid);

        //出現アニメーションを開始
		AnimController.Play("16_top", () => {
			FinishAppearAnim = true;
		});

        //ホーム遷移処理を登録
        Bind();
    }

    private void Bind()
    {
        //画面タップ時
        BtnTop.OnClickAsObservable().Subscribe(_ =>
        {
            //遷移処理待ち状態は無視
            if (IsLoadingHome) return;

            if (FinishAppearAnim)
            {
                //アセットバンドルのダウンロード処理開始
                if (AssetBundleUtil.ShouldDownloadOnTop())
                {
                    // After a download, routing runs without initializing AssetBundleResources;
                    // the no-download path passes true so it is initialized.
                    ShowDownloadConfirmPopup(() => {
                        MoveToNextSceneViaScreen();
                    });
                }
                else
                {
                    MoveToNextSceneViaScreen(true);
                }
            }
            else
            {
                //出現アニメーション完了前ならスキップして完了させる
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeGachaTap, false);
                // The skip jumps to the looping animation, and the next tap takes the routing
                // branch.
                AnimController.Play("16_shupatsu_roop", null);
                FinishAppearAnim = true;
            }

        });

        // データ引継ぎ
        BtnDataMigration.OnClickAsObservable().Subscribe(_ =>
        {
            // When migration is not allowed, only a warning popup is shown.
            if (!SingletonMonoBehaviour<DataMigrationManager>.Instance.CanMigrate)
            {
                var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), false)).GetComponent<PopupCommon>();
                popup.Init(GM.I.GetWord("migration_limited_warning_title"), GM.I.GetWord("migration_limited_warning_text"), false);
            }
            else
            {
                SingletonMonoBehaviour<DataMigrationManager>.Instance.ValidateS3Data(result =>
                {
                    if (result == MigrationResult.Success)
                    {
                        // Goes straight to the migration scene, which MoveToNextSceneViaButton
                        // never blocks.
                        MoveToNextSceneViaButton(GRSceneManager.MainScene.DataMigration);
                    }
                    else
                    {
                        GM.I.ShowNetworkErrorPop();
                    }
                });
            }
        });

        // ストーリー
        BtnPrologue.OnClickAsObservable().Subscribe(_ =>
        {
            if (AssetBundleUtil.ShouldDownloadOnTop())
            {
                ShowDownloadConfirmPopup(() => {
                    MoveToNextSceneViaButton(GRSceneManager.MainScene.Prologue);
                });
            }
            else
            {
				// Initialization starts with an empty callback, and the scene change follows
				// without waiting for it.
				AssetBundleResources.Initialize(() => {});
                MoveToNextSceneViaButton(GRSceneManager.MainScene.Prologue);
            }
        });

        BtnCacheClear.OnClickAsObservable().Subscribe(_ =>
        {
            var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
            popup.Init("端末のキャッシュを\nクリアしますか？", true);
            popup.OkEvent = () =>
            {
                // The popup is hidden after the cache is deleted; the NO choice just hides it.
                AssetBundleUtil.DeleteLocalCache();
                popup.Hide(null);
            };
            popup.NoEvent = () =>
            {
                popup.Hide(null);
            };
        });
    }

    /// <summary>
    /// チュートリアル開始
    /// </summary>
    private void StartTutorial()
    {
        // The stage type and tutorial stage info are set before the phase advances to Prologue.
        // The phase then decides the next scene, and Story is handed to the tutorial service
        // instead of a scene change.
        SVC.Stage.StageTypeValue = StageType.Normal;
        SVC.Tutorial.UpdateStageInfoForTutorial();
        SVC.Tutorial.ProceedTutorial(MainTutorialPhase.Prologue);

        var nextScene = SVC.Tutorial.MainPhase.ObtainMainScene();
        if (nextScene == GRSceneManager.MainScene.Story)
        {
            SVC.Tutorial.StartTutorialStory();
        }
        else
        {
            MoveToNextSceneViaButton(nextScene);
        }
    }

    /// <summary>
    /// リソースダウンロードしてnextSceneへ
    /// </summary>
    private void ShowDownloadConfirmPopup(System.Action OnDownloadFinished)
    {
        var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
        popup.Init(GM.I.GetWord("resource_download_confirm"), true);
        popup.OkEvent = () =>
        {
            // ダウンロード処理
            StartResourceDownloading(OnDownloadFinished);

            popup.Hide(null);
        };
        // Declining neither downloads nor calls OnDownloadFinished, so the screen stays and the
        // player can tap again.
        popup.NoEvent = () =>
        {
            popup.Hide(null);
        };
    }

    /// <summary>
    /// スクリーンタップで開始する場所
    /// </summary>
    private void MoveToNextSceneViaScreen(bool initializeResource = false)
    {
        IsLoadingHome = true;

		if(initializeResource)
		{
			AssetBundleResources.Initialize( () => {});
		}

        var audioManager = SingletonMonoBehaviour<GRAudioManager>.Instance;
        // One of four title voices is picked at random and played together with the tap sound.
        var seList = new List<string>
        {
            ResourcesData.VoiceTitleArai,
            ResourcesData.VoiceTitleFennec,
            ResourcesData.VoiceTitleServal,
            ResourcesData.VoiceTitleTripple,
        };
        audioManager.PlayRandomSe(seList);
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTitleTap, false);

        // Only the header banner is shown again; the footer stays hidden from Start.
        GM.I.HeaderAdmobBaner.ShowBanner();

        // チュートリアルが未完了であればHomeを通らずにチュートリアルを開始する
        if (!SVC.Tutorial.IsFinishTutorial())
        {
            StartTutorial();
        }
        else if (GRUtil.IsDateUpdated())
        {
            // A finished tutorial goes to LoginBonus when GRUtil.IsDateUpdated reports true, and
            // to Home otherwise.
            MoveToNextSceneViaButton(GRSceneManager.MainScene.LoginBonus);
        }
        else
        {
            MoveToNextSceneViaButton(GRSceneManager.MainScene.Home);
        }
    }

    /// <summary>
    /// アセットバンドルのダウンロード開始
    /// </summary>
    private void StartResourceDownloading(System.Action OnDownloadFinished)
    {
        var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.ResourceDownload), true)).GetComponent<PopupResourceDownload>();
        popup.Init();

        // The downloader is added as a component on this GameObject and reports whole and per-file
        // progress straight to the popup.
        var downloader = gameObject.AddComponent<VersionBasedAssetBundleDownloader>();
        var sw = new System.Diagnostics.Stopwatch();
        sw.Start();
        var downloadResVer = AssetBundleUtil.GetDownloadableResourceVersion();
        downloader.Initialize(downloadResVer,
            "https://resources.example/prd/resources/");
        downloader.OnWholeDownloadProceeded = popup.OnWholeDownloadProceeded;
        downloader.OnUnitFileDowloadProceeded = popup.OnUnitFileDowloadProceeded;
        // On error only the progress popup is hidden; OnDownloadFinished is not called, so the
        // caller's scene change does not run.
        downloader.OnErrorOccured = () => {
            // 元々入ってたバンドルのみで進行
            popup.Hide(null);
        };
        downloader.OnDownloadFinished = () => {
            // ダウンロード終了
            popup.OnFinished();
            sw.Stop();
            var elapsedTime = sw.Elapsed;
            // The downloaded version is recorded before the caller's continuation runs.
            AssetBundleUtil.OnFinishedTopDownload(downloadResVer);
            GRUtil.SafeCall(OnDownloadFinished);
        };
        downloader.StartDownloadProcess();
    }

    /// <summary>
    /// ボタン押下で開始したら
    /// </summary>
    private void MoveToNextSceneViaButton(GRSceneManager.MainScene SceneType)
    {
        if (SceneType == GRSceneManager.MainScene.DataMigration)
        {
            SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(SceneType, false, false, false, false);
        }
        else if (DataMigrationData.IsUsedMigrationID)
        {
            // With a used migration ID, any scene other than DataMigration is refused and only a
            // warning popup is shown.
            var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
            popup.Init(GM.I.GetWord("migration_finished_warning_title"), GM.I.GetWord("migration_finished_warning_text"), false);
        }
        else
        {
            SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(SceneType, false, false, false, false);
        }
    }
}
