/*
 * Holds the player's saved state and the downloaded master tables in memory, and turns database
 * rows into the entity objects stored here. A private bit-flag field records which master download
 * types are ready: InitReady clears it, SetReady and SetAllReady set bits, and IsReady tests them.
 * GetDownloadURL picks the URL for one download type, and IsLocalVersionOld compares the player's
 * stored version numbers with those in VersionEntity. ConvertToEntity<T> sends a DataRow to one
 * private converter per entity type; if a conversion throws, it shows a global error popup and
 * returns null. SavePlayerData and the narrower Save methods write the player fields back through
 * DAO objects reached via GD.I, with single-row entities written under the key 1.
 */
using System.Collections.Generic;
using System.Data;
using System;
using UnityEngine;

/// <summary>
/// DBModel
/// </summary>
public class GRDataManagerModel: MonoBehaviour
{
	#region マスターデータのダウンロードURL

	//バージョン確認用
	private const string MASTER_VERSION_URL = "https://cdn.example/prd/version.json.encrypted.zip";

	//ゲームパラメータ用
	private const string MASTER_GAME_URL = "https://cdn.example/prd/game.json.encrypted.zip";

	//クエストエリア用
	private const string MASTER_AREA_URL = "https://cdn.example/prd/area.json.encrypted.zip";

	//イベントエリア用
	private const string MASTER_EVENT_AREA_URL = "https://cdn.example/prd/event_area.json.encrypted.zip";

	//サーバ時間取得用
	public const string SERVER_TIME_URL = "https://time.example/api/fst";

	//アセットバンドルダウンロードURL
	public const string ASSET_BUNDLE_URL = "https://cdn.example/prd/resources/";

	#endregion //リソースダウンロードURL

	/// <summary>
	/// Holds DownloadTypes bits OR-ed together, and zero means nothing is ready. Being private, it
	/// changes only through InitReady, SetReady and SetAllReady, so callers read it only through
	/// IsReady.
	/// </summary>
	private DownloadTypes ReadyFlag;

	//プレイヤーデータ
	public EntityObserver<PlayerEntity> PlayerEntity;
	/// <summary>
	/// Wrapped in an observer like PlayerEntity, but SavePlayerData does not write it. It reaches
	/// the database only through SavePlayerAccountEntity, which passes the wrapped Value under the
	/// key 1.
	/// </summary>
	public EntityObserver<PlayerAccountEntity> PlayerAccountEntity;
	/// <summary>
	/// A plain entity filled from a row by ConvertToPlayerHashEntity. No Save method in this class
	/// writes it, so any change made here stays in memory unless other code persists it.
	/// </summary>
	public PlayerHashEntity PlayerHashEntity;
	/// <summary>
	/// Kept as a plain entity, not an observer. SavePlayerDataMigrationEntity passes this object
	/// itself to the DAO, and SavePlayerData leaves it out.
	/// </summary>
	public PlayerDataMigrationEntity PlayerDataMigrationEntity;
	/// <summary>
	/// Purchase receipts are left out of SavePlayerData. They are written only when
	/// SavePlayerPurchaseReceiptEntityList is called, so code that changes a receipt must call that
	/// method itself.
	/// </summary>
	public EntityCollectionObserver<PlayerPurchaseReceiptEntity> PlayerPurchaseReceiptList;
	/// <summary>
	/// Each EntityCollectionObserver list from here down to PlayerAnlyticsGachaList is handed whole
	/// to its DAO's UpdateDataByPlayerEntityList inside SavePlayerData. A new list field added here
	/// is not persisted unless a matching line is added there.
	/// </summary>
	public EntityCollectionObserver<PlayerPrivateCompEntity> PlayerPrivateCompList;
	public EntityCollectionObserver<PlayerBallEntity> PlayerBallList;
	public EntityCollectionObserver<PlayerCollectBallEntity> PlayerCollectBallList;
	public EntityCollectionObserver<PlayerPartyEntity> PlayerPartyList;
	/// <summary>
	/// Unlike its neighbours, this is a bare List with no observer, and SavePlayerData does not
	/// write it. Its rows come from ConvertToPlayerSortEntity, which reads no id column.
	/// </summary>
	public List<PlayerSortEntity> PlayerSortList;
	public EntityCollectionObserver<PlayerAreaEntity> PlayerAreaList;
	public EntityCollectionObserver<PlayerStageEntity> PlayerStageList;
	public EntityCollectionObserver<PlayerGachaHistoryEntity> PlayerGachaHistoryList;
	public EntityCollectionObserver<PlayerCollectEnemyEntity> PlayerCollectEnemyList;
	public EntityCollectionObserver<PlayerSpawnEnemyEntity> PlayerSpawnEnemyList;
    public EntityCollectionObserver<PlayerEventEntity> PlayerEventList;
	public EntityCollectionObserver<PlayerItemEntity> PlayerItemList;
	public EntityCollectionObserver<PlayerPresentEntity> PlayerPresentList;
    public EntityCollectionObserver<PlayerItemLogEntity> PlayerItemLogList;
    /// <summary>
    /// The only collection whose save call in SavePlayerData passes an extra argument, the literal
    /// true, to its DAO.
    /// </summary>
    public EntityCollectionObserver<PlayerHomeCharaEntity> PlayerHomeCharaList;
	public EntityCollectionObserver<PlayerAnnounceEntity> PlayerAnnounceList;
	/// <summary>
	/// A single-row entity in an observer. SavePlayerData writes it with UpdateDataByPlayerEntity
	/// under the key 1, the same way as PlayerEntity and PlayerAnalyticsEntity.
	/// </summary>
	public EntityObserver<PlayerNotiEntity> PlayerNotiEntity;
	public EntityCollectionObserver<PlayerVideoEntity> PlayerVideoList;
	/// <summary>
	/// Single-row analytics counters, filled by ConvertToPlayerAnalyticsEntity and saved under the
	/// key 1 by SavePlayerData.
	/// </summary>
	public EntityObserver<PlayerAnalyticsEntity> PlayerAnalyticsEntity;
	/// <summary>
	/// The field names on this line and the next are spelled PlayerAnlytics... while their DAOs are
	/// PlayerAnalyticsBallDAO and PlayerAnalyticsGachaDAO. Renaming them means updating
	/// SavePlayerData and every other user.
	/// </summary>
	public EntityCollectionObserver<PlayerAnalyticsBallEntity> PlayerAnlyticsBallList;
	public EntityCollectionObserver<PlayerAnalyticsGachaEntity> PlayerAnlyticsGachaList;

	//バージョンデータ
	public VersionEntity VersionEntity;

	/// <summary>
	/// A private parameterless constructor. Code outside the class cannot call new on it; Unity
	/// still creates the component when it is added.
	/// </summary>
	private GRDataManagerModel()
	{
		// ReadyFlag would already be zero by default. The call makes a new instance start with no
		// download type marked ready, the same state InitReady gives later.
		InitReady();
	}

	/// <summary>
	/// 指定した種別のマスター更新URLを取得
	/// </summary>
	public string GetDownloadURL( DownloadTypes Type )
	{
		// The switch matches exact enum values only. A combined value such as Game | Area (2 | 4 =
		// 6), or BroadCast, hits no case and falls through to the default.
		switch ( Type ) {
			case DownloadTypes.Version:
				return MASTER_VERSION_URL;
			case DownloadTypes.Game:
				return MASTER_GAME_URL;
			case DownloadTypes.Area:
				return MASTER_AREA_URL;
			case DownloadTypes.EventArea:
				return MASTER_EVENT_AREA_URL;
			default:
				// An empty string means the value is not exactly one of the four download types.
				// Callers must check for it before starting a download.
				return string.Empty;
		}
	}

	//取得する種類のText
	[Flags]
	public enum DownloadTypes
	{
		/// <summary>
		/// Each member is a separate bit (1, 2, 4, 8), so they can be OR-ed together. For example,
		/// Version | EventArea = 9 asks IsReady about both at once.
		/// </summary>
		Version = 1,		//バージョン
		Game = 1 << 1,		//ゲームバージョン
		Area = 1 << 2,		//エリアバージョン
		EventArea = 1 << 3, //イベントエリアバージョン

		/// <summary>
		/// 0xFFFF is 65535, all of the low 16 bits, so it contains every defined bit.
		/// IsReady(BroadCast) is true only when all 16 bits are set. SetAllReady does that, but
		/// SetReady on the four types alone gives 15, and 15 &amp; 65535 = 15 ≠ 65535, so
		/// IsReady(BroadCast) stays false.
		/// </summary>
		BroadCast = 0xFFFF,	//全ての更新URLを対象にする時
	}

	/// <summary>
	/// 準備フラグをリセット
	/// </summary>
	public void InitReady()
	{
		// The enum has no zero member, so the empty state is written as a cast of 0.
		ReadyFlag = (DownloadTypes)0;
	}

	/// <summary>
	/// 指定したタイプが状態フラグが準備OKかどうか
	/// 複数指定された場合は全て満たしているかどうか
	/// </summary>
	public bool IsReady( DownloadTypes Type )
	{
		// Every requested bit must already be set. With ReadyFlag = Version | Game = 3,
		// IsReady(Game) gives 3 & 2 = 2, which is true. IsReady(Game | Area) gives 3 & 6 = 2 ≠ 6,
		// which is false. A Type of 0 always passes, because 0 & anything equals 0.
		if ( ( ReadyFlag & Type ) == Type ) {
			return true;
		}

		// Reached when at least one requested bit is still clear.
		return false;
	}

	/// <summary>
	/// 状態フラグを全て準備OKにする
	/// </summary>
	public void SetAllReady()
	{
		// Sets the low 16 bits at once. After this, IsReady answers true for any single type, any
		// combination of types, and BroadCast. Only InitReady clears the bits again.
		ReadyFlag = DownloadTypes.BroadCast;
	}

	/// <summary>
	/// 引数で指定された状態フラグを準備OKにする
	/// 複数で指定されたら全てを準備OKにする
	/// </summary>
	public void SetReady( DownloadTypes Type )
	{
		// OR-ing bits that are already set changes nothing, so this branch only skips a write that
		// would leave the value the same. Either way, every bit in Type ends up set and no bit is
		// ever cleared here.
		if ( ( ReadyFlag & Type ) == Type ) {
			//すでに立っているだけでよい
		} else {
			// Adds the new bits and keeps the old ones. For example, 1 | 4 = 5 marks Version and
			// Area ready.
			ReadyFlag = ReadyFlag | Type;
		}
	}

	/// <summary>
	/// ローカルのバージョンが古いかを取得する
	/// </summary>
	public bool IsLocalVersionOld( DownloadTypes Type )
	{
		// Both versions start at -1. For Version, BroadCast or a combined value, no case matches,
		// so -1 < -1 is compared and the method returns false.
		int LocalVersion = -1;
		int ServerVersion = -1;

		switch ( Type ) {
			case DownloadTypes.Game:
				// Needs PlayerEntity, its Value and VersionEntity to be non-null for the three
				// matched cases. The local numbers come from ConvertToPlayerEntity and the server
				// numbers from ConvertToVersionEntity.
				LocalVersion = this.PlayerEntity.Value.GameVersion;
				ServerVersion = this.VersionEntity.GameVersion;
				break;
			case DownloadTypes.Area:
				LocalVersion = this.PlayerEntity.Value.AreaVersion;
				ServerVersion = this.VersionEntity.AreaVersion;
				break;
			case DownloadTypes.EventArea:
				LocalVersion = this.PlayerEntity.Value.EventAreaVersion;
				ServerVersion = this.VersionEntity.EventAreaVersion;
				break;
		}
		// Strictly less than. With local 3 and server 5 the result is true. With equal numbers, or
		// a local number above the server's, the result is false.
		return LocalVersion < ServerVersion;
	}

	/// <summary>
	/// プレイヤーデータをDBに保存
	/// </summary>
	public void SavePlayerData()
	{
		// Runs before any DAO write, so anything it changes in the player data is already in place
		// when PlayerPresentList is saved below.
		SVC.Reward.ClearUnreceivablePresent();

		// Single-row entities are saved under the fixed key 1, and the whole observer is passed
		// here. SavePlayerEntity instead passes PlayerEntity.Value to UpdateDataByEntity.
		GD.I.PlayerDAO.UpdateDataByPlayerEntity( 1, this.PlayerEntity );
        // The writes run one after another with no surrounding transaction in this method. If one
        // throws, the ones before it have already been issued and the ones after it are skipped.
        GD.I.PlayerPrivateCompDAO.UpdateDataByPlayerEntityList( this.PlayerPrivateCompList );
        GD.I.PlayerBallDAO.UpdateDataByPlayerEntityList( this.PlayerBallList );
		GD.I.PlayerCollectBallDAO.UpdateDataByPlayerEntityList( this.PlayerCollectBallList );
		GD.I.PlayerPartyDAO.UpdateDataByPlayerEntityList( this.PlayerPartyList );
		GD.I.PlayerAreaDAO.UpdateDataByPlayerEntityList( this.PlayerAreaList );
		GD.I.PlayerStageDAO.UpdateDataByPlayerEntityList( this.PlayerStageList );
		GD.I.PlayerGachaHistoryDAO.UpdateDataByPlayerEntityList( this.PlayerGachaHistoryList );
		GD.I.PlayerCollectEnemyDAO.UpdateDataByPlayerEntityList( this.PlayerCollectEnemyList );
		GD.I.PlayerSpawnEnemyDAO.UpdateDataByPlayerEntityList( this.PlayerSpawnEnemyList );
        GD.I.PlayerEventDAO.UpdateDataByPlayerEntityList( this.PlayerEventList );
		GD.I.PlayerItemDAO.UpdateDataByPlayerEntityList( this.PlayerItemList );
		GD.I.PlayerPresentDAO.UpdateDataByPlayerEntityList( this.PlayerPresentList );
        GD.I.PlayerItemLogDAO.UpdateDataByPlayerEntityList( this.PlayerItemLogList );
		// The only list save here that passes an extra boolean argument.
		GD.I.PlayerHomeCharaDAO.UpdateDataByPlayerEntityList( this.PlayerHomeCharaList, true );
		GD.I.PlayerAnnounceDAO.UpdateDataByPlayerEntityList( this.PlayerAnnounceList );
		// Notification flags are written as a single row under the key 1, like PlayerEntity.
		GD.I.PlayerNotiDAO.UpdateDataByPlayerEntity( 1, this.PlayerNotiEntity );
		GD.I.PlayerVideoDAO.UpdateDataByPlayerEntityList( this.PlayerVideoList );
		// The analytics counters row, also under the key 1. The two lists that follow hold its
		// per-ball and per-gacha breakdowns.
		GD.I.PlayerAnalyticsDAO.UpdateDataByPlayerEntity( 1, this.PlayerAnalyticsEntity );
		GD.I.PlayerAnalyticsBallDAO.UpdateDataByPlayerEntityList( this.PlayerAnlyticsBallList );
		GD.I.PlayerAnalyticsGachaDAO.UpdateDataByPlayerEntityList( this.PlayerAnlyticsGachaList );
	}

	/// <summary>
	/// PlayerEntityのみをDBに保存
	/// </summary>
	public void SavePlayerEntity()
	{
		// Writes only the player row, without the collections and without clearing presents first.
		// It suits a quick save of the single main record.
		GD.I.PlayerDAO.UpdateDataByEntity( 1, this.PlayerEntity.Value );
	}

    /// <summary>
	/// PlayerAccountEntityのみをDBに保存
	/// </summary>
	public void SavePlayerAccountEntity()
	{
		// The account row is not part of SavePlayerData, so changes to it persist only through
		// this call.
		GD.I.PlayerAccountDAO.UpdateDataByEntity( 1, this.PlayerAccountEntity.Value );
	}

	/// <summary>
	/// PlayerDataMigrationEntityのみをDBに保存
	/// </summary>
	public void SavePlayerDataMigrationEntity()
	{
		// Passes the plain entity, not an observer, under the same key 1.
		GD.I.PlayerDataMigrationDAO.UpdateDataByEntity( 1, this.PlayerDataMigrationEntity );
	}

    /// <summary>
	/// PlayerPurchaseReceiptEntityのみをDBに保存
	/// </summary>
	public void SavePlayerPurchaseReceiptEntityList()
    {
        // Receipts are written only here. Any change to PlayerPurchaseReceiptList needs this call
        // to reach the database.
        GD.I.PlayerPurchaseReceiptDAO.UpdateDataByPlayerEntityList( this.PlayerPurchaseReceiptList );
    }

	//マスターデータ-----------------------------------------------

	//エリアマスター（追加クエスト）
	public List<AreaJsonEntity> AreaJsonList;

	//エリアマスター（イベントクエスト）
	public List<EventAreaJsonEntity> EventAreaJsonList;

	//エリアマスター
	public List<AreaEntity> AreaList;

	//ステージマスター
	public List<StageEntity> StageList;

	//ストーリーマスター
	public List<StoryEntity> StoryList;
    
	//報酬マスター
	public List<StageRewardEntity> RewardList;
		
	//おたよりガチャマスター
	public List<PickupRewardEntity> PickupRewardList;

	//敵キャラマスター
	public List<EnemyEntity> EnemyList;

	//ギミックマスター
	public List<GimmickEntity> GimmickList;
    
	//ギミック効果マスター
	public List<GimmickEffectEntity> GimmickEffectList;
    
	//ギミックEnumマスター
	public List<GimmickEnumEntity> GimmickEnumList;

	//おかしらマスター
	public List<CharaEntity> CharaList;

	//手ごまマスター
	public List<BallEntity> BallList;

	//経験値マスター
	public List<BallLevelEntity> BallLevelList;

	//ごまぱわー期間マスター
	public List<PowerTermEntity> PowerTermList;

	//リミットマスター
	public List<BallLimitEntity> BallLimitList;

	//ステータスポイントマスター
	public List<BallAllocationEntity> BallAllocationList;

	//手ごまスキルマスター
	public List<SkillActiveEntity> SkillActiveList;

	//手ごまスキル効果マスター
	public List<SkillEffectEntity> SkillEffectList;

	//敵モードマスター
	public List<EnemyModeEntity> EnemyModeList;

	//敵攻撃マスター
	public List<EnemyAttackEntity> EnemyAttackList;

	//プレイヤーレベルマスター
	public List<PlayerLevelEntity> PlayerLevelList;

	//ホーム背景
	public List<HomeEntity> HomeList;

	//アイテムマスター
	public List<ItemEntity> ItemList;

	//時間帯
	public List<TimeZoneEntity> TimeZoneList;

	//地形
	public List<TerrainEntity> TerrainList;

	//行動
	public List<ActivityEntity> ActivityList;

	//哺乳類
	public List<AnimalEntity> AnimalList;

	//累積ログインボーナス
	public List<LoginBonusEntity> LoginBonusList;

	//イベントマスター
	public List<EventEntity> EventList;

	//イベントステージマスター
	public List<EventStageEntity> EventStageList;

	//イベント報酬マスター
	public List<EventRewardEntity> EventRewardList;

	//開催告知マスター
	public List<EventPrepareEntity> EventPrepareList;

	//ガチャマスター
	public List<GachaEntity> GachaList;

	//ガチャ詳細
	public List<GachaDetailEntity> GachaDetailList;

	//イベント禁止キーワード
	public List<NgNameEntity> NgNameList;

	//課金アイテム報酬
	public List<ItemBoxEntity> ItemBoxList;

	//プレイ時間報酬
	public List<PlayTimeEntity> PlayTimeList;

	//リワード広告のイベント告知ワードマスター
	public List<WordEntity> WordList;

	//定数マスター
	public List<ParameterEntity> ParameterList;

	//プッシュ通知設定マスター
	public List<PushEntity> PushList;

	//ヘルプコンテンツマスター
	public List<HelpEntity> HelpList;

	//お知らせマスター
	public List<AnnounceEntity> AnnounceList;

	//チュートリアルマスター
	public List<TutorialEntity> TutorialList;

    //仮想通貨マスター
    public List<VirtualCoinEntity> VirtualCoinList;

    //合計コンプ報酬マスター
    public List<TotalCompEntity> TotalCompList;

    //リソースダウンロードバージョンマスター
    public List<ReleasedResourceEntity> ReleasedResourceList;

	//--------------------------------------------------------

	/// <summary>
	/// DataRowからマスターEntityへ変換
	/// </summary>
	public GREntityMaster ConvertToEntity<T>( DataRow Row )
	{
		// The try covers every branch. Any exception from a converter, such as a missing column, a
		// DBNull value, a wrong boxed type or a failed Enum.Parse, is handled by the popup below
		// instead of reaching the caller.
		try {
            // T is compared by exact type equality, so a subclass of a listed entity matches
            // nothing and ends at the final null. Each type appears once, so the order of the
            // checks does not change the result. Every converter's return value must convert
            // implicitly to GREntityMaster.
            if (typeof(T) == typeof(PlayerEntity)) {
				return ConvertToPlayerEntity( Row );
            }
            else if (typeof(T) == typeof(PlayerAccountEntity)) {
				return ConvertToPlayerAccountEntity( Row );
			}
			else if (typeof(T) == typeof(PlayerNotiEntity)) {
				return ConvertToPlayerNotiEntity( Row );
			}
            else if(typeof(T) == typeof(PlayerHashEntity)) {
                return ConvertToPlayerHashEntity(Row);
            }
			else if ( typeof( T ) == typeof( PlayerDataMigrationEntity ) ) {
				return ConvertToPlayerDataMigrationEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerPurchaseReceiptEntity ) ) {
				return ConvertToPlayerPurchaseReceiptEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerPrivateCompEntity ) ) {
				return ConvertToPlayerPrivateCompEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerBallEntity ) ) {
				return ConvertToPlayerBallEntity( Row );				
			}
			else if ( typeof( T ) == typeof( PlayerCollectBallEntity ) ) {
				return ConvertToPlayerCollectBallEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerPartyEntity ) ) {
				return ConvertToPlayerPartyEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerSortEntity ) ) {
				// PlayerSortEntity is stored in a plain List, not an observer, but it is built
				// here the same way as the others.
				return ConvertToPlayerSortEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerAreaEntity ) ) {
				return ConvertToPlayerAreaEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerStageEntity ) ) {
				return ConvertToPlayerStageEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerGachaHistoryEntity ) ) {
				return ConvertToPlayerGachaHistoryEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerCollectEnemyEntity ) ) {
				return ConvertToPlayerCollectEnemyEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerSpawnEnemyEntity ) ) {
				return ConvertToPlayerSpawnEnemyEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerEventEntity ) ) {
				return ConvertToPlayerEventEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerItemEntity ) ) {
				return ConvertToPlayerItemEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerPresentEntity ) ) {
				return ConvertToPlayerPresentEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerItemLogEntity ) ) {
				return ConvertToPlayerItemLogEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerAnnounceEntity ) ) {
				return ConvertToPlayerAnnounceEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerVideoEntity ) ) {
				return ConvertToPlayerVideoEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerHomeCharaEntity ) ) {
				// PlayerHomeCharaEntity rows are built by ConvertToPlayerHomePointEntity; the
				// converter's name differs from the entity's.
				return ConvertToPlayerHomePointEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerAnalyticsEntity ) ) {
				return ConvertToPlayerAnalyticsEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerAnalyticsBallEntity ) ) {
				return ConvertToPlayerAnalyticsBallEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerAnalyticsGachaEntity ) ) {
				return ConvertToPlayerAnalyticsGachaEntity( Row );
			}
			else if ( typeof( T ) == typeof( VersionEntity ) ) {
				// The VersionEntity built here supplies the server numbers that IsLocalVersionOld
				// compares.
				return ConvertToVersionEntity( Row );
			}
			else if ( typeof( T ) == typeof( AreaJsonEntity ) ) {
				return ConvertToAreaJsonEntity( Row );
			}
			else if ( typeof( T ) == typeof( EventAreaJsonEntity ) ) {
				return ConvertToEventAreaJsonEntity( Row );
			}
			else if ( typeof( T ) == typeof( AreaEntity ) ) {
				return ConvertToAreaEntity( Row );
			}
			else if ( typeof( T ) == typeof( StageEntity ) ) {
				return ConvertToStageEntity( Row );
			}
			else if ( typeof( T ) == typeof( StoryEntity ) ) {
				return ConvertToStoryEntity( Row );
			}
			else if ( typeof( T ) == typeof( StageRewardEntity ) ) {
				// StageRewardEntity is built by ConvertToRewardEntity, and it is stored in the
				// RewardList field.
				return ConvertToRewardEntity( Row );
			}
			else if ( typeof( T ) == typeof( PickupRewardEntity ) ) {
				return ConvertToPickupRewardEntity( Row );
			}
			else if ( typeof( T ) == typeof( EnemyEntity ) ) {
				return ConvertToEnemyEntity( Row );
			}
			else if ( typeof( T ) == typeof( GimmickEntity ) ) {
				return ConvertToGimmickEntity( Row );
			}
			else if ( typeof( T ) == typeof( GimmickEffectEntity ) ) {
				return ConvertToGimmickEffectEntity( Row );
			}
			else if ( typeof( T ) == typeof( GimmickEnumEntity ) ) {
				return ConvertToGimmickEnumEntity( Row );
			}
			else if ( typeof( T ) == typeof( CharaEntity ) ) {
				return ConvertToCharaEntity( Row );
			}
			else if ( typeof( T ) == typeof( BallEntity ) ) {
				return ConvertToBallEntity( Row );
			}
			else if ( typeof( T ) == typeof( BallLevelEntity ) ) {
				return ConvertToBallLevelEntity( Row );
			}
			else if ( typeof( T ) == typeof( PowerTermEntity ) ) {
				return ConvertToPowerTermEntity( Row );
			}
			else if ( typeof( T ) == typeof( BallLimitEntity ) ) {
				return ConvertToBallLimitEntity( Row );
			}
			else if ( typeof( T ) == typeof( BallAllocationEntity ) ) {
				return ConvertToBallAllocationEntity( Row );
			}
			else if ( typeof( T ) == typeof( SkillActiveEntity ) ) {
				return ConvertToSkillActiveEntity( Row );
			}
			else if ( typeof( T ) == typeof( SkillEffectEntity ) ) {
				return ConvertToSkillEffectEntity( Row );
			}
			else if ( typeof( T ) == typeof( EnemyModeEntity ) ) {
				return ConvertToEnemyModeEntity( Row );
			}
			else if ( typeof( T ) == typeof( EnemyAttackEntity ) ) {
				return ConvertToEnemyAttackEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayerLevelEntity ) ) {
				return ConvertToPlayerLevelEntity( Row );
			}
			else if ( typeof( T ) == typeof( HomeEntity ) ) {
				return ConvertToHomeEntity( Row );
			}
			else if ( typeof( T ) == typeof( ItemEntity ) ) {
				return ConvertToItemEntity( Row );
			}
			else if ( typeof( T ) == typeof( TimeZoneEntity ) ) {
				return ConvertToTimeZoneEntity( Row );
			}
			else if ( typeof( T ) == typeof( TerrainEntity ) ) {
				return ConvertToTerrainEntity( Row );
			}
			else if ( typeof( T ) == typeof( ActivityEntity ) ) {
				return ConvertToActivityEntity( Row );
			}
			else if ( typeof( T ) == typeof( AnimalEntity ) ) {
				return ConvertToAnimalEntity( Row );
			}
			else if ( typeof( T ) == typeof( LoginBonusEntity ) ) {
				return ConvertToLoginBonusEntity( Row );
			}
			else if ( typeof( T ) == typeof( EventEntity ) ) {
				return ConvertToEventEntity( Row );
			}
			else if ( typeof( T ) == typeof( EventStageEntity ) ) {
				return ConvertToEventStageEntity( Row );
			}
			else if ( typeof( T ) == typeof( EventRewardEntity ) ) {
				return ConvertToEventRewardEntity( Row );
			}
			else if ( typeof( T ) == typeof( EventPrepareEntity ) ) {
				return ConvertToEventPrepareEntity( Row );
			}
			else if ( typeof( T ) == typeof( GachaEntity ) ) {
				return ConvertToGachaEntity( Row );
			}
			else if ( typeof( T ) == typeof( GachaDetailEntity ) ) {
				return ConvertToGachaDetailEntity( Row );
			}
			else if ( typeof( T ) == typeof( NgNameEntity ) ) {
				// The entity names here and on the next two branches differ from their converters'
				// names: NgNameEntity, ItemBoxEntity and PlayTimeEntity are built by
				// ConvertToEventNgNameEntity, ConvertToEventItemBoxEntity and
				// ConvertToEventPlayTimeEntity.
				return ConvertToEventNgNameEntity( Row );
			}
			else if ( typeof( T ) == typeof( ItemBoxEntity ) ) {
				return ConvertToEventItemBoxEntity( Row );
			}
			else if ( typeof( T ) == typeof( PlayTimeEntity ) ) {
				return ConvertToEventPlayTimeEntity( Row );
			}
			else if ( typeof( T ) == typeof( WordEntity ) ) {
				return ConvertToWordEntity( Row );
			}
			else if ( typeof( T ) == typeof( ParameterEntity ) ) {
				return ConvertToParameterEntity( Row );
			}
			else if ( typeof( T ) == typeof( PushEntity ) ) {
				return ConvertToPushEntity( Row );
			}
			else if ( typeof( T ) == typeof( HelpEntity ) ) {
				return ConvertToHelpEntity( Row );
			}
			else if ( typeof( T ) == typeof( AnnounceEntity ) ) {
				return ConvertToAnnounceEntity( Row );
			}
			else if ( typeof( T ) == typeof( TutorialEntity ) ) {
				return ConvertToTutorialEntity( Row );
			}
			else if ( typeof( T ) == typeof( VirtualCoinEntity ) ) {
				return ConvertToVirtualCoinEntity( Row );
			}
			else if ( typeof( T ) == typeof( TotalCompEntity ) ) {
				return ConvertToTotalCompEntity( Row );
			}
			else if ( typeof( T ) == typeof( ReleasedResourceEntity ) ) {
				return ConvertToReleasedResourceEntity( Row );
			}
		} catch ( Exception ) {
			// Builds a popup from the common popup prefab. The loading, instantiation and
			// GetComponent happen inside the catch, so an error there is no longer caught by this
			// try.
			PopupCommon CommonPopup = Instantiate( GRResourceCommon.LoadPrefab( PopupExt.ObtainPath( Popup.Common ), true ) )
			.GetComponent<PopupCommon>();
			// The header reads as a master-data error. The body sentence below says an error
			// occurred while reading the named type's master data.
			string Header = "マスターデータエラー";
			// Derives the name from the type's full name by removing every "Entity".
			// PlayerBallEntity becomes PlayerBall. If the type sits in a namespace, the namespace
			// prefix stays in the text.
			string Name = typeof( T ).ToString().Replace( "Entity", string.Empty );
			string Text = Name + "のマスターデータ読み込み中にエラーが発生しました";
			// The popup is initialised, made global and left without an OK button. This method
			// does not close it, so it stays on screen.
			CommonPopup.Init( Header, Text, false );
			CommonPopup.SetAsGlobal();
			CommonPopup.HideOkButton();
			// The caller receives null after the popup is shown and must handle a missing entity
			// itself.
			return null;
		}

		// Reached when T matches no branch, for example ConvertToEntity<string>. Null comes back
		// with no popup, so a new entity type needs its own branch here.
		return null;
	}
	
    /// <summary>
    /// Integer columns are read with (int) unboxing, which throws InvalidCastException unless the
    /// cell holds exactly an Int32, including when it holds DBNull. Booleans, floats and the one
    /// long go through Convert, which accepts other numeric types. Any throw is caught by
    /// ConvertToEntity.
    /// </summary>
    private PlayerEntity ConvertToPlayerEntity( DataRow Row )
    {
        PlayerEntity Result = new PlayerEntity();
        Result.Id = (int)Row["id"];
        Result.AppVersion = (string)Row["app_version"];
        Result.OldAppVersion = (string)Row["old_app_version"];
		// These three version numbers are the local side of IsLocalVersionOld's comparison with
		// VersionEntity.
		Result.GameVersion = (int)Row["game_version"];
        Result.AreaVersion = (int)Row["area_version"];
        Result.EventAreaVersion = (int)Row["event_area_version"];
		Result.CurrentResourceVersion = (string)Row["current_resource_version"];
		Result.MaxBallCount = (int)Row["max_ball_count"];
        Result.Rank = (int)Row["rank"];
        Result.Exp = (int)Row["exp"];
        Result.Stamina = (int)Row["stamina"];
        Result.MaxStamina = (int)Row["max_stamina"];
		Result.LastTakeStaminaAt = (int)Row["last_take_stamina_at"];
		Result.LastCharaVisitAt = (int)Row["last_chara_visit_at"];
        Result.LoginDays = (int)Row["login_days"];
		// The only Int64 field. Convert.ToInt64 accepts an Int32 or Int64 cell, while the
		// neighbouring (int) casts accept Int32 only.
		Result.NextDateUpdateAt = Convert.ToInt64( Row["next_date_update_at"] );
		Result.EndHomeShareEffectAt = (int)Row["end_home_share_effect_at"];
		Result.NextHomeShareEffectAt = (int)Row["next_home_share_effect_at"];
		// Convert.ToBoolean maps a numeric 0 to false and any other number to true. It also
		// accepts the strings "True" and "False", and it throws on DBNull.
		Result.AlreadyDownloadMasterdata = Convert.ToBoolean( Row["already_download_masterdata"] );
		// Convert.ToSingle accepts a double or integer cell and narrows it to float. A stored 0.75
		// comes back as 0.75f.
		Result.BgmVolume = Convert.ToSingle( Row["bgm_volume"] );
		Result.SeVolume = Convert.ToSingle( Row["se_volume"] );
		Result.MainTutorialPhase = (int)Row["main_tutorial_phase"];
        Result.PowerTutorialPhase = (int)Row["power_tutorial_phase"];
        Result.ToppaTutorialPhase = (int)Row["toppa_tutorial_phase"];
        Result.AllocationTutorialPhase = (int)Row["allocation_tutorial_phase"];

		Result.CollectEnemyCount = (int)Row["collect_enemy_count"];
		Result.EnemyPopCount = (int)Row["enemy_pop_count"];
		Result.TodayPlayTime = (int)Row["today_play_time"];
		Result.PlayTimeGetFlag = (int)Row["play_time_get_flag"];
		Result.EnableReview = Convert.ToBoolean( Row["enable_review"] );
		Result.EnableNoti = Convert.ToBoolean( Row["enable_noti"] );

		Result.IsEventFirst = Convert.ToBoolean( Row["is_event_first"] );
		// A (string) cast of DBNull throws, so these text columns must hold a string, possibly
		// empty, and not NULL.
		Result.EventUserId = (string)Row["event_user_id"];
		Result.EventDisplayId = (string)Row["event_display_id"];
		Result.EventName = (string)Row["event_name"];

		Result.LastDisplayedInstAdAt = (int)Row["last_displayed_inst_ad_at"];
        Result.LastDisplayedFullScreenAdAt = (int)Row["last_displayed_full_screen_ad_at"];
		Result.NextHomeVideoDisplayAt = (int)Row["next_home_video_display_at"];
		Result.ShouldStayHomeVideoTrigger = Convert.ToBoolean( Row["should_stay_home_video_trigger"] );
        Result.PartyIndex = (int)Row["party_index"];
		Result.CanPlayCommentary = Convert.ToBoolean( Row["can_play_commentary"] );
        Result.StageClearCountForReview = (int)Row["stage_clear_count_for_review"];
        Result.EnableAPFullNoti = Convert.ToBoolean(Row["enable_ap_full_noti"]);
        Result.CurrentTotalCompId = (int)Row["current_total_comp_id"];
        Result.IsPushOnAppealed = Convert.ToBoolean(Row["is_push_on_appealed"]);
        Result.FirstPlayedAt = (int)Row["first_played_at"];
        Result.LastPlayedAt = (int)Row["last_played_at"];
        Result.LastReviewAppealedAt = (int)Row["last_review_appealed_at"];
        return Result;
    }

	/// <summary>
	/// Copies the id and three string columns into a new account entity. Any missing column or
	/// non-string cell throws and is caught in ConvertToEntity.
	/// </summary>
	private PlayerAccountEntity ConvertToPlayerAccountEntity( DataRow Row )
	{
		PlayerAccountEntity Result = new PlayerAccountEntity();
		Result.Id = (int)Row["id"];
		Result.Usid = (string)Row["usid"];
		Result.Td = (string)Row["td"];
		Result.Tn = (string)Row["tn"];
		return Result;
	}

    /// <summary>
    /// Reads the id and hash columns. Nothing in this class writes the entity back.
    /// </summary>
    private PlayerHashEntity ConvertToPlayerHashEntity(DataRow Row)
    {
        PlayerHashEntity Result = new PlayerHashEntity();
        Result.Id = (int)Row["id"];
        Result.Hash = (string)Row["hash"];
        return Result;
    }

	/// <summary>
	/// Mixes plain string reads with a Convert.ToBoolean flag and an int timestamp. The result is
	/// saved as a plain object by SavePlayerDataMigrationEntity.
	/// </summary>
	private PlayerDataMigrationEntity ConvertToPlayerDataMigrationEntity( DataRow Row )
	{
		PlayerDataMigrationEntity Result = new PlayerDataMigrationEntity();
		Result.Id = (int)Row["id"];
		Result.Rd = (string)Row["rd"];
		Result.Ppx = (string)Row["ppx"];
		Result.IsUsedRd = Convert.ToBoolean( Row["is_used_rd"] );
		Result.LastBackupedAt = (int)Row["last_backuped_at"];
		Result.ShouldBackupAfterGacha = Convert.ToBoolean( Row["should_backup_after_gacha"] );
		return Result;
	}

	/// <summary>
	/// Builds one receipt row. Deleted and IsRestored go through Convert.ToBoolean, so a 0/1 column
	/// works, while Price, Phase and the timestamps must be Int32 cells.
	/// </summary>
	private PlayerPurchaseReceiptEntity ConvertToPlayerPurchaseReceiptEntity( DataRow Row )
    {
        PlayerPurchaseReceiptEntity Result = new PlayerPurchaseReceiptEntity();
        Result.Id = (int)Row["id"];
		Result.ProductId = (string)Row["product_id"];
		Result.Price = (int)Row["price"];
		Result.SpendType = (int)Row["spend_type"];
		Result.ObtainId = (int)Row["obtain_id"];
		Result.Receipt = (string)Row["receipt"];
		Result.TransactionId = (string)Row["transaction_id"];
		Result.Signature = (string)Row["signature"];
		Result.Phase = (int)Row["phase"];
        Result.IsRestored = Convert.ToBoolean(Row["is_restored"]);
        Result.StoreType = (int)Row["store_type"];
		Result.CreatedAt = (int)Row["created_at"];
		Result.UpdatedAt = (int)Row["updated_at"];
		Result.Deleted = Convert.ToBoolean( Row["deleted"] );
        return Result;
    }

	/// <summary>
	/// Three Int32 columns: the row id, the compensation id and the creation time.
	/// </summary>
	private PlayerPrivateCompEntity ConvertToPlayerPrivateCompEntity( DataRow Row )
	{
		PlayerPrivateCompEntity Result = new PlayerPrivateCompEntity();
		Result.Id = (int)Row["id"];
		Result.CompensationId = (int)Row["compensation_id"];
		Result.CreatedAt = (int)Row["created_at"];
		return Result;
	}

	/// <summary>
	/// Reads base and Raw values and the allocated Point values separately for each of the five
	/// stats, along with level, skill level, exp and toppa.
	/// </summary>
	private PlayerBallEntity ConvertToPlayerBallEntity( DataRow Row )
	{
		PlayerBallEntity Result = new PlayerBallEntity();
		Result.Id = (int)Row["id"];
		Result.BallId = (int)Row["ball_id"];
		Result.Level = (int)Row["level"];
		Result.SkillLevel = (int)Row["skill_level"];
        Result.KemoPoint = (int)Row["kemo_point"];
		Result.RawHp = (int)Row["raw_hp"];
		Result.RawAttack = (int)Row["raw_attack"];
		Result.RawSpeed = (int)Row["raw_speed"];
		Result.RawWeight = (int)Row["raw_weight"];
		Result.RawLuck = (int)Row["raw_luck"];
		Result.PointHp = (int)Row["point_hp"];
		Result.PointAttack = (int)Row["point_attack"];
		Result.PointSpeed = (int)Row["point_speed"];
		Result.PointWeight = (int)Row["point_weight"];
		Result.PointLuck = (int)Row["point_luck"];
		Result.Exp = (int)Row["exp"];
		Result.Toppa = (int)Row["toppa"];
		// IsNew is read as an int, not converted to bool, so any stored number is kept as it is.
		Result.IsNew = (int)Row["is_new"];
		Result.Deleted = Convert.ToBoolean( Row["deleted"] );
		return Result;
	}

	/// <summary>
	/// Row id, ball id and a collection state parsed from text.
	/// </summary>
	private PlayerCollectBallEntity ConvertToPlayerCollectBallEntity( DataRow Row )
	{
		PlayerCollectBallEntity Result = new PlayerCollectBallEntity();
		Result.Id = (int)Row["id"];
		Result.BallId = (int)Row["ball_id"];
		string State = (string)Row["state"];
		// Enum.Parse needs the stored text to be a CollectState member name in the same case, or a
		// numeric string. Numeric text such as "2" parses to the value 2 even if no member has it.
		// Anything else throws and triggers the popup.
		Result.State = (CollectState)Enum.Parse( typeof( CollectState ), State );
		return Result;
	}

	/// <summary>
	/// A party holds four ball slots, filled through the entity's indexer at 0 to 3 from ball_id_1
	/// to ball_id_4.
	/// </summary>
	private PlayerPartyEntity ConvertToPlayerPartyEntity( DataRow Row )
	{
		PlayerPartyEntity Result = new PlayerPartyEntity();
		Result.Title = (string)Row["title"];
		Result.Id = (int)Row["id"];
		Result[0] = (int)Row["ball_id_1"];
		Result[1] = (int)Row["ball_id_2"];
		Result[2] = (int)Row["ball_id_3"];
		Result[3] = (int)Row["ball_id_4"];
		return Result;
	}

	/// <summary>
	/// No id column is read for sort settings. The scene and sort type are parsed from their stored
	/// names, and the filters and recommend settings stay ints.
	/// </summary>
	private PlayerSortEntity ConvertToPlayerSortEntity( DataRow Row )
	{
		PlayerSortEntity Result = new PlayerSortEntity();
		string SceneType = (string)Row["scene_type"];
		// The scene_type text must name a GRSceneManager.MainScene member in the same case, or be
		// a number, or Enum.Parse throws.
		Result.SceneType = (GRSceneManager.MainScene)Enum.Parse( typeof( GRSceneManager.MainScene ), SceneType );
		string sortType = (string)Row["sort_type"];
		Result.SortType = (SortType)Enum.Parse( typeof( SortType ), sortType );
		Result.FilterRare = (int)Row["filter_rare"];
		Result.FilterAnimal = (int)Row["filter_animal"];
		Result.FilterTerrain = (int)Row["filter_terrain"];
		Result.FilterTimeOfDay = (int)Row["filter_time_of_day"];
		Result.FilterItem = (int)Row["filter_item"];
		Result.RecommendActive = (int)Row["recommend_active"];
		Result.RecommendTimeOfDay = (int)Row["recommend_time_of_day"];
		return Result;
	}

	/// <summary>
	/// Reads ids and a clear count, then parses the area's type and state from text into StageType
	/// and StageState.
	/// </summary>
	private PlayerAreaEntity ConvertToPlayerAreaEntity( DataRow Row )
	{
		PlayerAreaEntity Result = new PlayerAreaEntity();
		Result.Id = (int)Row["id"];
		Result.PlayerAreaId = (int)Row["player_area_id"];
		Result.ClearCount = (int)Row["clear_count"];
		string type = (string)Row["type"];
		Result.Type = (StageType)Enum.Parse( typeof( StageType ), type );
		string state = (string)Row["state"];
		Result.State = (StageState)Enum.Parse( typeof( StageState ), state );
		return Result;
	}

	/// <summary>
	/// Only an id and a CollectState parsed from text, read the same way as in the collected-ball
	/// converter.
	/// </summary>
	private PlayerCollectEnemyEntity ConvertToPlayerCollectEnemyEntity( DataRow Row )
	{
		PlayerCollectEnemyEntity Result = new PlayerCollectEnemyEntity();
		Result.Id = (int)Row["id"];
		string State = (string)Row["state"];
		Result.State = (CollectState)Enum.Parse( typeof( CollectState ), State );
		return Result;
	}

	/// <summary>
	/// Two Int32 columns, the row id and the enemy id.
	/// </summary>
	private PlayerSpawnEnemyEntity ConvertToPlayerSpawnEnemyEntity( DataRow Row )
	{
		PlayerSpawnEnemyEntity Result = new PlayerSpawnEnemyEntity();
		Result.Id = (int)Row["id"];
		Result.EnemyId = (int)Row["enemy_id"];
		return Result;
	}

    /// <summary>
    /// The event state is text parsed into PlayerEventState. Rank and score are Int32 cells.
    /// </summary>
    private PlayerEventEntity ConvertToPlayerEventEntity(DataRow Row)
    {
        PlayerEventEntity Result = new PlayerEventEntity();
        Result.Id = (int)Row["id"];
        Result.GrainerToken = (string)Row["grainer_token"];
        Result.Rank = (int)Row["rank"];
        Result.Score = (int)Row["score"];
        string State = (string)Row["state"];
        Result.State = (PlayerEventState)Enum.Parse(typeof(PlayerEventState), State);
        return Result;
    }

	/// <summary>
	/// ItemType is parsed from its stored name, while ItemKey stays a string and Count an Int32.
	/// </summary>
	private PlayerItemEntity ConvertToPlayerItemEntity( DataRow Row )
	{
		PlayerItemEntity Result = new PlayerItemEntity();
		Result.Id = (int)Row["id"];
		string itemType = (string)Row["item_type"];
		Result.ItemType = (ItemType)Enum.Parse( typeof( ItemType ), itemType );
		Result.ItemKey = (string)Row["item_key"];
		Result.Count = (int)Row["count"];
		return Result;
	}

	/// <summary>
	/// The present Type stays a plain string here, unlike the enum-parsed types in neighbouring
	/// converters.
	/// </summary>
	private PlayerPresentEntity ConvertToPlayerPresentEntity( DataRow Row )
	{
		PlayerPresentEntity Result = new PlayerPresentEntity();
		Result.Id = (int)Row["id"];
		Result.Type = (string)Row["type"];
		Result.Param = (int)Row["param"];
		Result.Count = (int)Row["count"];
		Result.Message = (string)Row["message"];
		Result.Origin = (int)Row["origin"];
		Result.EarnedAt = (int)Row["earned_at"];
		Result.ReceivedAt = (int)Row["received_at"];
		Result.Deleted = Convert.ToBoolean( Row["deleted"] );
		return Result;
	}

	/// <summary>
	/// Holds both a numeric origin and a text origin_str, and both an int created_at and a text
	/// created_date, read side by side.
	/// </summary>
	private PlayerItemLogEntity ConvertToPlayerItemLogEntity( DataRow Row )
    {
        PlayerItemLogEntity Result = new PlayerItemLogEntity();
        Result.Id = (int)Row["id"];
        Result.ItemKey = (string)Row["item_key"];
        Result.Count = (int)Row["count"];
        Result.Origin = (int)Row["origin"];
        Result.OriginStr = (string)Row["origin_str"];
        Result.CreatedAt = (int)Row["created_at"];
        Result.CreatedDate = (string)Row["created_date"];
        return Result;
    }

	/// <summary>
	/// Reads only the id column.
	/// </summary>
	private PlayerAnnounceEntity ConvertToPlayerAnnounceEntity( DataRow Row )
	{
		PlayerAnnounceEntity Result = new PlayerAnnounceEntity();
		Result.Id = (int)Row["id"];
		return Result;
	}

    /// <summary>
    /// VideoType is parsed from text into AdZone, and Count is an Int32.
    /// </summary>
    private PlayerVideoEntity ConvertToPlayerVideoEntity(DataRow Row)
    {
        PlayerVideoEntity Result = new PlayerVideoEntity();
        Result.Id = (int)Row["id"];
		string VideoType = (string)Row["video_type"];
		Result.VideoType = (AdZone)Enum.Parse( typeof( AdZone ), VideoType );
		Result.Count = (int)Row["count"];
		return Result;
    }

    /// <summary>
    /// Builds PlayerHomeCharaEntity, despite the converter's name, from a ball id, an area number
    /// and a stand end time.
    /// </summary>
    private PlayerHomeCharaEntity ConvertToPlayerHomePointEntity(DataRow Row)
    {
		PlayerHomeCharaEntity Result = new PlayerHomeCharaEntity();
		Result.Id = (int)Row["id"];
		Result.BallId = (int)Row["ball_id"];
		Result.AreaNum = (int)Row["area_num"];
		Result.StandEndTime = (int)Row["stand_end_time"];
		return Result;
    }

	/// <summary>
	/// The three notification flags go through Convert.ToBoolean, so 0/1 columns work.
	/// </summary>
	private PlayerNotiEntity ConvertToPlayerNotiEntity( DataRow Row )
	{
		PlayerNotiEntity Result = new PlayerNotiEntity();
		Result.Id = (int)Row["id"];
		Result.HasPresentNoti = Convert.ToBoolean ( Row["has_present_noti"] );
		Result.HasAnnounceNoti = Convert.ToBoolean ( Row["has_announce_noti"] );
		Result.HasHomeNoti = Convert.ToBoolean ( Row["has_home_noti"] );
		return Result;
	}

	/// <summary>
	/// Like the area converter, but keyed by player_stage_id with an area_id, and both Type and
	/// State are parsed from text.
	/// </summary>
	private PlayerStageEntity ConvertToPlayerStageEntity( DataRow Row )
	{
		PlayerStageEntity Result = new PlayerStageEntity();
		Result.Id = (int)Row["id"];
		Result.PlayerStageId = (int)Row["player_stage_id"];
		Result.AreaId = (int)Row["area_id"];
		string type = (string)Row["type"];
		Result.Type = (StageType)Enum.Parse( typeof( StageType ), type );
		string state = (string)Row["state"];
		Result.State = (StageState)Enum.Parse( typeof( StageState ), state );
		Result.ClearCount = (int)Row["clear_count"];
		return Result;
	}

	/// <summary>
	/// Type is parsed into GachaLogType, and Deleted is read as a Convert.ToBoolean flag.
	/// </summary>
	private PlayerGachaHistoryEntity ConvertToPlayerGachaHistoryEntity( DataRow Row )
	{
		PlayerGachaHistoryEntity Result = new PlayerGachaHistoryEntity();
		Result.Id = (int)Row["id"];
		Result.BallId = (int)Row["ball_id"];
		Result.GachaId = (int)Row["gacha_id"];
		Result.Time = (int)Row["time"];
		string type = (string)Row["type"];
		Result.Type = (GachaLogType)Enum.Parse( typeof( GachaLogType ), type );
		Result.Deleted = Convert.ToBoolean( Row["deleted"] );
		return Result;
	}

	/// <summary>
	/// Ten Int32 counters read straight across. Each must be an Int32 cell, not DBNull.
	/// </summary>
	private PlayerAnalyticsEntity ConvertToPlayerAnalyticsEntity( DataRow Row )
	{
		PlayerAnalyticsEntity Result = new PlayerAnalyticsEntity();
		Result.Id = (int)Row["id"];
		Result.CountPurchaseStamina = (int)Row["count_purchase_stamina"];
		Result.CountPurchaseKemoPReset = (int)Row["count_purchase_kemo_p_reset"];
		Result.CountHomeVideoAd = (int)Row["count_home_video_ad"];
		Result.CountTappedHomeFriends = (int)Row["count_tapped_home_friends"];
		Result.CountFever = (int)Row["count_fever"];
		Result.CountQuestDeparture = (int)Row["count_quest_departure"];
		Result.CountStageClear = (int)Row["count_stage_clear"];
		Result.CountEnhance = (int)Row["count_enhance"];
		Result.CountUsedKemoPoint = (int)Row["count_used_kemo_point"];
		Result.CountChangeParty = (int)Row["count_change_party"];
		return Result;
	}

	/// <summary>
	/// One analytics row per ball and toppa pair, with its count.
	/// </summary>
	private PlayerAnalyticsBallEntity ConvertToPlayerAnalyticsBallEntity( DataRow Row )
    {
        PlayerAnalyticsBallEntity Result = new PlayerAnalyticsBallEntity();
        Result.Id = (int)Row["id"];
        Result.BallId = (int)Row["ball_id"];
        Result.Toppa = (int)Row["toppa"];
        Result.Count = (int)Row["count"];
        return Result;
    }

	/// <summary>
	/// Type stays a string, and there are eight Int32 counters in L and R pairs.
	/// </summary>
	private PlayerAnalyticsGachaEntity ConvertToPlayerAnalyticsGachaEntity( DataRow Row )
	{
		PlayerAnalyticsGachaEntity Result = new PlayerAnalyticsGachaEntity();
		Result.Id = (int)Row["id"];
		Result.GachaId = (int)Row["gacha_id"];
		Result.Type = (string)Row["type"];
		Result.CountPurchaseL = (int)Row["count_purchase_l"];
		Result.CountPurchaseR = (int)Row["count_purchase_r"];
		Result.CountGoldL = (int)Row["count_gold_l"];
		Result.CountGoldR = (int)Row["count_gold_r"];
		Result.CountSilverL = (int)Row["count_silver_l"];
		Result.CountSilverR = (int)Row["count_silver_r"];
		Result.CountTicketL = (int)Row["count_ticket_l"];
		Result.CountTicketR = (int)Row["count_ticket_r"];
		return Result;
	}

	/// <summary>
	/// Builds the server-side version row. Its game, area and event area numbers are the other side
	/// of IsLocalVersionOld.
	/// </summary>
	private VersionEntity ConvertToVersionEntity( DataRow Row )
	{
		VersionEntity Result = new VersionEntity();
		Result.Id = (int)Row["id"];
		Result.GameVersion = (int)Row["game_version"];
		Result.AreaVersion = (int)Row["area_version"];
        Result.EventAreaVersion = (int)Row["event_area_version"];
		Result.MinVersionIos = (string)Row["min_version_ios"];
		Result.MinVersionAndroid = (string)Row["min_version_android"];
		Result.ForceUpdateLinkIos = (string)Row["force_update_link_ios"];
		Result.ForceUpdateLinkAndroid = (string)Row["force_update_link_android"];
		Result.EveryTimeUpdate = (int)Row["every_time_update"];
		return Result;
	}

	//エリアJSON
	private AreaJsonEntity ConvertToAreaJsonEntity( DataRow Row )
	{
		AreaJsonEntity Result = new AreaJsonEntity();
		// Each row pairs an id with a file value, read as a plain string.
		Result.Id = (int)Row["id"];
		Result.File = (string)Row["file"];
		return Result;
	}

	//イベントエリアJSON
	private EventAreaJsonEntity ConvertToEventAreaJsonEntity(DataRow Row)
	{
		EventAreaJsonEntity Result = new EventAreaJsonEntity();
		// Read the same way as the area JSON rows.
		Result.Id = (int)Row["id"];
		Result.File = (string)Row["file"];
		return Result;
	}

	//エリアマスター
	private AreaEntity ConvertToAreaEntity( DataRow Row )
	{
		AreaEntity Result = new AreaEntity();
		// Type stays a plain string, and the ReleaseConditionId and PickupRewardId links are Int32
		// cells.
		Result.Id = (int)Row["id"];
		Result.AreaId = (int)Row["area_id"];
		Result.Type = (string)Row["type"];
		Result.Summary = (string)Row["summary"];
		Result.BgImage = (string)Row["bg_image"];
		Result.Name = (string)Row["name"];
        Result.NameColor = (string)Row["name_color"];
        Result.ReleaseConditionId = (int)Row["release_condition_id"];
        Result.PickupRewardId = (int)Row["pickup_reward_id"];
        return Result;
	}

	//ステージマスター
	private StageEntity ConvertToStageEntity( DataRow Row )
	{
		StageEntity Result = new StageEntity();
		Result.Id = (int)Row["id"];
		Result.StageId = (int)Row["stage_id"];
		Result.AreaId = (int)Row["area_id"];
		Result.Type = (string)Row["type"];
		Result.ScenarioKey = (string)Row["scenario_key"];
		Result.Summary = (string)Row["summary"];
		Result.SubSummary = (string)Row["sub_summary"];
		Result.Name = (string)Row["name"];
		Result.StageImage = (string)Row["stage_image"];
		Result.TerrainKey = (string)Row["terrain_key"];
		// TimeOfDayKey comes from the column named time_zoon_key, and the lookup must use that
		// exact key or the DataRow indexer throws.
		Result.TimeOfDayKey = (string)Row["time_zoon_key"];
		Result.Stamina = (int)Row["stamina"];
		Result.BallExp = (int)Row["ball_exp"];
		Result.PlayerExp = (int)Row["player_exp"];
		Result.Coin = (int)Row["coin"];
        Result.FirstRewardId = (int)Row["first_reward_id"];
        Result.RewardSetId = (int)Row["reward_set_id"];
        Result.ReleaseConditionId = (int)Row["release_condition_id"];
        Result.GimmickTutorialId = (int)Row["gimmick_tutorial_id"];
		return Result;
	}

	//ストーリーマスター
	private StoryEntity ConvertToStoryEntity( DataRow Row )
	{
		StoryEntity Result = new StoryEntity();
		Result.Id = (int)Row["id"];
		Result.Key = (string)Row["key"];
		Result.Type = (string)Row["type"];
		Result.Title = (string)Row["title"];
		Result.ImagePath = (string)Row["image_path"];
		return Result;
	}

	//報酬マスター
    private StageRewardEntity ConvertToRewardEntity(DataRow Row)
    {
        StageRewardEntity Result = new StageRewardEntity();
        Result.Id = (int)Row["id"];
        Result.StageRewardId = (int)Row["stage_reward_id"];
        Result.Type = (string)Row["type"];
        Result.Param = (int)Row["param"];
        Result.Count = (int)Row["count"];
        Result.RandType = (string)Row["rand_type"];
        // This Percent is a float read with Convert.ToSingle. BallEntity's Percent is read as an
        // int and EnemyModeEntity's as a string.
        Result.Percent = Convert.ToSingle(Row["percent"]);
        Result.Description = (string)Row["description"];
        Result.DescriptionColor = (string)Row["description_color"];
        return Result;
    }

    //おたよりマスター
	private PickupRewardEntity ConvertToPickupRewardEntity(DataRow Row)
	{
		PickupRewardEntity Result = new PickupRewardEntity();
		// Id and Param are Int32 cells, and type, colour and image path are strings.
		Result.Id = (int)Row["id"];
		Result.Type = (string)Row["type"];
		Result.Param = (int)Row["param"];
		Result.Color = (string)Row["color"];
		Result.ImagePath = (string)Row["image_path"];
		return Result;
	}

	//敵キャラマスター
	private EnemyEntity ConvertToEnemyEntity( DataRow Row )
	{
		EnemyEntity Result = new EnemyEntity();
		// Reads stats, mode ids and asset names as one flat row. NormalId, AngerId and SilenceId
		// are Int32 cells.
		Result.Id = (int)Row["id"];
		Result.EnemyId = (int)Row["enemy_id"];
		Result.BallId = (int)Row["ball_id"];
		Result.EnemyType = (string)Row["enemy_type"];
		Result.Prefab = (string)Row["prefab"];
		Result.Hp = (int)Row["hp"];
		Result.Attack = (int)Row["attack"];
		Result.Speed = (int)Row["speed"];
		Result.Weight = (int)Row["weight"];
		Result.Luck = (int)Row["luck"];
		Result.SkillLevel = (int)Row["skill_level"];
		Result.NormalId = (int)Row["normal_id"];
		Result.AngerId = (int)Row["anger_id"];
		Result.SilenceId = (int)Row["silence_id"];
		Result.AngerThumb = (string)Row["anger_thumb"];
		Result.DeadEffect = (string)Row["dead_effect"];
		Result.ShadowImage = (string)Row["shadow_image"];
		Result.AnimatorPath = (string)Row["animator_path"];

		return Result;
	}

	//ギミックマスター
	private GimmickEntity ConvertToGimmickEntity( DataRow Row )
	{
		GimmickEntity Result = new GimmickEntity();
		// EffectId is read as a string even though its name ends in Id, and IsThrough is converted
		// to bool.
		Result.Id = (int)Row["id"];
		Result.GimmickId = (int)Row["gimmick_id"];
		Result.GimmickKey = (string)Row["gimmick_key"];
		Result.EffectId = (string)Row["effect_id"];
		Result.IsThrough = Convert.ToBoolean( Row["is_through"] );

		return Result;
	}

	//ギミック効果マスター
	private GimmickEffectEntity ConvertToGimmickEffectEntity( DataRow Row )
	{
		GimmickEffectEntity Result = new GimmickEffectEntity();
		// Effect and Param are both kept as strings.
		Result.Id = (int)Row["id"];
		Result.GimmickEffectId = (int)Row["gimmick_effect_id"];
		Result.Effect = (string)Row["effect"];
		Result.Param = (string)Row["param"];

		return Result;
	}

	//ギミックEnumマスター
	private GimmickEnumEntity ConvertToGimmickEnumEntity( DataRow Row )
	{
		GimmickEnumEntity Result = new GimmickEnumEntity();
		// IsNegative is converted to bool, and the other fields are plain strings.
		Result.Id = (int)Row["id"];
		Result.Key = (string)Row["key"];
		Result.Name = (string)Row["name"];
		Result.Icon = (string)Row["icon"];
		Result.IsNegative = Convert.ToBoolean( Row["is_negative"] );
		return Result;
	}

	//おかしらマスター
	private CharaEntity ConvertToCharaEntity( DataRow Row )
	{
		CharaEntity Result = new CharaEntity();
		// chara_id and id are read separately, and the order of reading does not matter. IsRedList
		// is kept as an int, while IsFootFlip is converted to bool.
		Result.CharaId = (int)Row["chara_id"];
		Result.Id = (int)Row["id"];
		Result.Name = (string)Row["name"];
		Result.Desc = (string)Row["desc"];
		Result.AnimalKey = (string)Row["animal_key"];
		Result.StrongTerrainKeys = (string)Row["strong_terrain_keys"];
		Result.WeakTerrainKeys = (string)Row["weak_terrain_keys"];
		Result.TimeZoneKeys = (string)Row["time_zone_keys"];
		Result.FootImage = (string)Row["foot_image"];
		Result.IsFootFlip = Convert.ToBoolean( Row["is_foot_flip"] );
		Result.AnimalImage = (string)Row["animal_image"];
		Result.StoryImage = (string)Row["story_image"];
		Result.IsRedList = (int)Row["is_red_list"];
		Result.CategoryMon = (string)Row["category_mon"];
		Result.CategoryKou = (string)Row["category_kou"];
		Result.CategoryMoku = (string)Row["category_moku"];
		Result.CategoryKa = (string)Row["category_ka"];
		Result.CategoryZoku = (string)Row["category_zoku"];
		Result.CategorySyu= (string)Row["category_syu"];

		return Result;
	}

	//手ごまマスター
	private BallEntity ConvertToBallEntity( DataRow Row )
	{
		BallEntity Result = new BallEntity();
		// Skill links are strings. SkillActiveKey is filled from the column skill_active_id, so a
		// lookup by key must use that column name.
		Result.Id = (int)Row["id"];
		Result.BallId = (int)Row["ball_id"];
		Result.Name = (string)Row["name"];
		Result.Desc = (string)Row["desc"];
		Result.CharaId = (int)Row["chara_id"];
		Result.ThumbnailImage = (string)Row["thumbnail_image"];
		Result.StoryImage = (string)Row["story_image"];
		Result.SkillNameImage = (string)Row["skill_name_image"];
		Result.SkillRealImage = (string)Row["skill_real_image"];
		Result.SkillVoice = (string)Row["skill_voice"];
		Result.PullVoice = (string)Row["pull_voice"];
		Result.CommentarySE = (string)Row["commentary_se"];
		Result.Rare = (int)Row["rare"];
		Result.Hp = (int)Row["hp"];
		Result.Attack = (int)Row["attack"];
		Result.Speed = (int)Row["speed"];
		Result.Weight = (int)Row["weight"];
		Result.Luck= (int)Row["luck"];
		Result.MaxHp = (int)Row["max_hp"];
		Result.MaxAttack = (int)Row["max_attack"];
		Result.MaxSpeed = (int)Row["max_speed"];
		Result.MaxWeight = (int)Row["max_weight"];
		Result.MaxLuck = (int)Row["max_luck"];
		Result.SkillActiveKey = (string)Row["skill_active_id"];
		Result.SkillActiveName = (string)Row["skill_active_name"];
		Result.SkillPassiveId = (string)Row["skill_passive_id"];
		Result.SkillComboId = (string)Row["skill_combo_id"];
		Result.LimitId = (int)Row["limit_id"];
		Result.ScenarioId = (int)Row["scenario_id"];
		Result.BookId = (int)Row["book_id"];
		// Percent, LegendPercent and TutorialPercent are read as whole-number Int32 cells.
		Result.Percent = (int)Row["percent"];
		Result.LegendPercent = (int)Row["legend_percent"];
		Result.TutorialPercent = (int)Row["tutorial_percent"];
		return Result;
	}

	//経験値マスター
	private BallLevelEntity ConvertToBallLevelEntity( DataRow Row )
	{
		BallLevelEntity Result = new BallLevelEntity();
		// Three Int32 columns: id, exp and defense.
		Result.Id = (int)Row["id"];
		Result.Exp = (int)Row["exp"];
		Result.Defense = (int)Row["defense"];

		return Result;
	}

	//ごまぱわー期間マスター
	private PowerTermEntity ConvertToPowerTermEntity( DataRow Row )
	{
		PowerTermEntity Result = new PowerTermEntity();
		// No id is read. The start and end dates stay as strings, and Percent is an Int32.
		Result.StartDate = (string)Row["start_date"];
		Result.EndDate = (string)Row["end_date"];
		Result.Percent = (int)Row["percent"];
		return Result;
	}

	//手ごまスキルマスター
	private SkillActiveEntity ConvertToSkillActiveEntity( DataRow Row )
	{
		SkillActiveEntity Result = new SkillActiveEntity();
		// The five turn, attack type and effects groups are read from columns suffixed _1 to _5,
		// and each must exist even if unused.
		Result.Id = (int)Row["id"];
		Result.SkillActiveKey = (string)Row["skill_active_key"];
		Result.Turn1 = (int)Row["turn_1"];
		Result.AttackType1 = (string)Row["attack_type_1"];
		Result.Effects1 = (string)Row["effects_1"];
		Result.Turn2 = (int)Row["turn_2"];
		Result.AttackType2 = (string)Row["attack_type_2"];
		Result.Effects2 = (string)Row["effects_2"];
		Result.Turn3 = (int)Row["turn_3"];
		Result.AttackType3 = (string)Row["attack_type_3"];
		Result.Effects3 = (string)Row["effects_3"];
		Result.Turn4 = (int)Row["turn_4"];
		Result.AttackType4 = (string)Row["attack_type_4"];
		Result.Effects4 = (string)Row["effects_4"];
		Result.Turn5 = (int)Row["turn_5"];
		Result.AttackType5 = (string)Row["attack_type_5"];
		Result.Effects5= (string)Row["effects_5"];

		return Result;
	}

	//手ごまスキル効果マスター
	private SkillEffectEntity ConvertToSkillEffectEntity( DataRow Row )
	{
		SkillEffectEntity Result = new SkillEffectEntity();
		// Type and Target are parsed from text into SkillType and SkillTarget, while Range and
		// Param stay strings.
		Result.Id = (int)Row["id"];
		Result.SkillEffectId = (string)Row["skill_effect_id"];
		Result.Desc = (string)Row["desc"];
		string type = (string)Row["type"];
		Result.Type = (SkillType)Enum.Parse( typeof( SkillType ), type );
		string target = (string)Row["target"];
		Result.Target = (SkillTarget)Enum.Parse( typeof( SkillTarget ), target );
		Result.Range = (string)Row["range"];
		Result.Turn = (int)Row["turn"];
		Result.Param = (string)Row["param"];

		return Result;
	}

	//敵モードマスター
	private EnemyModeEntity ConvertToEnemyModeEntity( DataRow Row )
	{
		EnemyModeEntity Result = new EnemyModeEntity();
		// DamageCut is read as a float with Convert.ToSingle. AttackType, AttackId, Attack and
		// Percent stay strings.
		Result.EnemyModeId = (int)Row["enemy_mode_id"];
		Result.Id = (int)Row["id"];
		Result.ModeChangeDamage = (int)Row["mode_change_damage"];
		Result.DamageCut = Convert.ToSingle( Row["damage_cut"] );
		Result.SkillActiveKey = (string)Row["skill_active_key"];
		Result.SkillLevel = (int)Row["skill_level"];
		Result.AttackType = (string)Row["attack_type"];
		Result.AttackId = (string)Row["attack_id"];
		Result.Attack = (string)Row["attack"];
		Result.Percent = (string)Row["percent"];

		return Result;
	}

	//敵攻撃マスター
	private EnemyAttackEntity ConvertToEnemyAttackEntity( DataRow Row )
	{
		EnemyAttackEntity Result = new EnemyAttackEntity();
		// Pattern and Type are parsed from text. Interval, Speed and DeleteTime are floats read
		// with Convert.ToSingle.
		Result.Id = (int)Row["id"];
		Result.EnemyAttackId = (string)Row["enemy_attack_id"];
		string Pattern = (string)Row["pattern"];
		Result.Pattern = (EnemyAttackPattern)Enum.Parse( typeof( EnemyAttackPattern ), Pattern );
		string Type = (string)Row["type"];
		Result.Type = (AttackType)Enum.Parse( typeof( AttackType ), Type );
		Result.Count = (int)Row["count"];
		Result.Prefab = (string)Row["prefab"];
		Result.Se = (string)Row["se"];
		Result.Interval = Convert.ToSingle( Row["interval"] );
		Result.Speed= Convert.ToSingle( Row["speed"] );
		Result.DeleteTime= Convert.ToSingle( Row["delete_time"] );
		return Result;
	}

	//リミットマスター
	private BallLimitEntity ConvertToBallLimitEntity( DataRow Row )
	{
		BallLimitEntity Result = new BallLimitEntity();
		// A limit row: limit id, toppa count, a string type, and an Int32 param and count.
		Result.Id = (int)Row["id"];
		Result.LimitId = (int)Row["limit_id"];
		Result.ToppaCount = (int)Row["toppa_count"];
		Result.Type = (string)Row["type"];
		Result.Param = (int)Row["param"];
		Result.Count = (int)Row["count"];
		return Result;
	}

	//ステータスポイントマスター
	private BallAllocationEntity ConvertToBallAllocationEntity( DataRow Row )
	{
		BallAllocationEntity Result = new BallAllocationEntity();
		// Five stat point values under an allocation id, all Int32 cells.
		Result.Id = (int)Row["id"];
		Result.AllocationId = (int)Row["allocation_id"];
		Result.PointHp = (int)Row["point_hp"];
		Result.PointAttack = (int)Row["point_attack"];
		Result.PointSpeed = (int)Row["point_speed"];
		Result.PointWeight = (int)Row["point_weight"];
		Result.PointLuck = (int)Row["point_luck"];
		return Result;
	}

	/// <summary>
	/// Reads an id, exp and stamina for one player level row.
	/// </summary>
	private PlayerLevelEntity ConvertToPlayerLevelEntity( DataRow Row )
	{
		PlayerLevelEntity Result = new PlayerLevelEntity();
		Result.Id = (int)Row["id"];
		Result.Exp = (int)Row["exp"];
		Result.Stamina = (int)Row["stamina"];

		return Result;
	}

	//ホーム背景マスター
	private HomeEntity ConvertToHomeEntity( DataRow Row )
	{
		HomeEntity Result = new HomeEntity();
		// The dates and the per-platform versions stay strings here.
		Result.Id = (int)Row["id"];
		Result.PrefabName = (string)Row["prefab_name"];
		Result.StartDate = (string)Row["start_date"];
		Result.EndDate = (string)Row["end_date"];
		Result.VersionIOS = (string)Row["version_ios"];
		Result.VersionAndroid = (string)Row["version_android"];

		return Result;
	}

	// アイテムマスター
	private ItemEntity ConvertToItemEntity( DataRow Row )
	{
		ItemEntity Result = new ItemEntity();
		Result.Id = (int)Row["id"];
		Result.ItemKey = (string)Row["item_key"];
		Result.ItemId = (int)Row["item_id"];
		Result.Name = (string)Row["name"];
		string itemType = (string)Row["item_type"];
		// ItemType is parsed from its stored name as in ConvertToPlayerItemEntity, and Param is
		// read as a float.
		Result.ItemType = (ItemType)Enum.Parse( typeof( ItemType ), itemType );
		Result.Rare = (int)Row["rare"];
		Result.Param = Convert.ToSingle( Row["param"] );
		Result.CountLimit = (int)Row["count_limit"];
		Result.ThumbnailImage = (string)Row["thumbnail_image"];
		Result.Description = (string)Row["description"];
		Result.TextTop = (string)Row["text_top"];
		Result.TextBottom = (string)Row["text_bottom"];
		Result.TextTopMaterial = (string)Row["text_top_material"];
		Result.TextBottomMaterial = (string)Row["text_bottom_material"];
		Result.Unit = (string)Row["unit"];
		return Result;
	}

	// 時間帯マスター
	private TimeZoneEntity ConvertToTimeZoneEntity( DataRow Row )
	{
		TimeZoneEntity Result = new TimeZoneEntity();
		// The time zone, terrain, activity and animal converters read the same id, key, name and
		// icon columns. Time zone also reads a post-processing file.
		Result.Id = (int)Row["id"];
		Result.Key = (string)Row["key"];
		Result.Name = (string)Row["name"];
		Result.Icon = (string)Row["icon"];
		Result.PostProcessingFile = (string)Row["post_processing_file"];
		return Result;
	}

	// 地形マスター
	private TerrainEntity ConvertToTerrainEntity( DataRow Row )
	{
		TerrainEntity Result = new TerrainEntity();
		// The same four columns as the time zone converter, without the post-processing file.
		Result.Id = (int)Row["id"];
		Result.Key = (string)Row["key"];
		Result.Name = (string)Row["name"];
		Result.Icon = (string)Row["icon"];
		return Result;
	}

	// 行動マスター
	private ActivityEntity ConvertToActivityEntity( DataRow Row )
	{
		ActivityEntity Result = new ActivityEntity();
		// The same four columns as the time zone converter, without the post-processing file.
		Result.Id = (int)Row["id"];
		Result.Key = (string)Row["key"];
		Result.Name = (string)Row["name"];
		Result.Icon = (string)Row["icon"];
		return Result;
	}

	// 哺乳類マスター
	private AnimalEntity ConvertToAnimalEntity( DataRow Row )
	{
		AnimalEntity Result = new AnimalEntity();
		// The same four columns as the time zone converter, without the post-processing file.
		Result.Id = (int)Row["id"];
		Result.Key = (string)Row["key"];
		Result.Name = (string)Row["name"];
		Result.Icon = (string)Row["icon"];
		return Result;
	}

	//イベントマスター
	private EventEntity ConvertToEventEntity( DataRow Row )
	{
		EventEntity Result = new EventEntity();
		// All date, period and version fields stay strings, and only Id and AreaId are Int32
		// cells.
		Result.Id = (int)Row["id"];
		Result.AreaId = (int)Row["area_id"];
		Result.StartDate = (string)Row["start_date"];
		Result.EndDate = (string)Row["end_date"];
		Result.BannerImage = (string)Row["banner_image"];
		Result.BgImage = (string)Row["bg_image"];
		Result.NameColor = (string)Row["name_color"];
		Result.Period = (string)Row["period"];
		Result.VersionIOS = (string)Row["version_ios"];
		Result.VersionAndroid = (string)Row["version_android"];
		Result.EventType = (string)Row["event_type"];
		return Result;
	}

	//イベントステージマスター
	private EventStageEntity ConvertToEventStageEntity( DataRow Row )
	{
		EventStageEntity Result = new EventStageEntity();
		Result.Id = (int)Row["id"];
		Result.StageId = (int)Row["stage_id"];
		Result.AreaId = (int)Row["area_id"];
		Result.Type = (string)Row["type"];
		Result.ScenarioKey = (string)Row["scenario_key"];
		Result.Summary = (string)Row["summary"];
		Result.SubSummary = (string)Row["sub_summary"];
		Result.Name = (string)Row["name"];
		Result.StageImage = (string)Row["stage_image"];
		Result.TerrainKey = (string)Row["terrain_key"];
		// Uses the same time_zoon_key column for TimeOfDayKey as ConvertToStageEntity.
		Result.TimeOfDayKey = (string)Row["time_zoon_key"];
		Result.Stamina = (int)Row["stamina"];
		Result.BallExp = (int)Row["ball_exp"];
		Result.PlayerExp = (int)Row["player_exp"];
		Result.Coin = (int)Row["coin"];
        Result.FirstRewardId = (int)Row["first_reward_id"];
        Result.RewardSetId = (int)Row["reward_set_id"];
        Result.ReleaseConditionId = (int)Row["release_condition_id"];
        Result.GimmickTutorialId = (int)Row["gimmick_tutorial_id"];
        return Result;
}

	//イベント報酬マスター
	private EventRewardEntity ConvertToEventRewardEntity( DataRow Row )
	{
		EventRewardEntity Result = new EventRewardEntity();
		// RankStart and RankEnd are read as two Int32 columns, and this converter does not check
		// how they relate.
		Result.Id = (int)Row["id"];
		Result.EventId = (int)Row["event_id"];
		Result.Type = (string)Row["type"];
		Result.Param = (int)Row["param"];
		Result.Count = (int)Row["count"];
		Result.RankStart = (int)Row["rank_start"];
		Result.RankEnd = (int)Row["rank_end"];

		return Result;
	}

	//開催告知マスター
	private EventPrepareEntity ConvertToEventPrepareEntity( DataRow Row )
	{
		EventPrepareEntity Result = new EventPrepareEntity();
		Result.Id = (int)Row["id"];
		Result.StartDate = (string)Row["start_date"];
		Result.EndDate = (string)Row["end_date"];
		Result.BannerImage = (string)Row["banner_image"];
		Result.CharaMessage = (string)Row["chara_message"];
		Result.Period = (string)Row["period"];
		// Active goes through Convert.ToBoolean, and the rest are strings apart from Id.
		Result.Active = Convert.ToBoolean( Row["active"] );
		return Result;
	}

	//ガチャマスター
	private GachaEntity ConvertToGachaEntity( DataRow Row )
	{
		GachaEntity Result = new GachaEntity();
		// Left and right offers are read as parallel column sets suffixed _left and _right.
		Result.Id = (int)Row["id"];
		Result.GachaId = (int)Row["gacha_id"];
		Result.Type = (string)Row["type"];
		Result.DisplayOrder = (int)Row["display_order"];
		Result.TicketType = (string)Row["ticket_type"];
		Result.GachaCountLeft = (int)Row["gacha_count_left"];
		Result.GachaProductTypeLeft = (string)Row["gacha_product_type_left"];
		Result.GachaPriceItemLeft = (int)Row["gacha_price_item_left"];
		Result.GachaGuaranteeCountLeft = (int)Row["gacha_guarantee_count_left"];
		Result.GachaCountRight = (int)Row["gacha_count_right"];
		Result.GachaProductTypeRight = (string)Row["gacha_product_type_right"];
		Result.GachaPriceItemRight = (int)Row["gacha_price_item_right"];
		Result.GachaGuaranteeCountRight = (int)Row["gacha_guarantee_count_right"];
		Result.IsShowPlusCount = Convert.ToBoolean( Row["is_show_plus_count"] );
		Result.BannerId = (int)Row["banner_id"];
		Result.BannerCharaIds = (string)Row["banner_chara_ids"];
		Result.StartDate = (string)Row["start_date"];
		Result.EndDate = (string)Row["end_date"];
		Result.VersionIOS = (string)Row["version_ios"];
		Result.VersionAndroid = (string)Row["version_android"];

		return Result;
	}

	//ガチャ詳細マスター
	private GachaDetailEntity ConvertToGachaDetailEntity( DataRow Row )
	{
		GachaDetailEntity Result = new GachaDetailEntity();
		// GuaranteeTarget is converted to bool, while Percent and GuaranteePercent are Int32
		// cells.
		Result.Id = (int)Row["id"];
		Result.GachaId = (int)Row["gacha_id"];
		Result.ItemType = (string)Row["item_type"];
		Result.ItemId = (int)Row["item_id"];
		Result.Percent = (int)Row["percent"];
		Result.GuaranteeTarget = Convert.ToBoolean( Row["guarantee_target"] );
		Result.GuaranteePercent = (int)Row["guarantee_percent"];

		return Result;
	}

	//禁止ワードマスター
	private NgNameEntity ConvertToEventNgNameEntity( DataRow Row )
	{
		NgNameEntity Result = new NgNameEntity();
		// Just the id and the name text.
		Result.Id = (int)Row["id"];
		Result.Name = (string)Row["name"];

		return Result;
	}

	//月額報酬マスター
	private ItemBoxEntity ConvertToEventItemBoxEntity( DataRow Row )
	{
		ItemBoxEntity Result = new ItemBoxEntity();
		// Type stays a string, and Param, Count and Percent are Int32 cells.
		Result.Id = (int)Row["id"];
		Result.Type = (string)Row["type"];
		Result.Param = (int)Row["param"];
		Result.Count = (int)Row["count"];
		Result.Percent = (int)Row["percent"];

		return Result;
	}
		
    //プレイ時間報酬マスター
    private PlayTimeEntity ConvertToEventPlayTimeEntity( DataRow Row )
	{
		PlayTimeEntity Result = new PlayTimeEntity();
		// Adds Minute and Week to the usual type, param and count reward columns.
		Result.Id = (int)Row["id"];
		Result.Type = (string)Row["type"];
		Result.Param = (int)Row["param"];
		Result.Count = (int)Row["count"];
		Result.Minute = (int)Row["minute"];
		Result.Week = (int)Row["week"];

		return Result;
	}

	//累積ログインボーナス報酬
	private LoginBonusEntity ConvertToLoginBonusEntity( DataRow Row )
	{
		LoginBonusEntity Result = new LoginBonusEntity();
		Result.Id = (int)Row["id"];
		Result.Day = (int)Row["day"];
		Result.DescItemToday = (string)Row["desc_item_today"];
		// DescItemTomorrow is filled from the column named desc_item_tommorow, and the lookup must
		// use that exact key.
		Result.DescItemTomorrow = (string)Row["desc_item_tommorow"];
		Result.Voice = (string)Row["voice"];
		Result.VoiceNext = (string)Row["voice_next"];

		Result.BallId = (int)Row["ball_id"];
		Result.Type = (string)Row["type"];
		Result.Param = (int)Row["param"];
		Result.Count = (int)Row["count"];

		return Result;
	}

	// 広告報酬付きイベント告知
	private WordEntity ConvertToWordEntity( DataRow Row )
	{
		WordEntity Result = new WordEntity ();
		// Reads the id, keyword and text columns.
		Result.Id = (int)Row [ "id" ];
		Result.Keyword = (string)Row [ "keyword" ];
		Result.Text = (string)Row [ "text" ];
		return Result;
	}

	// 定数マスター
	private ParameterEntity ConvertToParameterEntity( DataRow Row )
	{
		ParameterEntity Result = new ParameterEntity ();
		Result.Id = (int)Row [ "id" ];
		Result.Keyword = (string)Row [ "keyword" ];
		// Number goes through Convert.ToSingle, so both integer and real cells come back as float.
		Result.Number = Convert.ToSingle( Row [ "number" ] );
		return Result;
	}

	/// <summary>
	/// Reads the id, a time as an Int32 cell, and the title and description strings.
	/// </summary>
	private PushEntity ConvertToPushEntity( DataRow Row )
    {
        PushEntity Result = new PushEntity();
        Result.Id = (int)Row["id"];
        Result.Time = (int)Row["time"];
        Result.Title = (string)Row["title"];
        Result.Desc = (string)Row["desc"];
        return Result;
    }

	//ヘルプコンテンツマスター
	private HelpEntity ConvertToHelpEntity( DataRow Row )
	{
		HelpEntity Result = new HelpEntity();
		// Category and detail fields are all plain strings.
		Result.Id = (int)Row["id"];
		Result.CategoryTop = (string)Row["category_top"];
		Result.CategoryTopImage = (string)Row["category_top_image"];
		Result.CategorySub = (string)Row["category_sub"];
		Result.CategoryDetail = (string)Row["category_detail"];
		Result.Detail = (string)Row["detail"];

		return Result;
	}

	//お知らせマスター
	private AnnounceEntity ConvertToAnnounceEntity( DataRow Row )
	{
		AnnounceEntity Result = new AnnounceEntity();
		Result.Id = (int)Row["id"];
		Result.TabType = (string)Row["tab_type"];
		Result.PopupType = (string)Row["popup_type"];
		// IsStartup is converted to bool, and GachaId and EventId are Int32 links.
		Result.IsStartup = Convert.ToBoolean(Row["is_startup"]);
		Result.DisplayDate = (string)Row["display_date"];
		Result.StartDate = (string)Row["start_date"];
		Result.EndDate = (string)Row["end_date"];
		Result.Title = (string)Row["title"];
		Result.Words = (string)Row["words"];
		Result.Image = (string)Row["image"];
		Result.GachaId = (int)Row["gacha_id"];
		Result.EventId = (int)Row["event_id"];
		return Result;
	}

	/// <summary>
	/// Reads the id, title, description and image for one tutorial row.
	/// </summary>
	private TutorialEntity ConvertToTutorialEntity( DataRow Row )
    {
        TutorialEntity Result = new TutorialEntity();
        Result.Id = (int)Row["id"];
        Result.Title = (string)Row["title"];
        Result.Desc = (string)Row["desc"];
        Result.Image = (string)Row["image"];

        return Result;
    }
    /// <summary>
    /// Holds two product id columns, product_id and product_id_stg, in ProductID and ProductID_STG,
    /// with Amount as an Int32.
    /// </summary>
    private VirtualCoinEntity ConvertToVirtualCoinEntity( DataRow Row )
    {
        VirtualCoinEntity Result = new VirtualCoinEntity();
        Result.Id = (int)Row["id"];
        Result.ProductType = (string)Row["product_type"];
        Result.ProductID = (string)Row["product_id"];
        Result.ProductID_STG = (string)Row["product_id_stg"];
        Result.Amount = (int)Row["amount"];
        Result.StartDate = (string)Row["start_date"];
        Result.EndDate = (string)Row["end_date"];
        Result.VersionIOS = (string)Row["version_ios"];
        Result.VersionAndroid = (string)Row["version_android"];

        return Result;
    }
    /// <summary>
    /// ItemId and Amount are Int32 cells, and the message, dates and versions are strings.
    /// </summary>
    private TotalCompEntity ConvertToTotalCompEntity(DataRow Row)
    {
        TotalCompEntity Result = new TotalCompEntity();
        Result.Id = (int)Row["id"];
        Result.ItemId = (int)Row["item_id"];
        Result.Amount = (int)Row["amount"];
        Result.Message = (string)Row["message"];
        Result.StartDate = (string)Row["start_date"];
        Result.EndDate = (string)Row["end_date"];
        Result.VersionIOS = (string)Row["version_ios"];
        Result.VersionAndroid = (string)Row["version_android"];

        return Result;
    }
    /// <summary>
    /// The app version and the per-platform resource versions are all read as strings.
    /// </summary>
    private ReleasedResourceEntity ConvertToReleasedResourceEntity(DataRow Row)
    {
        ReleasedResourceEntity Result = new ReleasedResourceEntity();
        Result.Id = (int)Row["id"];
        Result.AppVersion = (string)Row["app_version"];
        Result.AndroidResVersion = (string)Row["android_res_version"];
        Result.IOsResVersion = (string)Row["ios_res_version"];

        return Result;
    }
}
