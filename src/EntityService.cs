/*
 * Gives lookups into the master and player data held on GD.M. Integer-keyed tables are searched
 * linearly on each call. String-keyed tables are read from dictionaries that InitMasterDictCache
 * and InitPlayerDictCache build from the lists. Those dictionary getters need the matching Init
 * call first, because before that their field is null and ContainsKey throws. The dictionaries are
 * snapshots of list membership, so entries added to or removed from the lists later are not seen
 * until Init runs again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class EntityService
{
	//==================================================================
	// マスターデータのDictionaryキャッシュ
	//==================================================================
	Dictionary<string, PlayerItemEntity>  PlayerItemDict;
	/// <summary>
	/// These caches stay null until InitMasterDictCache assigns them.
	/// </summary>
	Dictionary<string, ItemEntity>        ItemDict;
    Dictionary<string, GimmickEnumEntity> GimmickEnumDict;
    Dictionary<string, TimeZoneEntity>    TimeZoneDict;
    Dictionary<string, TerrainEntity>     TerrainDict;
    Dictionary<string, ActivityEntity>    ActivityDict;
    Dictionary<string, AnimalEntity>      AnimalDict;
	Dictionary<string, StoryEntity>       StoryDict;
    Dictionary<string, SkillEffectEntity> SkillEffectDict;
    Dictionary<string, SkillActiveEntity> SkillActiveDict;
    Dictionary<string, EnemyAttackEntity> EnemyAttackDict;

    // WordMasterのキャッシュ
    public Dictionary<string, string> WordDict;
	// ParameterMasterのキャッシュ
	public Dictionary<string, float> ParameterDict;

	/// <summary>
	/// BallIdを渡してBallEntityもらう
	/// </summary>
	public BallEntity GetBallEntity(int BallId)
	{
		var entity = GD.M.BallList
			.Where(e => e.BallId == BallId)
			.FirstOrDefaultFromMaster<BallEntity>("ball", BallId);

		return entity;
	}

    /// <summary>
    /// PlayerBallIdを渡してPlayerBallEntityもらう
    /// </summary>
	public PlayerBallEntity GetPlayerBallEntity(int PlayerBallId)
	{
		var entity = GD.M.PlayerBallList
            .Where(e => e.Id == PlayerBallId)
            .FirstOrDefaultFromDB<PlayerBallEntity>("PlayerBallEntity", PlayerBallId);

		return entity;
	}

    /// <summary>
    /// BallMasterのIDバラを持ってるかどうかを調べる。
    /// </summary>
    public bool HasPlayerBallEntity(int BallId)
    {
        // 渡されたBallIdでのPlayerBallを探す。
        PlayerBallEntity playerballEntity = GD.M.PlayerBallList.Where(e => e.BallId == BallId).FirstOrDefault ();
        // Matches on BallId, the master id, rather than the player ball's own Id. It returns true
        // if any owned ball is of that kind.
        return playerballEntity != null;
    }

    /// <summary>
    /// PlayerBallEntityをセットする
    /// </summary>
    public void SetPlayerBallEntity(PlayerBallEntity PlayerBallEntity)
    {
        // Replaces the entry whose Id matches, keeping its position. If no entry matches, nothing
        // is added and the call does nothing.
        for (int i = 0; i < GD.M.PlayerBallList.Count; i++)
        {
            if (GD.M.PlayerBallList[i].Id == PlayerBallEntity.Id)
            {
                GD.M.PlayerBallList[i] = PlayerBallEntity;
                return;
            }
        }
    }

	/// <summary>
	/// EnemyIdを渡してEnemyEntityをもらう
	/// </summary>
	public EnemyEntity GetEnemyEntity(int EnemyId)
	{
		var entity = GD.M.EnemyList
			.Where(e => e.EnemyId == EnemyId)
			.FirstOrDefaultFromMaster<EnemyEntity>("enemy", EnemyId);

		return entity;
	}

	/// <summary>
	/// EnemyModeIdを渡してEnemyModeEntityをもらう
	/// </summary>
	public EnemyModeEntity GetEnemyModeEntity(int EnemyModeId)
	{
		var entity = GD.M.EnemyModeList
			.Where(e => e.EnemyModeId == EnemyModeId)
			.FirstOrDefaultFromMaster<EnemyModeEntity>("enemy_mode", EnemyModeId);

		return entity;
	}

	/// <summary>
	/// GimmickIdを渡してGimmickEntityをもらう
	/// </summary>
	public GimmickEntity GetGimmickEntity(int GimmickId)
	{
		var entity = GD.M.GimmickList
			.Where(e => e.GimmickId == GimmickId)
			.FirstOrDefaultFromMaster<GimmickEntity>("gimmick", GimmickId);

		return entity;
	}

	/// <summary>
	/// GimmickEffectIdを渡してGimmickEffectEntityをもらう
	/// </summary>
	public GimmickEffectEntity GetGimmickEffectEntity(int GimmickEffectId)
	{
		// Unlike the other lookups, First throws InvalidOperationException when no gimmick effect
		// has this id.
		var entity = GD.M.GimmickEffectList
			.Where(e => e.GimmickEffectId == GimmickEffectId)
			.First();

		return entity;
	}

	/// <summary>
	/// SkillEffectIdを渡してSkillEffectEntityをもらう
	/// </summary>
	public SkillEffectEntity GetSkillEffectEntity(string SkillEffectId)
    {
        // Every dictionary getter follows this pattern and returns null for an unknown key instead
        // of throwing KeyNotFoundException.
        if (!SkillEffectDict.ContainsKey(SkillEffectId))
            return null;

        return SkillEffectDict[SkillEffectId];
	}

	/// <summary>
	/// ActiveSkillEntityをもらう
	/// </summary>
	public SkillActiveEntity GetActiveSkill(string SkillActiveKey)
	{
        if (!SkillActiveDict.ContainsKey(SkillActiveKey))
            return null;

        return SkillActiveDict[SkillActiveKey];
	}

	/// <summary>
	/// カンマ区切りの複数SkillをList化して渡す
	/// 
	/// 204550,210250
	/// </summary>
	public List<SkillEffectEntity> GetSkillList(string SkillIds)
	{
		var arraySkill = SkillIds.CommaToArrayStr();
        // Ids with no cached entry become null elements rather than being dropped. The list length
        // always equals the number of comma-separated ids.
        var list = arraySkill.Select(id => this.GetSkillEffectEntity(id)).ToList();

		return list;
	}

	/// <summary>
	/// BallAllocationIdを渡してBallAllocationEntityをもらう
	/// </summary>
	public BallAllocationEntity GetBallAllocationEntity(int Rare)
	{
		// The value passed as Rare is compared against AllocationId.
		var entity = GD.M.BallAllocationList
			.Where(e => e.AllocationId == Rare)
			.FirstOrDefaultFromMaster<BallAllocationEntity>("ball_allocation", Rare);

		return entity;
	}

    /// <summary>
    /// ガチャ情報を取得
    /// </summary>
    public GachaEntity GetGachaInfo(int GachaId)
    {
        // Returns null when no gacha has this id.
        GachaEntity gachaInfo = GD.M.GachaList.Where(e => e.GachaId == GachaId).FirstOrDefault();

        return gachaInfo;
    }

    /// <summary>
    /// 現在表示されているガチャ情報をリストで返す
    /// </summary>
    public List<GachaEntity> GetCurrentGachaList()
    {
        // The time is taken once, so every gacha is judged against the same moment.
        var now = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());

        var list =
            GD.M.GachaList.FindAll(e => GRUtil.IsUnlock(e, now));

        // Sorts ascending by DisplayOrder. List.Sort is not stable, so gachas with equal
        // DisplayOrder have no guaranteed relative order.
        list.Sort((a, b) =>
            {
                return a.DisplayOrder - b.DisplayOrder;
            });

        return list;
    }

    /// <summary>
    /// 現在表示されているプレミア交換所リストを返す。
    /// </summary>
    public List<GachaEntity> GetCurrentPremiereGachaList()
    {
        var now = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());

        // Same unlock rule as GetCurrentGachaList, but only Premiere-type gachas are kept.
        var list =
            GD.M.GachaList.FindAll(e => GRUtil.IsUnlock(e, now)
                && e.Type == GachaKey.Premiere);

        list.Sort((a, b) =>
            {
                return a.DisplayOrder - b.DisplayOrder;
            });

        return list;
    }

    /// <summary>
    /// ガチャ詳細情報を取得
    /// </summary>
    public List<GachaDetailEntity> GetGachaDetailList(int GachaId)
    {
        // FindAll returns a new list, which is empty when nothing matches.
        return GD.M.GachaDetailList.FindAll(e => e.GachaId == GachaId);
    }

	/// <summary>
	/// プレイヤー経済アイテム情報をKeyから取得
	/// </summary>
	public PlayerItemEntity GetPlayerItemEntity(string Key)
	{
		// This cache is filled by InitPlayerDictCache, not by InitMasterDictCache.
		if (!PlayerItemDict.ContainsKey(Key))
			return null;

		return PlayerItemDict[Key];
	}

	/// <summary>
	/// 経済アイテム情報をKeyから取得
	/// </summary>
	public ItemEntity GetItemEntity(string Key)
	{
		if (!ItemDict.ContainsKey(Key))
			return null;

		// The flag is set only when the key is found. The int overload below never sets it.
		GD.M.PlayerItemList.AccessedAfterSave = true;

		return ItemDict[Key];
	}

    /// <summary>
    /// アイテム情報をItemIdから取得
    /// </summary>
    public ItemEntity GetItemEntity(int ItemId)
	{
        // Scans ItemList directly, so it works before the caches exist. It returns null when no
        // item has this id.
        ItemEntity itemEntity = GD.M.ItemList.Where(e => e.ItemId == ItemId).FirstOrDefault();
		return itemEntity;
	}


	/// <summary>
	/// ステージギミックEnum情報をKeyから取得
	/// </summary>
	public GimmickEnumEntity GetGimmickEnumEntity(string Key)
	{
		if (!GimmickEnumDict.ContainsKey(Key))
			return null;

		return GimmickEnumDict[Key];
	}

	/// <summary>
	/// TimeZone情報をKeyから取得
	/// </summary>
	public TimeZoneEntity GetTimeZoneEntity(string Key)
	{
		if (!TimeZoneDict.ContainsKey(Key))
			return null;

		return TimeZoneDict[Key];
	}

	/// <summary>
	/// Terrain情報をKeyから取得
	/// </summary>
	public TerrainEntity GetTerrainEntity(string Key)
	{
		if (!TerrainDict.ContainsKey(Key))
			return null;

		return TerrainDict[Key];
	}

	/// <summary>
	/// Activity情報をKeyから取得
	/// </summary>
	public ActivityEntity GetActivityEntity(string Key)
	{
		if (!ActivityDict.ContainsKey(Key))
			return null;

		return ActivityDict[Key];
	}

	/// <summary>
	/// Animal情報をKeyから取得
	/// </summary>
	public AnimalEntity GetAnimalEntity(string Key)
	{
		if (!AnimalDict.ContainsKey(Key))
			return null;

		return AnimalDict[Key];
	}

	/// <summary>
	/// Keyに該当するAnimal情報があるか
	/// </summary>
	public bool IsExistAnimalEntity(string Key)
	{
		return AnimalDict.ContainsKey(Key);
	}

	/// <summary>
	/// ステージ情報を取得
	/// </summary>
	public StageEntity GetStageEntity(int StageId, StageType Type = StageType.Normal)
	{
		StageEntity entity = null;

		// Event stages come from a separate list, and that table name is passed to
		// FirstOrDefaultFromMaster. The EventStageEntity result is stored through its StageEntity
		// base type.
		if (Type == StageType.Event)
			entity = GD.M.EventStageList
				.Where(e => e.StageId == StageId)
				.FirstOrDefaultFromMaster<EventStageEntity>("event_stage", StageId);
		else
			entity = GD.M.StageList
				.Where(e => e.StageId == StageId)
				.FirstOrDefaultFromMaster<StageEntity>("stage", StageId);

		return entity;
	}

	/// <summary>
	/// ストーリー情報をKeyから取得
	/// </summary>
	public StoryEntity GetStoryEntity(string Key)
	{
		if (!StoryDict.ContainsKey(Key))
			return null;

		return StoryDict[Key];
	}

    /// <summary>
    /// キーからエネミー攻撃情報を取得
    /// </summary>
    public EnemyAttackEntity GetEnemyAttackEntity(string Key)
    {
        if (!EnemyAttackDict.ContainsKey(Key))
            return null;

        return EnemyAttackDict[Key];
    }

	/// <summary>
	/// チュートリアル情報を取得
	/// </summary>
	public TutorialEntity GetTutorialEntity(int Id)
	{
		var entity = GD.M.TutorialList
			.Where(e => e.Id == Id)
			.FirstOrDefaultFromMaster<TutorialEntity>("tutorial", Id);

		return entity;
	}
    /// <summary>
    /// AdZoneからPlayerVideoEntityを取得
    /// </summary>
    public PlayerVideoEntity GetPlayerVideoEntity(AdZone Zone)
    {
        // The zone's integer value is passed as the id, alongside the table name.
        var entity = GD.M.PlayerVideoList
         .Where(e => e.VideoType == Zone)
         .FirstOrDefaultFromDB<PlayerVideoEntity>("PlayerVideoEntity", (int)Zone);

        return entity;
    }

    /// <summary>
    /// Compensationから該当するレコードがあればtrue
    /// </summary>
    public bool HasPlayerPrivateCompEntity(int CompensationId)
    {
        return GD.M.PlayerPrivateCompList
            .Any(e => e.CompensationId == CompensationId);
    }

	/// <summary>
	/// マスターデータのDictionaryキャッシュ
	/// </summary>
	public void InitMasterDictCache()
	{
		// Add throws ArgumentException on a duplicate Keyword, so two words with the same key stop
		// initialisation. Every other cache below uses the indexer, where a later duplicate
		// silently overwrites an earlier one.
		WordDict = new Dictionary<string, string>();
		foreach(var i in GD.M.WordList)
		{
			WordDict.Add(i.Keyword, i.Text);
		}

		ParameterDict = new Dictionary<string, float>();
		foreach(var i in GD.M.ParameterList)
		{
			ParameterDict[i.Keyword] = i.Number;
		}

		ItemDict = new Dictionary<string, ItemEntity>();
		foreach(var i in GD.M.ItemList)
		{
			ItemDict[i.ItemKey] = i;
		}

		GimmickEnumDict = new Dictionary<string, GimmickEnumEntity>();
		foreach(var i in GD.M.GimmickEnumList)
		{
			GimmickEnumDict[i.Key] = i;
		}

		TimeZoneDict = new Dictionary<string, TimeZoneEntity>();
		foreach(var i in GD.M.TimeZoneList)
		{
			TimeZoneDict[i.Key] = i;
		}

		TerrainDict = new Dictionary<string, TerrainEntity>();
		foreach(var i in GD.M.TerrainList)
		{
			TerrainDict[i.Key] = i;
		}

		ActivityDict = new Dictionary<string, ActivityEntity>();
		foreach(var i in GD.M.ActivityList)
		{
			ActivityDict[i.Key] = i;
		}

		AnimalDict = new Dictionary<string, AnimalEntity>();
		foreach(var i in GD.M.AnimalList)
		{
			AnimalDict[i.Key] = i;
		}

		StoryDict = new Dictionary<string, StoryEntity>();
		foreach(var i in GD.M.StoryList)
		{
			StoryDict[i.Key] = i;
		}

        SkillEffectDict = new Dictionary<string, SkillEffectEntity>();
        foreach (var i in GD.M.SkillEffectList)
        {
            SkillEffectDict[i.SkillEffectId] = i;
        }

        SkillActiveDict = new Dictionary<string, SkillActiveEntity>();
        foreach (var i in GD.M.SkillActiveList)
        {
            SkillActiveDict[i.SkillActiveKey] = i;
        }

        EnemyAttackDict = new Dictionary<string, EnemyAttackEntity>();
        foreach (var i in GD.M.EnemyAttackList)
        {
            EnemyAttackDict[i.EnemyAttackId] = i;
        }
    }

	/// <summary>
	/// プレイヤーマスターデータのDictionaryキャッシュ
	/// </summary>
	public void InitPlayerDictCache()
	{
		// Kept separate from the master caches so it can be built once PlayerItemList is loaded.
		// Like them, it is a snapshot of which items exist.
		PlayerItemDict = new Dictionary<string, PlayerItemEntity>();
		foreach(var i in GD.M.PlayerItemList)
		{
			PlayerItemDict[i.ItemKey] = i;
		}
	}
}
