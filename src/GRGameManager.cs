/*
 * Boots the game and keeps app-wide state as a single MonoBehaviour: Start builds the timer, one
 * fresh instance of each service and MakerData, then hands off to the InitGameSettings coroutine,
 * which copies the data file, opens the player DAO, starts the master-data fetch and turns on
 * asset-bundle mode. Init is a separate step that Start does not call; it loads every player and
 * master table from GD.I into GD.M, builds the lookup caches, adds player rows for master entries
 * that have none, seeds a brand-new player, saves, and starts the per-second play-time counter.
 * The IsMasterCash flag makes Init do this work once until the flag is cleared, and the static
 * IsReboot flag keeps ad and plugin setup from running again when Init repeats after a reboot. The
 * rest handles app pause and resume (save, local pushes, session calls, server checks and a
 * migration prompt), builds common popups, and keeps a count and a stack of the popups on screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using IgaworksUnityAOS;
using UniRx;

/// <summary>
/// Services and common objects live in public fields on this one instance; the service fields are
/// overwritten in Start, so values set in the Inspector for them don't survive.
/// </summary>
public class GRGameManager : SingletonMonoBehaviour<GRGameManager>
{
	/// <summary>
	/// Created in Start; GetElapsedGameTime reads it, so that property throws if read before Start
	/// has run.
	/// </summary>
	private GRTimer GRTimer;
	/// <summary>
	/// Handle for the play-time subscription; StartPlayTime treats a non-null value as "counter
	/// already running" and does not start another.
	/// </summary>
	private IDisposable PlayTimeTimer;

	//--------------------------------------------------------------------------------
	//サービス郡
	//--------------------------------------------------------------------------------
	public CommonService         CommonService;
	public PurchaseService       PurchaseService;
	public PushService           PushService;
	public CommonStatusService   CommonStatusService;
	public EntityService         EntityService;
	public StageService          StageService;
	public QuestService          QuestService;
	public StoryService          StoryService;
	public BlockManager          BlockManager;
	public PartyService          PartyService;
	public BallService           BallService;
	public EnemyService          EnemyService;
	public SkillService          SkillService;
	public EnhanceService        EnhanceService;
	public GachaService          GachaService;
	public AnalyticsService      AnalyticsService;
	public GimmickService        GimmickService;
	public ItemService           ItemService;
	public RewardService         RewardService;
	public HelpService           HelpService;
	public AnnounceService       AnnounceService;
	public ServerService         ServerService;
	public NotiService           NotiService;
	public CompensationService   CompensationService;

	//--------------------------------------------------------------------------------
	//共通オブジェクト
	//--------------------------------------------------------------------------------
	public AdmobBanner           FooterAdmobBaner;
	/// <summary>
	/// These banners and the video object are not created in Start, so they must already be
	/// assigned when Init runs on a first boot, where it calls RequestBanner or Initialize on each
	/// one.
	/// </summary>
	public AdmobBanner           HeaderAdmobBaner;
	public AdmobRectangleBanner  PauseRect;
	public AdmobRectangleBanner  GameOverRect;
	public AdmobRectangleBanner  HomeSceneRect;
	public AdmobRectangleBanner  LoadingRect;
	public VideoReward           VideoAd;
	/// <summary>
	/// Assigned a new instance in Start, like the services.
	/// </summary>
	public MakerData             MakerData;

    //--------------------------------------------------------------------------------
    //リブートフラグ
    //--------------------------------------------------------------------------------
    public static bool IsReboot;

    //--------------------------------------------------------------------------------
    //保持データ郡
    //--------------------------------------------------------------------------------
    public float GlobalTimeScale;

    /// <summary>
    /// Delegates to the GRTimer created in Start.
    /// </summary>
    public float GetElapsedGameTime { get { return GRTimer.GetElapsedGameTime();} }

    /// <summary>
    /// Raised by IncreasePopupCount, lowered by DecreasePopupCount with a floor of 0, and set to 0
    /// by RemovePopupAll.
    /// </summary>
    public int PopupCount { get; private set; } = 0;

    /// <summary>
    /// Set to true at the end of a full Init; while it is true Init returns at once, so it must be
    /// cleared before master and player data can be reloaded.
    /// </summary>
    public bool IsMasterCash { get; set; }

    /// <summary>
    /// Init sets this to false; the resume coroutine reads a flag of this name and skips all its
    /// checks and its session start when it is set.
    /// </summary>
    public bool IsInMaintenance { get; set; }

    /// <summary>
    /// Static, so it outlives this instance; it is set to true by InitAssetBundleMode, and nothing
    /// here sets it back to false.
    /// </summary>
    public static bool IsAssetBundleMode;

    public float AreaScrollPosY = 1;

    /// <summary>
    /// Receives the pause flag from OnApplicationPause: true when the app goes to the background,
    /// false when it returns. Nothing is sent when the DAO is missing or the Loading scene is
    /// current, because OnApplicationPause returns before reaching OnNext.
    /// </summary>
    public Subject<bool> PauseSubject = new Subject<bool>();

    /// <summary>
    /// Popups registered through IncreasePopupCount, newest on top; RemovePopupAll is the only
    /// place entries are taken off and destroyed.
    /// </summary>
    private Stack<GameObject> DisplayedPopupList = new Stack<GameObject>();

    //初期化処理
    protected override void Start()
	{
        base.Start();

		// The timer starts here, so elapsed game time counts from this object's Start.
		GRTimer = new GRTimer();
        // Read from PlayerPrefs with 1 as the default when the key is absent, but not applied to
        // Time.timeScale until the end of Init.
        GlobalTimeScale = PlayerPrefs.GetFloat("time_scale", 1);

        UniAd.Init();

        //--------------------------------------------------------------------------------
        //サービス郡
        //--------------------------------------------------------------------------------
        PurchaseService      = new PurchaseService();
        // Each service gets a new instance here, replacing whatever the public field held; the
        // creation order is the order of these statements.
        PushService          = new PushService();
        CommonService        = new CommonService();
        CommonStatusService  = new CommonStatusService();
        EntityService        = new EntityService();
		StageService         = new StageService();
		QuestService         = new QuestService();
		StoryService         = new StoryService();
        BlockManager         = new BlockManager();
        PartyService         = new PartyService();
        BallService          = new BallService();
        SkillService         = new SkillService();
        EnemyService         = new EnemyService();
        EnhanceService       = new EnhanceService();
        GachaService         = new GachaService();
        AnalyticsService     = new AnalyticsService();
        GimmickService       = new GimmickService();
        ItemService          = new ItemService();
        RewardService        = new RewardService();
        HelpService          = new HelpService();
        AnnounceService      = new AnnounceService();
        ServerService        = new ServerService();
        NotiService          = new NotiService();
        CompensationService  = new CompensationService();

        //--------------------------------------------------------------------------------
        //共通オブジェクト
        //--------------------------------------------------------------------------------
        MakerData            = new MakerData();

        PopupCount = 0;

        // Runs as a coroutine, so Start returns before the data file is copied or the DAO exists;
        // anything that needs player data has to wait for InitGameSettings to finish.
        StartCoroutine(InitGameSettings());
    }

    /// <summary>
    /// Setup steps in a required order: the data file must be copied before InitPlayerDAO opens it.
    /// If InitPlayerDAO returns false the coroutine stops, so neither the master-data fetch nor
    /// asset-bundle mode is started.
    /// </summary>
    public IEnumerator InitGameSettings()
    {
        // Defers the rest of the setup by one frame after Start.
        yield return null;

        //フレームレートの設定
        Application.targetFrameRate = 60;

        //データファイルをコピー
        yield return StartCoroutine(GD.I.CopyDataFile());

        //StreamingAsset 〜 LocalDirectry　DBコピーの完了してからinitPlayerDAOを呼び出す事
        if(!GD.I.InitPlayerDAO()){ yield break; }

        // Started without yield, so the master-data fetch runs alongside the next two calls
        // instead of finishing before them.
        StartCoroutine(GD.I.GetMasterDataAsync(true, true));

        SingletonMonoBehaviour<GearBridgeManager>.Instance.LoadInfo();
        // Reached only when InitPlayerDAO succeeded; otherwise IsAssetBundleMode keeps its default
        // of false.
        InitAssetBundleMode();
    }

    /// <summary>
    /// Full load of player and master data into GD.M. The order matters: collections are created,
    /// then filled, then missing item rows are added, then the dictionary caches are built, and
    /// only after that can GetWord and GetParam return real values. Area rows are checked before
    /// stage rows, so InitAreaInfo sees the stage list before this run's new stages are appended.
    /// Everything is saved near the end, so rows added on the way are persisted in one pass.
    /// </summary>
    public void Init()
    {
        // Once a full load has finished, later calls do nothing until IsMasterCash is cleared.
        if(IsMasterCash)
        {
            return;
        }

        //--------------------------------------------------------------------------------
        //共通オブジェクト
        //--------------------------------------------------------------------------------
        GD.I.GetEntityData("1", ref GD.M.PlayerAccountEntity, PlayerAccountEntity.TableName);
        // Each of these single player records, like the account record above, is read by the key
        // "1".
        GD.I.GetEntityData("1", ref GD.M.PlayerNotiEntity, PlayerNotiEntity.TableName);
        GD.I.GetEntityData("1", ref GD.M.PlayerDataMigrationEntity, PlayerDataMigrationEntity.TableName);
        GD.I.GetEntityData("1", ref GD.M.PlayerAnalyticsEntity, PlayerAnalyticsEntity.TableName);

        //--------------------------------------------------------------------------------
        //プレイヤー情報
        //--------------------------------------------------------------------------------
        GD.M.PlayerPurchaseReceiptList      = new EntityCollectionObserver<PlayerPurchaseReceiptEntity>();
        // Each player collection is given a new empty object before the loads below fill it, so a
        // repeated full Init fills fresh objects instead of the earlier ones.
        GD.M.PlayerPrivateCompList          = new EntityCollectionObserver<PlayerPrivateCompEntity>();
        GD.M.PlayerBallList                 = new EntityCollectionObserver<PlayerBallEntity>();
        GD.M.PlayerCollectBallList          = new EntityCollectionObserver<PlayerCollectBallEntity>();
        GD.M.PlayerPartyList                = new EntityCollectionObserver<PlayerPartyEntity>();
        // Unlike its neighbours this is a plain List, and it is filled through the general
        // GetAllEntityDataList loader rather than the player-collection one.
        GD.M.PlayerSortList                 = new List<PlayerSortEntity>();
        GD.M.PlayerAreaList                 = new EntityCollectionObserver<PlayerAreaEntity>();
        GD.M.PlayerStageList                = new EntityCollectionObserver<PlayerStageEntity>();
        GD.M.PlayerGachaHistoryList         = new EntityCollectionObserver<PlayerGachaHistoryEntity>();
        GD.M.PlayerCollectEnemyList         = new EntityCollectionObserver<PlayerCollectEnemyEntity>();
        GD.M.PlayerSpawnEnemyList           = new EntityCollectionObserver<PlayerSpawnEnemyEntity>();
        GD.M.PlayerEventList                = new EntityCollectionObserver<PlayerEventEntity>();
        GD.M.PlayerItemList                 = new EntityCollectionObserver<PlayerItemEntity>();
        GD.M.PlayerPresentList              = new EntityCollectionObserver<PlayerPresentEntity>();
        GD.M.PlayerItemLogList              = new EntityCollectionObserver<PlayerItemLogEntity>();
        GD.M.PlayerHomeCharaList            = new EntityCollectionObserver<PlayerHomeCharaEntity>();
        GD.M.PlayerAnnounceList             = new EntityCollectionObserver<PlayerAnnounceEntity>();
        GD.M.PlayerVideoList                = new EntityCollectionObserver<PlayerVideoEntity>();
        GD.M.PlayerAnlyticsBallList         = new EntityCollectionObserver<PlayerAnalyticsBallEntity>();
        GD.M.PlayerAnlyticsGachaList        = new EntityCollectionObserver<PlayerAnalyticsGachaEntity>();

        // Each call fills the collection passed by ref from the table named by the entity's
        // TableName.
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerPurchaseReceiptList, PlayerPurchaseReceiptEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerPrivateCompList, PlayerPrivateCompEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerBallList, PlayerBallEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerCollectBallList, PlayerCollectBallEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerPartyList, PlayerPartyEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.PlayerSortList, PlayerSortEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerAreaList, PlayerAreaEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerStageList, PlayerStageEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerGachaHistoryList, PlayerGachaHistoryEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerCollectEnemyList, PlayerCollectEnemyEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerSpawnEnemyList, PlayerSpawnEnemyEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerEventList, PlayerEventEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerItemList, PlayerItemEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerPresentList, PlayerPresentEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerItemLogList, PlayerItemLogEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerHomeCharaList, PlayerHomeCharaEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerAnnounceList, PlayerAnnounceEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerVideoList, PlayerVideoEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerAnlyticsBallList, PlayerAnalyticsBallEntity.TableName);
        GD.I.GetAllPlayerEntityDataList(ref GD.M.PlayerAnlyticsGachaList, PlayerAnalyticsGachaEntity.TableName);

        //--------------------------------------------------------------------------------
        //マスターデータ
        //--------------------------------------------------------------------------------
        GD.M.AreaJsonList                   = new List<AreaJsonEntity>();
        GD.M.EventAreaJsonList              = new List<EventAreaJsonEntity>();
        GD.M.AreaList                       = new List<AreaEntity>();
        GD.M.StageList                      = new List<StageEntity>();
        GD.M.StoryList                      = new List<StoryEntity>();
        GD.M.RewardList                     = new List<StageRewardEntity>();
        GD.M.PickupRewardList               = new List<PickupRewardEntity>();
        GD.M.EnemyList                      = new List<EnemyEntity>();
        GD.M.GimmickList                    = new List<GimmickEntity>();
        GD.M.GimmickEffectList              = new List<GimmickEffectEntity>();
        GD.M.GimmickEnumList                = new List<GimmickEnumEntity>();
        GD.M.CharaList                      = new List<CharaEntity>();
        GD.M.BallList                       = new List<BallEntity>();
        GD.M.BallLevelList                  = new List<BallLevelEntity>();
        GD.M.PowerTermList                  = new List<PowerTermEntity>();
        GD.M.SkillActiveList                = new List<SkillActiveEntity>();
        GD.M.SkillEffectList                = new List<SkillEffectEntity>();
        GD.M.EnemyModeList                  = new List<EnemyModeEntity>();
        GD.M.EnemyAttackList                = new List<EnemyAttackEntity>();
        GD.M.BallLimitList                  = new List<BallLimitEntity>();
        GD.M.BallAllocationList             = new List<BallAllocationEntity>();
        GD.M.PlayerLevelList                = new List<PlayerLevelEntity>();
        GD.M.ItemList                       = new List<ItemEntity>();
        GD.M.HomeList                       = new List<HomeEntity>();
        GD.M.TimeZoneList                   = new List<TimeZoneEntity>();
        GD.M.TerrainList                    = new List<TerrainEntity>();
        GD.M.ActivityList                   = new List<ActivityEntity>();
        GD.M.AnimalList                     = new List<AnimalEntity>();
        GD.M.LoginBonusList                 = new List<LoginBonusEntity>();
        GD.M.EventList                      = new List<EventEntity>();
        GD.M.EventStageList                 = new List<EventStageEntity>();
        GD.M.EventRewardList                = new List<EventRewardEntity>();
        GD.M.EventPrepareList               = new List<EventPrepareEntity>();
        GD.M.GachaList                      = new List<GachaEntity>();
        GD.M.GachaDetailList                = new List<GachaDetailEntity>();
        GD.M.NgNameList                     = new List<NgNameEntity>();
        GD.M.ItemBoxList                    = new List<ItemBoxEntity>();
        GD.M.PlayTimeList                   = new List<PlayTimeEntity>();
        GD.M.WordList                       = new List<WordEntity>();
        GD.M.ParameterList                  = new List<ParameterEntity>();
        GD.M.PushList                       = new List<PushEntity>();
        GD.M.HelpList                       = new List<HelpEntity>();
        GD.M.AnnounceList                   = new List<AnnounceEntity>();
        GD.M.TutorialList                   = new List<TutorialEntity>();
        GD.M.VirtualCoinList                = new List<VirtualCoinEntity>();
        GD.M.TotalCompList                  = new List<TotalCompEntity>();
        GD.M.ReleasedResourceList           = new List<ReleasedResourceEntity>();

        GD.I.GetAllEntityDataList(ref GD.M.AreaJsonList, AreaJsonEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.EventAreaJsonList, EventAreaJsonEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.AreaList, AreaEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.StageList, StageEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.StoryList, StoryEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.RewardList, StageRewardEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.PickupRewardList, PickupRewardEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.EnemyList, EnemyEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.GimmickList, GimmickEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.GimmickEffectList, GimmickEffectEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.GimmickEnumList, GimmickEnumEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.CharaList, CharaEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.BallList, BallEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.BallLevelList, BallLevelEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.PowerTermList, PowerTermEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.SkillActiveList, SkillActiveEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.SkillEffectList, SkillEffectEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.EnemyModeList, EnemyModeEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.EnemyAttackList, EnemyAttackEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.BallLimitList, BallLimitEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.BallAllocationList, BallAllocationEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.PlayerLevelList, PlayerLevelEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.ItemList, ItemEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.HomeList, HomeEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.TimeZoneList, TimeZoneEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.TerrainList, TerrainEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.ActivityList, ActivityEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.AnimalList, AnimalEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.LoginBonusList, LoginBonusEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.EventList, EventEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.EventStageList, EventStageEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.EventRewardList, EventRewardEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.EventPrepareList, EventPrepareEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.GachaList, GachaEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.GachaDetailList, GachaDetailEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.NgNameList, NgNameEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.ItemBoxList, ItemBoxEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.PlayTimeList, PlayTimeEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.WordList, WordEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.ParameterList, ParameterEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.PushList, PushEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.HelpList, HelpEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.AnnounceList, AnnounceEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.TutorialList, TutorialEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.VirtualCoinList, VirtualCoinEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.TotalCompList, TotalCompEntity.TableName);
        GD.I.GetAllEntityDataList(ref GD.M.ReleasedResourceList, ReleasedResourceEntity.TableName);

        // Adds player item rows for new master items before the caches are built, so the player
        // cache below includes them.
        InitPlayerItemList();

        // GetWord and GetParam read the dictionaries built by these two calls; before they run,
        // those helpers cannot see this run's data.
        SVC.Entity.InitMasterDictCache();
        SVC.Entity.InitPlayerDictCache();

        // GetParam returns 0 for a missing key, so hash validation is skipped only when the
        // parameter exists and equals exactly 1.
        GD.I.IsSkipHashValidateFromMaster = GetParam("is_skip_hash_validate") == 1;

        //--------------------------------------------------------------------------------
        //共通オブジェクト
        //--------------------------------------------------------------------------------
        //Unityちゃんをリセットするとオブジェクトが２つになるためフラグで判断
        if(!IsReboot)
        {
            // Every banner is requested up front; the header banner and the back banners of the
            // rectangle ads are hidden straight away, so only the footer is left visible.
            FooterAdmobBaner.RequestBanner();
            HeaderAdmobBaner.RequestBanner();
            HeaderAdmobBaner.HideBanner();
            PauseRect.RequestBanner();
            PauseRect.HideBackBanner();
            GameOverRect.RequestBanner();
            GameOverRect.HideBackBanner();
            HomeSceneRect.RequestBanner();
            HomeSceneRect.HideBackBanner();
            LoadingRect.RequestBanner();
            LoadingRect.HideBackBanner();
            VideoAd.Initialize();
        }

        //Unityちゃんをリセットするとオブジェクトが２つになるためフラグで判断
        if (!IsReboot)
        {
            // Plugin setup also runs only on a first boot, not after a reboot.
            IgaworksUnityPluginAOS.InitPlugin();
        }

        //--------------------------------------------------------------------------------
        //マスターデータ、プレイヤ―データの紐付けが完了してから実行してほしい処理
        //--------------------------------------------------------------------------------

        //エリアマスターに登録されているエリアが全てPlayerAreaListにあるかを検証
        SVC.Stage.StageTypeValue = StageType.Normal;
        // InitAreaInfo copies StageTypeValue into the Type of each master area it adds, so setting
        // Normal here marks those new rows as normal areas.
        InitAreaInfo();

        //ステージマスターに登録されているステージが全てPlayerStageListにあるかを検証
        InitStageInfo();

        //イベントステージを用意
        SVC.Stage.StageTypeValue = StageType.Event;
        // InitStageInfo runs twice; the only difference between the runs is StageTypeValue, which
        // each run copies into the Type of every stage row it adds.
        InitStageInfo();

        //イベントマスターに登録されているイベントが全てPlayerEventListにあるかを検証
        InitEventInfo();

        //--------------------------------------------------------------------------------
        //図鑑情報IDはプレイヤーデータである為マスターデータ読み込み後にInitを呼ぶ必要あり
        //--------------------------------------------------------------------------------
        SVC.Stage.StageTypeValue = StageType.None;
        // Adds one collection row per master enemy not yet covered, with ids continuing from the
        // current count: 120 master enemies and 100 player rows add 20 rows with ids 101 to 120.
        // If the player list were longer than the master list, the count would be negative and
        // Enumerable.Range would throw ArgumentOutOfRangeException.
        int enemyCount = GD.M.EnemyList.Count - GD.M.PlayerCollectEnemyList.Count;
        foreach (int i in Enumerable.Range(0, enemyCount))
        {
            PlayerCollectEnemyEntity collectEnemyEntity = new PlayerCollectEnemyEntity();
            collectEnemyEntity.Id    = GD.M.PlayerCollectEnemyList.Count + 1;
            collectEnemyEntity.State = CollectState.Default;
            GD.M.PlayerCollectEnemyList.Add(collectEnemyEntity);
        }

        //--------------------------------------------------------------------------------
        //プレイヤー資産管理
        //--------------------------------------------------------------------------------
        if(GD.M.PlayerEntity.Value.MaxStamina == 0)
        {
            // A MaxStamina of 0 is taken as a brand-new player. This branch needs at least one row
            // in PlayerLevelList, because it reads index 0 for the starting stamina, and it stamps
            // all three time fields with the same current time.
            GD.M.PlayerEntity.Value.MaxStamina              = GD.M.PlayerLevelList[0].Stamina;
            GD.M.PlayerEntity.Value.LastTakeStaminaAt       = GRTimeUtil.GetNow();
            GD.M.PlayerEntity.Value.LastCharaVisitAt        = GRTimeUtil.GetNow();
            GD.M.PlayerEntity.Value.NextDateUpdateAt        = GRTimeUtil.GetNow();
            GD.M.PlayerEntity.Value.AlreadyDownloadMasterdata = true;
            // Each call produces its own 12-character id, so the two ids are generated
            // independently.
            GD.M.PlayerEntity.Value.EventUserId = GRUtil.GenarateUserID(12);
            GD.M.PlayerEntity.Value.EventDisplayId = GRUtil.GenarateUserID(12);
            GD.M.PlayerEntity.Value.EventName = SVC.Event.GetInitEventName();
            GD.M.PlayerEntity.Value.MainTutorialPhase = -2;

            SVC.CStatus.StaminaMax();

            //ローカライズされた文字を職権乱用
            string initPartyBallIds = GM.I.GetWord("init_ball_list");
            // Each comma-separated piece goes through int.Parse, so the word must be a plain list
            // of ball ids such as "5,8". If the key is missing, GetWord returns its "is none"
            // text, and int.Parse throws FormatException on it.
            var split = initPartyBallIds.Split(',');

            //プレイヤーパーティのデフォルト登録
            foreach (int n in Enumerable.Range(0, GlobalParameter.MaxPartyBoxCount))
            {
                // Creates MaxPartyBoxCount empty parties with ids 1 to N, each titled with the
                // party_init_title word followed by its number, so the third party's title ends in
                // "3".
                PlayerPartyEntity data = new PlayerPartyEntity();
                data.Id = n + 1;
                data.Title = GetWord("party_init_title") + (n + 1).ToString();
                GD.M.PlayerPartyList.Add(data);
            }
            foreach (int i in Enumerable.Range(0, split.Length))
            {
                // Every starting ball is created through BallGet, and its new Id is written into
                // the same slot i of every party, so all parties start with the same line-up: with
                // "5,8", slot 0 holds the id of the ball made from 5 and slot 1 the id of the ball
                // made from 8.
                int id = int.Parse(split[i]);
                var SpawnedEntity = SVC.Ball.BallGet(id);
                SpawnedEntity.IsNew = 0;
                foreach (int n in Enumerable.Range(0, GlobalParameter.MaxPartyBoxCount))
                {
                    GD.M.PlayerPartyList[n][i] = SpawnedEntity.Id;
                }
            }
        }

        //--------------------------------------------------------------------------------
        //動画広告残り回数管理
        //--------------------------------------------------------------------------------
        Enum.GetValues(typeof(AdZone)).OfType<AdZone>().ToList()
            .Where(zone => zone.ObtainMaxCount() != 0)
            .Where(zone => !GD.M.PlayerVideoList.Any(playerVideo => playerVideo.VideoType == zone))
            .ToList()
            .ForEach(zone =>
            {
                // Only ad zones with a nonzero maximum and no player row yet get a new row,
                // starting at that maximum with id Count + 1; existing rows keep their counts, so
                // a restart does not refill them.
                var entity = new PlayerVideoEntity();
                entity.Id         = GD.M.PlayerVideoList.Count + 1;
                entity.VideoType  = zone;
                entity.Count      = zone.ObtainMaxCount();
                GD.M.PlayerVideoList.Add(entity);
            });

        //--------------------------------------------------------------------------------
        //ソート管理
        //--------------------------------------------------------------------------------
        InitSortInfo(GRSceneManager.MainScene.SelectParty);
        InitSortInfo(GRSceneManager.MainScene.SelectPartyDeparture);
        InitSortInfo(GRSceneManager.MainScene.EditParty);
        InitSortInfo(GRSceneManager.MainScene.SelectFriends);
        InitSortInfo(GRSceneManager.MainScene.ToppaBase);
        InitSortInfo(GRSceneManager.MainScene.ToppaMaterial);
        InitSortInfo(GRSceneManager.MainScene.PowerBase);
        InitSortInfo(GRSceneManager.MainScene.PowerMaterial);
        InitSortInfo(GRSceneManager.MainScene.AllocationBase);
        InitSortInfo(GRSceneManager.MainScene.AllocationMaterial);
        InitSortInfo(GRSceneManager.MainScene.Book);
        InitSortInfo(GRSceneManager.MainScene.Item);

        //--------------------------------------------------------------------------------
        //チュートリアル
        //--------------------------------------------------------------------------------
        if (!SVC.Tutorial.IsFinishTutorial())
        {
            // Resets tutorial progress whenever the tutorial is not finished.
            SVC.Tutorial.ResetTutorial();
        }

        //--------------------------------------------------------------------------------
        //プレイヤー情報のセーブ
        //--------------------------------------------------------------------------------
        GD.M.PlayerEntity.Value.LastPlayedAt = GRTimeUtil.GetNow();
        // Saving comes after all the rows added above, so they reach storage together with the
        // fresh LastPlayedAt.
        GD.M.SavePlayerData();
        GD.M.SavePlayerDataMigrationEntity();

        // Applies the saved volumes, which are available only now that the player record has been
        // loaded.
        SingletonMonoBehaviour<GRAudioManager>.Instance.SetSEVolume(GD.M.PlayerEntity.Value.SeVolume);
        SingletonMonoBehaviour<GRAudioManager>.Instance.SetBgmVolume(GD.M.PlayerEntity.Value.BgmVolume);

        // Marking the load complete blocks further full loads, and clearing IsReboot means the
        // next Init skips ad and plugin setup only if something sets IsReboot again.
        IsMasterCash = true;
        IsReboot = false;
        IsInMaintenance = false;

        // Comes after the date fields have been loaded, because StartPlayTime checks whether the
        // date has changed.
        StartPlayTime();

        // GlobalTimeScale, read in Start, takes effect only here, once loading has finished.
        Time.timeScale = GlobalTimeScale;
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    void InitDebguTimeScale()
    {
    }

    /// <summary>
    /// For each master item whose ItemKey has no player row, adds a row with a count of 0 and id
    /// Count + 1; with 30 player rows and two new master items, the new rows get ids 31 and 32.
    /// Existing rows are not touched.
    /// </summary>
    public void InitPlayerItemList()
    {
        foreach (ItemEntity info in GD.M.ItemList)
        {
            if (GD.M.PlayerItemList.Value.Exists(i => i.ItemKey == info.ItemKey)) { continue; }
            PlayerItemEntity entity = new PlayerItemEntity();
            entity.Id = GD.M.PlayerItemList.Count + 1;
            entity.ItemType = info.ItemType;
            entity.ItemKey = info.ItemKey;
            entity.Count = 0;
            GD.M.PlayerItemList.Add(entity);
        }
    }

    // PlayerSortEntityの初期化
    private void InitSortInfo(GRSceneManager.MainScene SceneType)
    {
        // Appends one sort entry for the given scene with id Count + 1, sorting by Get and with
        // every filter set to 0.
        PlayerSortEntity entity  = new PlayerSortEntity();
        entity.Id             = GD.M.PlayerSortList.Count + 1;
        entity.SceneType      = SceneType;
        entity.SortType       = SortType.Get;
        entity.FilterRare     = 0;
        entity.FilterAnimal   = 0;
        entity.FilterTerrain  = 0;
        entity.FilterTimeOfDay= 0;
        entity.FilterItem     = 0;
        GD.M.PlayerSortList.Add(entity);
    }

    // PlayerAreaEntityの初期化
    private void InitAreaInfo()
    {
        //エリア確認
        var areaInfoList       = SVC.Stage.GetAreaList();
        // Area rows are matched to master areas by PlayerAreaId. This list's count is also kept as
        // the number of areas present before this call adds any.
        var playerAreaInfoList = SVC.Stage.GetPlayerAreaList();

        foreach (var area in areaInfoList)
        {
            //既存エリアと被っていればskip
            if (playerAreaInfoList.Exists(p => p.PlayerAreaId == area.AreaId)) { continue; }

            //既存エリアと被らないエリアは追加登録
            PlayerAreaEntity entity = new PlayerAreaEntity();
            entity.Id               = GD.M.PlayerAreaList.Count + 1;
            entity.PlayerAreaId     = area.AreaId;
            entity.ClearCount       = 0;
            entity.Type             = SVC.Stage.StageTypeValue;
            // A master area whose ReleaseConditionId is -1 starts as New; any other value starts
            // it as Lock.
            entity.State            = (area.ReleaseConditionId != -1) ? StageState.Lock : StageState.New;
            GD.M.PlayerAreaList.Add(entity);
        }

        // イベント関連
        {
            // Each mini event whose area has no row gets one typed Event and marked New, whatever
            // StageTypeValue holds.
            List<EventEntity> eventList                = SVC.Event.GetMiniEventList();
            foreach (var eventInfo in eventList)
            {
                //既存エリアと被っていればskip
                if (playerAreaInfoList.Exists(p => p.PlayerAreaId == eventInfo.AreaId)) { continue; }

                //既存エリアと被らないエリアは追加登録
                var entity              = new PlayerAreaEntity();
                entity.Id               = GD.M.PlayerAreaList.Count + 1;
                entity.PlayerAreaId     = eventInfo.AreaId;
                entity.ClearCount       = 0;
                entity.Type             = StageType.Event;
                entity.State            = StageState.New;
                GD.M.PlayerAreaList.Add(entity);
            }
        }

        //New付けの確認
        //全クリ確認
        if (SVC.Stage.GetPlayerStageList(StageType.None).Count == 0) { return; }
        {
            // Runs only when at least one stage row exists, which the return above checks, so Last
            // never sees an empty list; the last row is taken in list order.
            var lastPlayedStage = SVC.Stage.GetPlayerStageList(StageType.None).Last();
            var currentPlayerAreaList = SVC.Stage.GetPlayerAreaList();
            if (lastPlayedStage.State == StageState.Clear && currentPlayerAreaList.Count > playerAreaInfoList.Count)
            {
                // Indexes the live player area list at the count taken before new areas were
                // appended, which is the first area added this run. If no new area was appended,
                // nothing is marked.
                currentPlayerAreaList[playerAreaInfoList.Count].State = StageState.New;
            }
        }
    }

    // PlayerStageEntityの初期化
    private void InitStageInfo()
    {
        //ステージ確認
        var stageInfoList       = SVC.Stage.GetStageList();
        // Each master stage whose StageId is not yet among these rows gets a new row carrying its
        // AreaId and the current StageTypeValue; rows that already exist are left as they are.
        var playerStageInfoList = SVC.Stage.GetPlayerStageList(StageType.None);

        foreach (var stage in stageInfoList)
        {
            //既存ステージと被っていればskip
            if (playerStageInfoList.Exists(p => p.PlayerStageId == stage.StageId)) { continue; }

            //既存ステージと被らないステージは追加登録
            PlayerStageEntity entity = new PlayerStageEntity();
            entity.Id                = GD.M.PlayerStageList.Count + 1;
            entity.PlayerStageId     = stage.StageId;
            entity.AreaId            = stage.AreaId;
            entity.Type              = SVC.Stage.StageTypeValue;
            // As with areas, ReleaseConditionId -1 means the stage starts as New and any other
            // value means Lock.
            entity.State             = (stage.ReleaseConditionId != -1) ? StageState.Lock : StageState.New;
            entity.ClearCount        = 0;
            GD.M.PlayerStageList.Add(entity);
        }
    }

    // PlayerEventEntityの初期化
    private void InitEventInfo()
    {
        // Events are walked in ascending Id order, and each new player row reuses the master event
        // Id as its own Id instead of Count + 1, so an event's player row can be found by the
        // event's id.
        foreach (var eventInfo in GD.M.EventList.OrderBy(e => e.Id))
        {
            //既存イベントと被っていればskip
            if (GD.M.PlayerEventList.Value.Exists(p => p.Id == eventInfo.Id)) { continue; }

            //既存イベントと被らないイベントは追加登録
            PlayerEventEntity entity = new PlayerEventEntity();
            entity.Id                = eventInfo.Id;
            entity.GrainerToken      = "0";
            entity.State             = PlayerEventState.None;
            GD.M.PlayerEventList.Add(entity);
        }
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    void AudioSilence()
    {
        GD.M.PlayerEntity.Value.SeVolume                = 0.00f;
        GD.M.PlayerEntity.Value.BgmVolume               = 0.00f;
    }

    //ローカライズされた文字列を取ってくる
    public string GetWord(string Key)
    {
        // Checks the key first and then indexes it, so a missing key never throws: GetWord("abc")
        // returns "key :abc is none!" when "abc" is absent.
        if(SVC.Entity.WordDict.ContainsKey(Key))
        {
            return SVC.Entity.WordDict[Key];
        }

        return "key :" + Key + " is none!";
    }

    //マスター登録されたパラメーター系を取って来る
    public float GetParam (string Key)
    {
        // A missing key gives 0, so callers can't tell an absent parameter from one set to 0.
        if(SVC.Entity.ParameterDict.ContainsKey(Key))
        {
            return SVC.Entity.ParameterDict[Key];
        }

        return 0;
    }

    //一日のプレイ時間をカウントする
    void StartPlayTime()
    {
        int nowDay = GRTimeUtil.GetNowDay();

        // Resets the counter and the claimed rewards only when the date has changed. Otherwise the
        // day's running total carries on.
        if(GRUtil.IsDateUpdated())
        {
            GD.M.PlayerEntity.Value.TodayPlayTime = 0;
            GD.M.PlayerEntity.Value.PlayTimeGetFlag = 0;
        }

        // Adds one second per tick for as long as this object lives. It is started once, so Init
        // running again on a reboot adds no second timer. AddTo ends it when this is destroyed.
        if (PlayTimeTimer != null) { return; }
        // The counter is in seconds, so a TodayPlayTime of 3600 means one hour; it changes only in
        // memory and reaches storage the next time SavePlayerData runs, such as on pause.
        PlayTimeTimer = Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            GD.M.PlayerEntity.Value.TodayPlayTime = GD.M.PlayerEntity.Value.TodayPlayTime + 1;

        }).AddTo(this);
    }

    /// <summary>
    /// Calls to this method are compiled only when DEBUG_UNITY is defined; elsewhere they disappear
    /// and no popup is made.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_UNITY")]
    public void ShowDebugPop(string Title, string Desc, bool SetAsGlobal = false)
    {
        GameObject dummyPopup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Common.ObtainPath()));
        PopupCommon popup = dummyPopup.GetComponent<PopupCommon>();
        popup.Init(Title, Desc, false);

        if (SetAsGlobal)
        {
            popup.SetAsGlobal();
        }
    }

    //通信エラーのポップアップを表示
    public void ShowNetworkErrorPop()
    {
        // Shown on an overlay canvas at sorting order 2100 with its OK button hidden, so this
        // popup gives no OK button to close it.
        GameObject dummyPopup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Common.ObtainPath()));
        PopupCommon popup = dummyPopup.GetComponent<PopupCommon>();
        popup.Init(GlobalWord.FailDownloadTitle, GlobalWord.FailDownloadMasterdataWord);
        popup.MakeCanvasOverlay();
        popup.SetSortingOrder(2100);
        popup.HideOkButton();
    }

    //アラートのポップアップを表示
    public void ShowAlertPop(string Title, string Content)
    {
        // Same layout as the network error popup, but with the caller's title and text.
        GameObject dummyPopup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Common.ObtainPath()));
        PopupCommon popup = dummyPopup.GetComponent<PopupCommon>();
        popup.Init(Title, Content);
        popup.MakeCanvasOverlay();
        popup.SetSortingOrder(2100);
        popup.HideOkButton();
    }

    //利用規約に同意していない状態でデータを押下表示のポップアップ
    public void ShowDataDisabledPop(string Word)
    {
        // Shows the word with an empty title and relabels OK as the contact button. Pressing it
        // first uploads contact data, then opens the mailer with the id passed back by that
        // upload.
        GameObject dummyPopup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Common.ObtainPath(), false));
        var popup = dummyPopup.GetComponent<PopupCommon>();
        var title = string.Empty;
        var content = Word;
        popup.Init(title, content);
        popup.OkText.text = GlobalWord.ContactOkText;
        popup.OkEvent = () => 
        {
            SingletonMonoBehaviour<DataMigrationManager>.Instance.UploadContactUsData(CsDataId =>
            {
                GRUtil.OpenContactUsMailer(CsDataId);
            });
        };
        popup.HideThirdButton();
    }

    //Assetbundleを使用したリソースデータをアプリから読み込む指定をする
    public void InitAssetBundleMode()
    {
        IsAssetBundleMode = true;
    }

    /// <summary>
    /// Unity passes true when the app goes to the background and false when it returns. Local
    /// pushes are deleted in both cases and before the Loading check, so during Loading they are
    /// deleted but not set again. Skipping during Loading also skips the save, the resume work and
    /// the PauseSubject notice.
    /// </summary>
    void OnApplicationPause(bool PauseStatus)
    {
        //アプリ初回起動はDAOがない為処理をスルー
        if (GD.I.PlayerDAO == null)
        {
            return;
        }

        //フォーカス離脱時にプッシュ通知
        SVC.Push.DeleteLocalPush();

        if (SingletonMonoBehaviour<GRSceneManager>.Instance.NowSceneInfo.Scene == GRSceneManager.MainScene.Loading)
        {
            //マスタデータのダウンロード中の場合はスルー
            return;
        }

        if (PauseStatus)
        {
            // On pause the time is stamped and saved first, then local pushes are scheduled and
            // the session is ended.
            GD.M.PlayerEntity.Value.LastPlayedAt = GRTimeUtil.GetNow();
            GD.M.SavePlayerData();
            SVC.Push.SetLocalPush();
            IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            // Resume work is a coroutine because it waits on server checks and callbacks.
            StartCoroutine(OnResume());
        }

        PauseSubject.OnNext(PauseStatus);
    }

    /// <summary>
    /// On resume, returns at once during maintenance. Otherwise, unless InterruptPlay reports an
    /// interruption, it checks server data and stops if a reboot is needed, then waits for user
    /// info and asks whether migration is finished, showing a popup whose OK reboots. The session
    /// is restarted only when the coroutine gets to its end, so the maintenance and reboot exits
    /// leave it unstarted.
    /// </summary>
    IEnumerator OnResume()
    {
        if (GM.I.IsInMaintenance)
        {
            yield break;
        }

        bool shouldInterrupt = SingletonMonoBehaviour<GRSceneManager>.Instance.Preprocessor.InterruptPlay(transform, GRSceneManager.MainScene.None);

        if (!shouldInterrupt)
        {
            yield return StartCoroutine(SingletonMonoBehaviour<GRSceneManager>.Instance.Postprocessor.CheckServerDataIfNeeded());
            if (SingletonMonoBehaviour<GRSceneManager>.Instance.Postprocessor.ShouldReboot)
            {
                yield break;
            }
            bool isWaiting = true;
            // The coroutine waits until this callback runs; if it never runs, the rest of the
            // coroutine, including the session start, is never reached.
            CLI.Taldatix.GetUserInfo(true, () => { isWaiting = false; });
            yield return new WaitUntil(() => !isWaiting);
            SingletonMonoBehaviour<DataMigrationManager>.Instance.ConfirmMigrationFinished(isFinished =>
            {
                // Only a finished migration shows the warning; otherwise the callback does
                // nothing.
                if (!isFinished)
                {
                    return;
                }

                var popup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Common.ObtainPath())).GetComponent<PopupCommon>();
                popup.Init(GM.I.GetWord("migration_finished_warning_title"), GM.I.GetWord("migration_finished_warning_text"), false);
                popup.OkEvent = () =>
                {
                    GD.I.Reboot();
                };
            });
        }

        // Also reached when InterruptPlay returned true, since that case only skips the server and
        // migration checks.
        IgaworksUnityPluginAOS.Common.startSession();
    }

    /// <summary>
    /// Raises the count and pushes the popup, so count and stack grow together.
    /// </summary>
    public void IncreasePopupCount(GameObject Popup)
    {
        PopupCount++;
        DisplayedPopupList.Push(Popup);
    }

    /// <summary>
    /// Lowers only the count and never below 0; the popup stays on the stack until RemovePopupAll.
    /// </summary>
    public void DecreasePopupCount()
    {
        PopupCount -= 1;
        if (PopupCount < 0)
        {
            PopupCount = 0;
        }
    }

    /// <summary>
    /// Sets the count to 0 and destroys every registered popup from newest to oldest, leaving the
    /// stack empty.
    /// </summary>
    public void RemovePopupAll()
    {
        PopupCount = 0;
        while (DisplayedPopupList.Any())
        {
            Destroy(DisplayedPopupList.Pop());
        }
    }
}
