/*
 * Sets up the local database layer and drives the download of master data and the startup sequence
 * that follows it. Awake fixes the data paths, seeds the two ES2 keys used by the tamper check and
 * turns both hash-skip flags on. InitPlayerDAO then attaches one PlayerDAO component per player
 * table and loads row "1" of the player table into the model. GetMasterDataAsync waits for server
 * time, downloads and parses the version master, may force an app update, and then chains Game,
 * Area and EventArea downloads one at a time through GetNextMasterDataAsync. When none is left,
 * InitData runs the awaited startup steps and picks the first scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ObvaTro;
using static CLI;
using UnityEngine;
using UniRx;

public class GRDataManager : SingletonMonoBehaviour<GRDataManager>
{
    public string DataPath { get; private set; }

    public string PersistentDataPath { get; set; }

    /// <summary>
    /// DBMisuseValidate skips the hash comparison when either of these two flags is true. Awake
    /// sets both to true, so the check only runs if some caller clears both of them.
    /// </summary>
    public bool IsSkipHashValidateFromGtu { get; set; }

    public bool IsSkipHashValidateFromMaster { get; set; }

    public GRDataManagerModel GRDataManagerModel { get; private set; }

    public GRParseManager GRParseManager { get; private set; }

    /// <summary>
    /// This is one shared instance for every master table. It is assigned through the write-only
    /// BaseDAO property in InitPlayerDAO and stays null until then.
    /// </summary>
    private BaseDAO BaseDAOPrivate = null;

    public BaseDAO BaseDAO
    {
        set
        {
            this.BaseDAOPrivate = value;
        }
    }

    /// <summary>
    /// This changes TableName on the shared instance and returns that same object. Callers must
    /// finish their query before anything calls GetBaseDAO again, because the next call points the
    /// same object at a different table.
    /// </summary>
    public BaseDAO GetBaseDAO(string TableName)
    {
        this.BaseDAOPrivate.TableName = TableName;
        return this.BaseDAOPrivate;
    }

    public PlayerDAO PlayerHashDAO { get; private set; }

    public PlayerDAO PlayerDAO { get; private set; }

    public PlayerDAO PlayerAccountDAO { get; private set; }

    public PlayerDAO PlayerDataMigrationDAO { get; private set; }

    public PlayerDAO PlayerPurchaseReceiptDAO { get; private set; }

    public PlayerDAO PlayerPrivateCompDAO { get; private set; }

    public PlayerDAO PlayerBallDAO { get; private set; }

    public PlayerDAO PlayerCollectBallDAO { get; private set; }

    public PlayerDAO PlayerPartyDAO { get; private set; }

    public PlayerDAO PlayerSortDAO { get; private set; }

    public PlayerDAO PlayerAreaDAO { get; private set; }

    public PlayerDAO PlayerStageDAO { get; private set; }

    public PlayerDAO PlayerGachaHistoryDAO { get; private set; }

    public PlayerDAO PlayerCollectEnemyDAO { get; private set; }

    public PlayerDAO PlayerSpawnEnemyDAO { get; private set; }

    public PlayerDAO PlayerEventDAO { get; private set; }

    public PlayerDAO PlayerItemDAO { get; private set; }

    public PlayerDAO PlayerHomeCharaDAO { get; private set; }

    public PlayerDAO PlayerPresentDAO { get; private set; }

    public PlayerDAO PlayerItemLogDAO { get; private set; }

    public PlayerDAO PlayerAnnounceDAO { get; private set; }

    public PlayerDAO PlayerNotiDAO { get; private set; }

    public PlayerDAO PlayerVideoDAO { get; private set; }

    public PlayerDAO PlayerAnalyticsDAO { get; private set; }

    public PlayerDAO PlayerAnalyticsBallDAO { get; private set; }

    public PlayerDAO PlayerAnalyticsGachaDAO { get; private set; }

    /// <summary>
    /// InitDBMisuse runs before the paths are set, so the ES2 keys exist before any validation can
    /// read them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.InitDBMisuse();
        this.DataPath = Application.dataPath;
        this.PersistentDataPath = GRAndroidPath.GetInternalFilePath();
        // When the Android lookup returns an empty string, the path falls back to
        // AbstructDAO.Define.PersistentDataPath. A null result does not match this test.
        if (this.PersistentDataPath == string.Empty)
        {
            this.PersistentDataPath = AbstructDAO.Define.PersistentDataPath;
        }

        this.IsSkipHashValidateFromGtu = true;
        this.IsSkipHashValidateFromMaster = true;
    }

    /// <summary>
    /// This must run before any DAO or model access. It takes the sibling model, parser and BaseDAO
    /// components and adds 26 new PlayerDAO components, so calling it twice would add a second set.
    /// It always returns true.
    /// </summary>
    public bool InitPlayerDAO()
    {
        this.GRDataManagerModel = this.GetComponent<GRDataManagerModel>();
        this.GRParseManager     = this.GetComponent<GRParseManager>();
        this.BaseDAO            = this.GetComponent<BaseDAO>();

        this.PlayerHashDAO = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerDAO     = this.gameObject.AddComponent<PlayerDAO>();

        this.PlayerAccountDAO         = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerDataMigrationDAO   = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerPurchaseReceiptDAO = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerPrivateCompDAO     = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerBallDAO            = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerCollectBallDAO     = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerPartyDAO           = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerSortDAO            = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerAreaDAO            = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerStageDAO           = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerGachaHistoryDAO    = this.gameObject.AddComponent<PlayerDAO>();

        this.PlayerCollectEnemyDAO = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerSpawnEnemyDAO   = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerEventDAO        = this.gameObject.AddComponent<PlayerDAO>();

        this.PlayerItemDAO      = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerPresentDAO   = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerItemLogDAO   = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerHomeCharaDAO = this.gameObject.AddComponent<PlayerDAO>();

        this.PlayerAnnounceDAO = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerNotiDAO     = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerVideoDAO    = this.gameObject.AddComponent<PlayerDAO>();

        this.PlayerAnalyticsDAO      = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerAnalyticsBallDAO  = this.gameObject.AddComponent<PlayerDAO>();
        this.PlayerAnalyticsGachaDAO = this.gameObject.AddComponent<PlayerDAO>();

        // Each component is bound to its own entity type here. Only after this do the properties
        // above point at usable DAOs.
        this.PlayerHashDAO.InitPlayerDAO<PlayerHashEntity>();
        this.PlayerDAO.InitPlayerDAO<PlayerEntity>();
        this.PlayerAccountDAO.InitPlayerDAO<PlayerAccountEntity>();
        this.PlayerNotiDAO.InitPlayerDAO<PlayerNotiEntity>();
        this.PlayerDataMigrationDAO.InitPlayerDAO<PlayerDataMigrationEntity>();
        this.PlayerPurchaseReceiptDAO.InitPlayerDAO<PlayerPurchaseReceiptEntity>();
        this.PlayerPrivateCompDAO.InitPlayerDAO<PlayerPrivateCompEntity>();
        this.PlayerBallDAO.InitPlayerDAO<PlayerBallEntity>();
        this.PlayerCollectBallDAO.InitPlayerDAO<PlayerCollectBallEntity>();
        this.PlayerPartyDAO.InitPlayerDAO<PlayerPartyEntity>();
        this.PlayerSortDAO.InitPlayerDAO<PlayerSortEntity>();
        this.PlayerAreaDAO.InitPlayerDAO<PlayerAreaEntity>();
        this.PlayerStageDAO.InitPlayerDAO<PlayerStageEntity>();
        this.PlayerGachaHistoryDAO.InitPlayerDAO<PlayerGachaHistoryEntity>();
        this.PlayerCollectEnemyDAO.InitPlayerDAO<PlayerCollectEnemyEntity>();
        this.PlayerSpawnEnemyDAO.InitPlayerDAO<PlayerSpawnEnemyEntity>();
        this.PlayerEventDAO.InitPlayerDAO<PlayerEventEntity>();
        this.PlayerItemDAO.InitPlayerDAO<PlayerItemEntity>();
        this.PlayerPresentDAO.InitPlayerDAO<PlayerPresentEntity>();
        this.PlayerItemLogDAO.InitPlayerDAO<PlayerItemLogEntity>();
        this.PlayerHomeCharaDAO.InitPlayerDAO<PlayerHomeCharaEntity>();
        this.PlayerAnnounceDAO.InitPlayerDAO<PlayerAnnounceEntity>();

        this.PlayerVideoDAO.InitPlayerDAO<PlayerVideoEntity>();

        this.PlayerAnalyticsDAO.InitPlayerDAO<PlayerAnalyticsEntity>();
        this.PlayerAnalyticsBallDAO.InitPlayerDAO<PlayerAnalyticsBallEntity>();
        this.PlayerAnalyticsGachaDAO.InitPlayerDAO<PlayerAnalyticsGachaEntity>();
        // This reads row "1" of the player table through the shared BaseDAO into the model's
        // PlayerEntity. OnParseEnd later writes downloaded master versions into that entity's
        // Value.
        this.GetEntityData("1", ref this.GRDataManagerModel.PlayerEntity, PlayerEntity.TableName);
        return true;
    }

    public string EncryptData(string DecryptData)
    {
        //エンコード処理
        return AesEncryptor.Encrypt(DecryptData);
    }

    public string DecryptData(string EncryptData)
    {
        return AesEncryptor.DecryptString(EncryptData);
    }

    /// <summary>
    /// This builds a jar:file URL into the packaged assets from GD.I.DataPath and waits for the WWW
    /// load to finish. It then writes the bytes to Application.persistentDataPath/Data.bytes,
    /// overwriting any existing file. It uses Application.persistentDataPath, not the
    /// PersistentDataPath property.
    /// </summary>
    public IEnumerator CopyDataFile()
    {
        // デフォルトのDataをコピーする
        var DataPath = "jar:file://" + GD.I.DataPath + "!/assets/Data/Data.bytes"; //Android用にURLを整形
        var www      = new WWW(DataPath);                                       //WWW手続き開始
        yield return www;                                                       //読み込みを待つ
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "Data.bytes"), www.bytes); //データ保存
        www.Dispose();                                                          //解放
        www = null;
    }
    
    // マスター通信開始
    public IEnumerator GetMasterDataAsync(bool ShouldLoadNextmaster, bool ShouldCheckForceUpdate)
    {
        GD.M.InitReady();

        bool hasGotServerTime = false;
        bool isInMaintenance  = false;
        // The server-time callback reports maintenance. The coroutine waits for that callback, and
        // when maintenance is on it ends without downloading anything.
        GRTimeUtil.GetServerTimeAsync(
            (isIsInMaintenance) =>
            {
                isInMaintenance  = isIsInMaintenance;
                hasGotServerTime = true;
            });

        yield return new WaitUntil(() => hasGotServerTime);
        
        if (isInMaintenance)
        {
            yield break;
        }
        
        // The progress notifier gets an empty handler whose subscription is disposed with this
        // component.
        var Progress = new ScheduledNotifier<float>();
        // Progress 通知にハンドラを登録
        Progress.Subscribe(prog => { }).AddTo(this);
        
        bool hasReceivedData = false;
        bool hasCalledNext   = false;
        // The request times out after GlobalParameter.TimeOutSeconds and is cut off when this
        // object is destroyed. hasReceivedData releases the final wait, and on success only the
        // callback passed to OnFinishVersionMasterDataLoad sets it. If the force-update popup is
        // shown, that callback is never called and this coroutine stays at the final wait.
        ObservableWWW.GetWWW(this.GRDataManagerModel.GetDownloadURL(GRDataManagerModel.DownloadTypes.Version), default(Dictionary<string, string>), Progress)
            .Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
            // WWW通信成功時の処理
            // 引数stringにWWWで取った値が入るので
            // それをToEntityに渡す
            .TakeUntilDestroy(this)
            .Subscribe(
                ReceivedData =>
                {
                    // マスターデータ取れたのでこれで今まで取りに行ってたやつ全部終わり
                    hasCalledNext = true;
                    StartCoroutine(
                        OnFinishVersionMasterDataLoad(
                            ReceivedData,
                            ShouldLoadNextmaster,
                            ShouldCheckForceUpdate,
                            () => { hasReceivedData = true; }));
                },
                err =>
                {
                    // WWW通信失敗時の処理
                    // URLエラーとかになったっぽい
                    // 通知も出した後、失敗した旨を伝え
                    // 終わりのマスタを入れる
                    ErrorHandring(err);
                    // The error path has already shown the retry popup through ErrorHandring, so
                    // this only lets the outer coroutine finish.
                    hasReceivedData = true;
                },
                () =>
                {
                    // OnCompleted normally follows OnNext at once. Without this guard, the wait
                    // would end before the started parse coroutine had finished.
                    if (!hasCalledNext)
                    {
                        hasReceivedData = true;
                    }
                });
        
        yield return new WaitUntil(() => hasReceivedData);
    }
    
    /// <summary>
    /// The version data is unzipped and parsed first. OnParseEnd reloads VersionEntity from row "1"
    /// during parsing, so minVer is read from the new data. With ShouldCheckForceUpdate false, the
    /// flow always continues. With it true and the app below MinVersionAndroid, only the popup is
    /// shown and nothing chains further.
    /// </summary>
    private IEnumerator OnFinishVersionMasterDataLoad(WWW ReceivedData, bool ShouldLoadNextmaster, bool ShouldCheckForceUpdate, Action PostParseEndFunc)
    {
        var unzipData = this.GRParseManager.GetUnzipData(ReceivedData);
        yield return this.GRParseManager.StartParseData(
            GRDataManagerModel.DownloadTypes.Version,
            unzipData,
            this.OnParseEnd);
        var minVer = GD.M.VersionEntity.MinVersionAndroid;
        if (ShouldCheckForceUpdate && !GRUtil.IsUnlockTargetAppVer(minVer, GRAppVersion.GetAppVersion()))
        {
            this.ShowForceUpdatePopup();
        }
        else
        {
            GRUtil.SafeCall(PostParseEndFunc);
            if (ShouldLoadNextmaster)
            {
                // This starts the Game, Area and EventArea chain, one type per round trip.
                GetNextMasterDataAsync();
            }
        }
    }

    #region マスターデータ通信

    //サーバからパラメータ取得
    private void GetMasterDataAsync(GRDataManagerModel.DownloadTypes Type)
    {
        var Progress = new ScheduledNotifier<float>();
        // Progress 通知にハンドラを登録
        Progress.Subscribe(prog => { }).AddTo(this);

        ObservableWWW.GetWWW(this.GRDataManagerModel.GetDownloadURL(Type), default(Dictionary<string, string>), Progress)
            .Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
            // WWW通信成功時の処理
            // 引数stringにWWWで取った値が入るので
            // それをToEntityに渡す
            .Subscribe(
                ReceivedData => { this.StartCoroutine(this.OnFinishMasterDataLoad(ReceivedData, Type)); },
                err =>
                {
                    // WWW通信失敗時の処理
                    // URLエラーとかになったっぽい
                    // 通知も出した後、失敗した旨を伝え
                    // 終わりのマスタを入れる
                    this.ErrorHandring(err);
                })
            .AddTo(this);
    }

    // 取得終わった後に使用
    private IEnumerator OnFinishMasterDataLoad(WWW ReceivedData, GRDataManagerModel.DownloadTypes Type)
    {
        // OnParseEnd marks Type ready during parsing, so CanUpdateMasterVersion rejects it
        // afterwards. GetNextMasterDataAsync then moves on to the next stale type or to InitData.
        var unzipData = this.GRParseManager.GetUnzipData(ReceivedData);
        yield return this.GRParseManager.StartParseData(Type, unzipData, this.OnParseEnd);
        GetNextMasterDataAsync();
    }

    /// <summary>
    /// WWW通信失敗時の処理
    /// </summary>
    /// <param name="Err"></param>
    public void ErrorHandring(Exception Err)
    {
        // タイムアウト失敗だった場合 
        if (Err.GetType() == typeof(TimeoutException))
        {
        }
        // WWW通信失敗した場合 
        else if (Err.GetType() == typeof(WWWErrorException))
        {
        }

        this.FailDownloadMasterData();
    }

    // マスターデータがない時の通信処理失敗
    private void FailDownloadMasterData()
    {
        // The retry restarts the whole version-first sequence through GD.I.GetMasterDataAsync,
        // with next-master loading and the force-update check both on.
        PopupMasterLoadError.ShowIfPossible(() => { StartCoroutine(GD.I.GetMasterDataAsync(true, true)); });
    }

    #endregion

    #region マスターデータパース

    /// <summary>
    /// Rows are appended to the caller's list without clearing it first. The first row that fails
    /// conversion stops the loop and keeps the rows added before it. For example, with five rows
    /// where row 3 fails, the list gains two entries.
    /// </summary>
    public void GetAllEntityDataList<T>(ref List<T> EntityList, string TableName) where T : class
    {
        // 戦闘ステータスレベルテーブルから全てのデータを取得する
        var Dao     = this.GetBaseDAO(TableName);
        var AllData = Dao.GetAllData();
        // データを1行づつ見て、バトルステータスに入れていく
        foreach (DataRow Data in AllData.Rows)
        {
            var Entity = this.GRDataManagerModel.ConvertToEntity<T>(Data);
            if (Entity == null)
            {
                string HeadMessage = "初期化失敗";
                string BodyMessage = TableName + "のデータを確認してください";
                break;
            }

            EntityList.Add(Entity as T);
        }
    }

    //マスター用　全データを一片に取得
    public void GetAllPlayerEntityDataList<T>(ref EntityCollectionObserver<T> Collection, string TableName)
        where T : GRPlayerEntityBase
    {
        // This builds a fresh list and replaces the collection's cache with it. CurrentMaxIndex is
        // raised to the highest Index seen, logically deleted rows included, and is never lowered
        // here. For example, indices 1, 4 (deleted) and 2 give CurrentMaxIndex 4 and a cache of 1
        // and 2.
        var list = new List<T>();
        // 戦闘ステータスレベルテーブルから全てのデータを取得する
        var Dao     = this.GetBaseDAO(TableName);
        var AllData = Dao.GetAllData();
        // データを1行づつ見て、バトルステータスに入れていく
        foreach (DataRow Data in AllData.Rows)
        {
            var Entity = this.GRDataManagerModel.ConvertToEntity<T>(Data);
            if (Entity == null)
            {
                string HeadMessage = "初期化失敗";
                string BodyMessage = TableName + "のデータを確認してください";
                break;
            }

            var extendedEntity = Entity as GRPlayerEntityBase;

            if (extendedEntity == null)
            {
                // hash用
                continue;
            }

            // The max is taken before the deleted-row test, so an index used by a deleted row
            // still counts.
            if (Collection.CurrentMaxIndex < extendedEntity.Index)
            {
                Collection.CurrentMaxIndex = extendedEntity.Index;
            }

            if (extendedEntity.LogicallyDeleted)
            {
                continue;
            }

            list.Add(Entity as T);
        }

        // If the loop broke on a failed conversion, the cache holds only the rows read before that
        // failure.
        Collection.SetCache(list);
    }

    // マスター専用のこちらを使用して下さい.
    public void GetEntityData<T>(string Id, ref T Entity, string TableName) where T : class
    {
        var Dao  = this.GetBaseDAO(TableName);
        var Data = Dao.GetDataById(Id);
        var e    = this.GRDataManagerModel.ConvertToEntity<T>(Data.Rows[0]);
        Entity = e as T;
    }

    /// <summary>
    /// An existing observer instance is kept and only its Value is replaced, so references held
    /// elsewhere see the new entity. A new observer is created only when none was passed in.
    /// </summary>
    public void GetEntityData<T>(string Id, ref EntityObserver<T> Entity, string TableName) where T : GRPlayerEntityBase
    {
        if (Entity == null)
        {
            Entity = new EntityObserver<T>();
        }

        T value = null;
        this.GetEntityData(Id, ref value, TableName);
        Entity.Value = value;
    }

    //　パースが終わった時の処理
    private void OnParseEnd(GRDataManagerModel.DownloadTypes Type)
    {
        if (Type == GRDataManagerModel.DownloadTypes.Version)
        {
            //バージョンデータパース
            //ローカルデータで大きい公開データを作ってからパース。（で、バージョン用の番号引いて保存したいので）
            this.GetEntityData("1", ref this.GRDataManagerModel.VersionEntity, VersionEntity.TableName);
        }
        else
        {
            //マスターデータパース
            //ここでパース終了通知
            this.GRDataManagerModel.SetReady(Type);
            switch (Type)
            {
                case GRDataManagerModel.DownloadTypes.Game:
                    this.GRDataManagerModel.PlayerEntity.Value.GameVersion =
                        this.GRDataManagerModel.VersionEntity.GameVersion;
                    break;
                case GRDataManagerModel.DownloadTypes.Area:
                    this.GRDataManagerModel.PlayerEntity.Value.AreaVersion =
                        this.GRDataManagerModel.VersionEntity.AreaVersion;
                    break;
                case GRDataManagerModel.DownloadTypes.EventArea:
                    this.GRDataManagerModel.PlayerEntity.Value.EventAreaVersion =
                        this.GRDataManagerModel.VersionEntity.EventAreaVersion;
                    break;
            }
        }
    }

    #endregion

    /// <summary>
    /// The popup is drawn as a canvas overlay at sorting order 2100, and its third button is
    /// hidden. OK opens ForceUpdateLinkAndroid, and no handler here closes the popup.
    /// </summary>
    public void ShowForceUpdatePopup()
    {
        var popup      = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
        var Msg1       = string.Empty;
        var Msg2       = GlobalWord.ForceUpdateWord;
        popup.Init(Msg1, Msg2, false);
        popup.MakeCanvasOverlay();
        popup.SetSortingOrder(2100);
        // なにもしないので戻るボタンを表示しない
        popup.ThirdButton.gameObject.SetActive(false);
        popup.OkEvent = () =>
        {
            var url = GD.M.VersionEntity.ForceUpdateLinkAndroid;
            Application.OpenURL(url);
        };
    }

    // 全てのマスター通信が終わったら動く
    private void GetNextMasterDataAsync()
    {
        // 次のマスターデータを取得
        if (this.UpdateMasterIfNeeded())
        {
            return;
        }

        this.InitData();
    }

    /// <summary>
    /// 再起動処理
    /// </summary>
    public void Reboot()
    {
        GRGameManager.IsReboot = true;
        GM.I.IsMasterCash      = false;
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Loading, false, false, true, false);
    }

    /// <summary>
    /// When IsMasterCash is set, the startup sequence is skipped entirely.
    /// </summary>
    public void InitData()
    {
        if (GM.I.IsMasterCash)
        {
            return;
        }

        this.StartCoroutine(this.DoInitData());
    }

    /// <summary>
    /// The steps run strictly in order, each waiting for its own callback. isWaiting is shared, so
    /// it is reset to true before every step.
    /// </summary>
    public IEnumerator DoInitData()
    {
        GM.I.CommonService.RefreshAppVersion();
        GM.I.Init();

        #region [ユーザーデータをDBから取得する]

        bool isWaiting = true;
        Taldatix.GetUserInfo(false, () => { isWaiting = false; }, null);
        yield return new WaitUntil(() => !isWaiting);

        #endregion

        #region [引き継ぎ開始済み端末からの初回起動時はここでリストアを促す必要がある]

        // isWaiting is set again here, so this wait holds until the migration check's callback.
        isWaiting = true;
        DataMigrationManager.Instance.ConfirmMigrationFinished(isFinished => { isWaiting = false; });
        yield return new WaitUntil(() => !isWaiting);

        #endregion

        #region [ルームデータを自動バックアップをかける]

        isWaiting = true;
        DataMigrationManager.Instance.AutoBackupIfPossible(() => { isWaiting = false; });
        yield return new WaitUntil(() => !isWaiting);

        #endregion

        #region [もし同意していたら自動で復元する]

        isWaiting = true;
        // Both the success and the failure callbacks release the wait, so restoring purchases
        // never blocks startup.
        SVC.Purchase.RestorePurchasesIfNeeded(
            () => { isWaiting = false; },
            () => { isWaiting = false; });
        yield return new WaitUntil(() => !isWaiting);

        #endregion

        #region [未付与購入補償がある場合もう一度付与する]

        // This step is not awaited, and the tamper check starts right after it.
        SVC.Compensation.CheckTotalCompensationIfNeeded();

        #endregion

        #region [DB改ざん判定]

        isWaiting = true;
        // When DBMisuseValidate finds tampering, it shows a popup and never calls back. The
        // coroutine then stays here and OnInitDataFinished never runs.
        this.DBMisuseValidate(() => { isWaiting = false; });

        yield return new WaitUntil(() => !isWaiting);

        #endregion

        this.OnInitDataFinished();
        yield return null;
    }

    private void OnInitDataFinished()
    {
        // When the main tutorial phase is None, the Policy scene opens. Otherwise the usual first
        // scene loads.
        if (SVC.Tutorial.MainPhase == MainTutorialPhase.None)
        {
            // アプリインストール時、またはアップデート時にPolicyを表示
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Policy, false, false, false, false);
        }
        else
        {
            GRSceneManager.Instance.LoadInitScene();
        }
    }

    /// <summary>
    /// This is a dry run: it reports whether any master type still needs an update without
    /// downloading.
    /// </summary>
    public bool CanUpdateMasterVersion()
    {
        return this.UpdateMasterIfNeeded(false);
    }

    /// <summary>
    /// Types are tested in the fixed order Game, Area, EventArea, and only the first match is
    /// downloaded. For example, with Game ready and Area stale, Area is chosen and EventArea waits
    /// for the next round.
    /// </summary>
    public bool UpdateMasterIfNeeded(bool UpdateMaster = true)
    {
        GRDataManagerModel.DownloadTypes Type;

        if (this.CanUpdateMasterVersion(GRDataManagerModel.DownloadTypes.Game))
        {
            Type = GRDataManagerModel.DownloadTypes.Game;
        }
        else if (this.CanUpdateMasterVersion(GRDataManagerModel.DownloadTypes.Area))
        {
            Type = GRDataManagerModel.DownloadTypes.Area;
        }
        else if (this.CanUpdateMasterVersion(GRDataManagerModel.DownloadTypes.EventArea))
        {
            Type = GRDataManagerModel.DownloadTypes.EventArea;
        }
        else
        {
            return false;
        }

        if (UpdateMaster)
        {
            this.GetMasterDataAsync(Type);
        }

        return true;
    }

    /// <summary>
    /// A type already marked ready is never picked again. Otherwise, an app version increase or
    /// EveryTimeUpdate == 1 makes every non-ready type eligible, and failing those the local
    /// version comparison decides.
    /// </summary>
    private bool CanUpdateMasterVersion(GRDataManagerModel.DownloadTypes Type)
    {
        if (this.GRDataManagerModel.IsReady(Type))
        {
            return false;
        }

        if (GM.I.CommonService.IsAppVersionUp())
        {
            return true;
        }

        if (this.GRDataManagerModel.VersionEntity.EveryTimeUpdate == 1)
        {
            return true;
        }

        if (this.GRDataManagerModel.IsLocalVersionOld(Type))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The keys are seeded only when missing, with an empty hash and a flag of 0. Values saved on
    /// earlier runs are kept.
    /// </summary>
    void InitDBMisuse()
    {
        if (!ES2.Exists("tmp?tag=h"))
        {
            ES2.Save(string.Empty, "tmp?tag=h");
        }

        if (!ES2.Exists("tmp?tag=m"))
        {
            ES2.Save(0, "tmp?tag=m");
        }
    }

    /// <summary>
    /// A hash mismatch writes 1 to the flag key, and nothing here resets it. From then on every
    /// call shows the disabled-data popup and never calls SuccessCB, even if the hashes match
    /// again. On success a new hash is written before the callback runs.
    /// </summary>
    public void DBMisuseValidate(Action SuccessCB = null)
    {
        if (this.IsSkipHashValidateFromMaster || this.IsSkipHashValidateFromGtu)
        {
            GRUtil.SafeCall(SuccessCB);
            return;
        }

        string localSaveHash = ES2.Load<string>("tmp?tag=h");
        string hash          = GD.M.PlayerHashEntity.Hash;

        if (localSaveHash != hash)
        {
            ES2.Save(1, "tmp?tag=m");
        }

        if (ES2.Load<int>("tmp?tag=m") == 1)
        {
            GM.I.ShowDataDisabledPop(GlobalWord.DBMisuseWord);
            return;
        }


        this.UpdateHash();
        GRUtil.SafeCall(SuccessCB);
    }

    /// <summary>
    /// A new value from GenarateUserID(3) is written to row 1 through PlayerHashDAO. When
    /// UpdateDataByEntity returns a nonzero count, the in-memory hash is put back and the ES2 copy
    /// is left as it was. When it returns 0, the new hash is saved to ES2, and the next validation
    /// compares against it.
    /// </summary>
    private void UpdateHash()
    {
        var localSaveHash1 = GRUtil.GenarateUserID(3);
        var localSaveHash2 = GD.M.PlayerHashEntity.Hash;

        GD.M.PlayerHashEntity.Hash = localSaveHash1;
        var execCount = GD.I.PlayerHashDAO.UpdateDataByEntity(1, GD.M.PlayerHashEntity);
        if (execCount != 0)
        {
            GD.M.PlayerHashEntity.Hash = localSaveHash2;
            return;
        }

        ES2.Save(localSaveHash1, "tmp?tag=h");
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method are removed unless DEBUG_UNITY is
    /// defined. The method returns at once when PlayerHashEntity is set; otherwise it emits one
    /// value on the main thread to an empty handler.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_UNITY")]
    private void ShowDBDebugPop()
    {
        if (GD.M.PlayerHashEntity != null)
        {
            return;
        }

        Observable.Create<int>(
                (observer) =>
                {
                    observer.OnNext(0);

                    return null;
                })
            .ObserveOnMainThread()
            .Subscribe(
                (p) =>
                {
                });
    }
}
