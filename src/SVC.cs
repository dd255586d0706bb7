/*
 * Static shortcuts to the game's services: each property returns the object again on every access,
 * without caching. Most read a service property of the GRGameManager singleton, so they need that
 * manager to exist. Share, Ad, Event, EventPrepare and Tutorial come from their own singleton
 * Instance instead.
 */
using UnityEngine;

/// <summary>
/// SVCはServiceManangerとして利用
/// クラス名が長いので変数でショートカットできるようにするためのクラス
/// </summary>
public class SVC
{
	// 共通サービス
	public static CommonService Common
	{
		// Read through GRGameManager.Instance at each call; the reference returned is whatever the
		// manager holds at that moment.
		get { return GRGameManager.Instance.CommonService; }
	}

	public static ShareService Share
	{
		// Taken from ShareService's own singleton rather than from the game manager.
		get { return ShareService.Instance; }
	}

	public static AdService Ad
	{
		get { return AdService.Instance; }
	}

	public static PurchaseService Purchase
	{
		get { return GRGameManager.Instance.PurchaseService; }
	}

	public static PushService Push
	{
		get { return GRGameManager.Instance.PushService; }
	}

	// ゲーム用ステータスサービス
	public static CommonStatusService CStatus
	{
		get { return GRGameManager.Instance.CommonStatusService; }
	}

	// エンティティ
	public static EntityService Entity
	{
		get { return GRGameManager.Instance.EntityService; }
	}

	// ステージ
	public static StageService Stage
	{
		get { return GRGameManager.Instance.StageService; }
	}

	// クエスト
	public static QuestService Quest
	{
		get { return GRGameManager.Instance.QuestService; }
	}

	// ストーリー
	public static StoryService Story
	{
		get { return GRGameManager.Instance.StoryService; }
	}

	// ブロック
	public static BlockManager Block
	{
		// Returns a BlockManager, not a service class, through the same game manager path.
		get { return GRGameManager.Instance.BlockManager; }
	}

	// パーティー
	public static PartyService Party
	{
		get { return GRGameManager.Instance.PartyService; }
	}

	// ボール
	public static BallService Ball
	{
		get { return GRGameManager.Instance.BallService; }
	}

	// 敵
	public static EnemyService Enemy
	{
		get { return GRGameManager.Instance.EnemyService; }
	}

	// スキル
	public static SkillService Skill
	{
		get { return GRGameManager.Instance.SkillService; }
	}

	// 強化
	public static EnhanceService Enhance
	{
		get { return GRGameManager.Instance.EnhanceService; }
	}

	// ガチャ
	public static GachaService Gacha
	{
		get { return GRGameManager.Instance.GachaService; }
	}

	// イベント
	public static EventService Event
	{
		// Event, EventPrepare and Tutorial likewise bypass GRGameManager and use their own
		// Instance.
		get { return EventService.Instance; }
	}

	//イベント引き継ぎデータ
	public static EventPrepareService EventPrepare
	{
		get { return EventPrepareService.Instance; }
	}

	// チュートリアル
	public static TutorialService Tutorial
	{
		get { return TutorialService.Instance; }
	}

	// 分析用サービス
	public static AnalyticsService Ana
	{
		get { return GRGameManager.Instance.AnalyticsService; }
	}

	//ギミックサービス
	public static GimmickService Gimmick
	{
		get { return GRGameManager.Instance.GimmickService; }
	}

	//アイテムサービス
	public static ItemService Item
	{
		// Item and Reward are the services through which the debug menu grants items and rewards.
		get { return GRGameManager.Instance.ItemService; }
	}

    // 報酬サービス
    public static RewardService Reward
    {
        get { return GRGameManager.Instance.RewardService; }
    }

	// ヘルプサービス
	public static HelpService Help
	{
		get { return GRGameManager.Instance.HelpService; }
	}

	// お知らせサービス
	public static AnnounceService Announce
	{
		get { return GRGameManager.Instance.AnnounceService; }
	}

	// サーバーサービス
	public static ServerService Server
	{
		get { return GRGameManager.Instance.ServerService; }
	}

	// 通知サービス
	public static NotiService Noti
	{
		get { return GRGameManager.Instance.NotiService; }
	}

	// 補填サービス
	public static CompensationService Compensation
	{
		get { return GRGameManager.Instance.CompensationService; }
	}
}
