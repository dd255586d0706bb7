/*
 * Manages the player's current party of balls and the ball table shown for a scene. Party
 * membership is stored as id arrays in GD.M.PlayerPartyList, indexed by the player's PartyIndex,
 * and most lookups resolve those ids to PlayerBallEntity through SVC.Entity. The table list is
 * built by sorting a copy of GD.M.PlayerBallList and then filtering it with bit masks from a
 * PlayerSortEntity. UpdateRecommendParty scores every owned ball, reorders them by the chosen
 * stat, and writes the top four into the current party through ChangeParty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PartyService
{
	// Properties -----
	public int PartyIndex { get { return GD.M.PlayerEntity.Value.PartyIndex; } }
	public PlayerBallEntity SelectBall { get; set; } = null;

	// Methods -----
	public void ChangeParty(int Index, int Id, bool ShouldCountForAnalytics = true)
	{
		// Writes the ball id into slot Index of the current party; Index must be within that
		// party's slots.
		GD.M.PlayerPartyList[PartyIndex][Index] = Id;
		
		if ( ShouldCountForAnalytics )
		{
			SVC.Ana.IncreaseAnalyticsCount( AnalyticsService.CountType.ChangeParty, 1 );
		}
	}
	/// <summary>
	/// Returns -1 when no ball is selected, otherwise the slot that holds the selected ball.
	/// </summary>
	public int GetPartyIndexFromSelectBall() { return SelectBall == null ? -1 : GetPartyIndexFromPlayerBallEntity(SelectBall); }
	public int GetPartyIndexFromPlayerBallEntity(PlayerBallEntity Entity)
	{
		// Pairs each id with its slot position and returns the first matching slot; First throws
		// InvalidOperationException when the ball is not in the current party.
		return GD.M.PlayerPartyList[PartyIndex].GetBallIdArray().Select((p, i) => new { p, i }).Where(party => party.p == Entity.Id).Select(party => party.i).First();
	}
	public PlayerBallEntity GetPlayerBallEntityFromParty(int PartyIndex, int Index)
	{
		int id = GD.M.PlayerPartyList[PartyIndex].GetBallIdArray()[Index];
		return SVC.Entity.GetPlayerBallEntity(id);
	}
	public BallEntity GetBallEntityFromParty(int Index)
	{
		PlayerBallEntity playerBallEntity = this.GetPlayerBallEntityFromParty(PartyIndex, Index);
		return playerBallEntity.GetBallEntity();
	}
	public List<PlayerBallEntity> GetPlayerBallListFromParty()
	{
		List<PlayerBallEntity> list = new List<PlayerBallEntity>();
		// Returns MaxPartyBallCount entries, one per slot in slot order, all from the current
		// party.
		for ( int i = 0 ; i < GlobalParameter.MaxPartyBallCount ; i++ )
		{
			list.Add(GetPlayerBallEntityFromParty(PartyIndex, i));
		}
		return list;
	}
	public bool IsParty(int PlayerBallId) { return GD.M.PlayerPartyList[PartyIndex].GetBallIdArray().Any(id => id == PlayerBallId); }
	/// <summary>
	/// Checks every party, not only the current one.
	/// </summary>
	public bool IsInAnyParty(int PlayerBallIndex) { return GD.M.PlayerPartyList.Any(party => party.GetBallIdArray().Any(ballIndex => ballIndex == PlayerBallIndex)); }
	public void RemoveBallFromParty(int Index)
	{
		if ( Index < GD.M.PlayerPartyList.Count )
		{
			GD.M.PlayerPartyList.RemoveAt(Index);
		}
	}
	public int GetSumHp()
	{
		// The index projection is used only to look up each slot again through
		// GetPlayerBallEntityFromParty, so the result is the Hp total of the balls in the current
		// party.
		int sum = GD.M.PlayerPartyList[PartyIndex].GetBallIdArray()
			  .Select((p, i) => new { p, i }).Select(p => GetPlayerBallEntityFromParty(PartyIndex, p.i)).Sum(b => b.Hp);
		return sum;
	}
	public int GetMaxBallCount() { return (int)GM.I.GetParam("player_max_ball_count"); }
	public List<PlayerBallEntity> GetTableBallList(PlayerSortEntity SortEntity)
	{
		// Copies the list so that sorting and filtering never reorder GD.M.PlayerBallList itself.
		List<PlayerBallEntity> result = GD.M.PlayerBallList.ToList();
		result = GetSortBallList(result, SortEntity);
		result = GetFilterBallList(result, SortEntity);
		return result;
	}
	private List<PlayerBallEntity> GetSortBallList(List<PlayerBallEntity> BallList, PlayerSortEntity SortEntity)
	{
		switch ( SortEntity.SortType )
		{
			case SortType.Animal:    return BallList.OrderBy(e => { var key = e.GetBallEntity().GetCharaEntity().AnimalKey; return SVC.Entity.GetAnimalEntity(key).Id; }).ToList();
			case SortType.Rare:        return BallList.OrderByDescending(e => e.GetBallEntity().Rare).ToList();
			case SortType.Toppa:    return BallList.OrderByDescending(e => e.Toppa).ToList();
			case SortType.Hp:        return BallList.OrderByDescending(e => e.Hp).ToList();
			case SortType.Attack:    return BallList.OrderByDescending(e => e.Attack).ToList();
			case SortType.Speed:    return BallList.OrderByDescending(e => e.Speed).ToList();
			case SortType.Weight:    return BallList.OrderByDescending(e => e.Weight).ToList();
			case SortType.Luck:        return BallList.OrderByDescending(e => e.Luck).ToList();
			// Keeps the stored order of PlayerBallList.
			case SortType.Get:        return BallList;
			case SortType.Level:    return BallList.OrderByDescending(e => e.Level).ToList();
			default:                return null;
		}
	}
	private List<PlayerBallEntity> GetFilterBallList(List<PlayerBallEntity> BallList, PlayerSortEntity SortEntity)
	{
		// Enum.GetValues returns the FlagTypes values sorted by value, so flagList[n] is the n-th
		// smallest flag; a rarity, animal id, terrain id or time zone id is used directly as that
		// position.
		Array flagTypes = Enum.GetValues(typeof(FlagTypes));
		List<FlagTypes> flagList = flagTypes.OfType<FlagTypes>().ToList();
		// A filter of 0 passes every ball; otherwise a ball passes when its flag is set in the
		// mask. For example, a ball with Rare 2 passes if the mask contains flagList[2].
		return BallList.Where(e => SortEntity.FilterRare == 0 || ((FlagTypes)SortEntity.FilterRare).HasFlag(flagList[e.GetBallEntity().Rare]))
						.Where(e => 
						{
							if ( 0 == SortEntity.FilterAnimal ) return true;
							string[] animalKeys = GRUtil.CommaToArrayStr(e.GetBallEntity().GetCharaEntity().AnimalKey);
							// A ball with several comma-separated animal keys passes when any one
							// of their ids is in the mask.
							return animalKeys.Select(key => SVC.Entity.GetAnimalEntity(key).Id).Any(id => ((FlagTypes)SortEntity.FilterAnimal).HasFlag(flagList[id]));
						})
						.Where(e =>
						{
							if ( 0 == SortEntity.FilterTerrain ) return true;
							string[] terrainKeys = GRUtil.CommaToArrayStr(e.GetBallEntity().GetCharaEntity().StrongTerrainKeys);
							return terrainKeys.Select(key => SVC.Entity.GetTerrainEntity(key).Id).Any(id => ((FlagTypes)SortEntity.FilterTerrain).HasFlag(flagList[id]));
						})
						.Where(e =>
						{
							if ( 0 == SortEntity.FilterTimeOfDay ) return true;
							string[] timeZoneKeys = GRUtil.CommaToArrayStr(e.GetBallEntity().GetCharaEntity().TimeZoneKeys);
							return timeZoneKeys.Select(key => SVC.Entity.GetTimeZoneEntity(key).Id).Any(id => ((FlagTypes)SortEntity.FilterTimeOfDay).HasFlag(flagList[id]));
						}).ToList();
	}
	public bool IsFilterForBallTable(PlayerSortEntity SortEntity)
	{
		// FilterItem counts here even though GetFilterBallList does not filter on it.
		if ( SortEntity.FilterRare != 0 || SortEntity.FilterAnimal != 0 || SortEntity.FilterTerrain != 0 || SortEntity.FilterTimeOfDay != 0 || SortEntity.FilterItem != 0 )
			return true;
		else
			return false;
	}
	/// <summary>
	/// Picks the saved sort settings for this scene; FirstOrDefaultFromDB is given the entity name
	/// and the scene id as arguments.
	/// </summary>
	public PlayerSortEntity GetSortEntityFromSceneType(GRSceneManager.MainScene SceneType) { return GD.M.PlayerSortList.Where(entity => entity.SceneType == SceneType).FirstOrDefaultFromDB("PlayerSortEntity", (int)SceneType); }
	public void UpdateRecommendParty(PlayerSortEntity SortEntity)
	{
		// Balls are ordered by score first and then by the stat sort below. LINQ ordering is
		// stable, so balls with an equal stat keep their score order, and sort types not listed
		// leave the pure score order.
		List<PlayerBallEntity> scoreList = GD.M.PlayerBallList.OrderByDescending(e => GetBallScore(e, SortEntity.FilterTimeOfDay, SortEntity.FilterTerrain)).ToList();
		switch ( SortEntity.SortType )
		{
			case SortType.Hp:    scoreList = scoreList.OrderByDescending(e => e.Hp).ToList();        break;
			case SortType.Attack:    scoreList = scoreList.OrderByDescending(e => e.Attack).ToList();    break;
			case SortType.Speed:    scoreList = scoreList.OrderByDescending(e => e.Speed).ToList();        break;
			case SortType.Weight:    scoreList = scoreList.OrderByDescending(e => e.Weight).ToList();    break;
			case SortType.Luck:    scoreList = scoreList.OrderByDescending(e => e.Luck).ToList();        break;
			case SortType.Level:    scoreList = scoreList.OrderByDescending(e => e.Level).ToList();        break;
		}
		// Needs at least four owned balls, or indexing scoreList throws. Only the last write
		// counts for analytics, so one recommendation is counted once.
		ChangeParty(0, scoreList[0].Id, false);
		ChangeParty(1, scoreList[1].Id, false);
		ChangeParty(2, scoreList[2].Id, false);
		ChangeParty(3, scoreList[3].Id, true);
	}
	private float GetBallScore(PlayerBallEntity Entity, int FilterTimeOfDay, int FilterTerrain)
	{
		BallEntity ballEntity		= Entity.GetBallEntity();
		int[] timeZoneIds		= GRUtil.CommaToArrayStr(ballEntity.GetCharaEntity().TimeZoneKeys)		.Select(key => SVC.Entity.GetTimeZoneEntity(key).Id)		.ToArray();
		int[] terrainIds			= GRUtil.CommaToArrayStr(ballEntity.GetCharaEntity().StrongTerrainKeys)	.Select(key => SVC.Entity.GetTerrainEntity(key).Id)		.ToArray();
		bool isContainTimeZone	= GRUtil.IsContainFlag(FilterTimeOfDay, timeZoneIds);
		bool isContainTerrain	= GRUtil.IsContainFlag(FilterTerrain, terrainIds);
		// A factor applies only when the ball's time zones or terrains match the filter mask;
		// otherwise it is 1.
		float timeZoneFacotr	= isContainTimeZone ? GM.I.GetParam("time_zone_factor") : 1;
		float terraintFactor	= isContainTerrain ? GM.I.GetParam("terrain_factor") : 1;
		// A terrain match boosts Hp and a time zone match boosts Attack, while Speed takes
		// neither. For example, Hp 100 with terrain_factor 1.5 and recommend_hp_factor 2 gives
		// 300.
		float resultHp			= Entity.Hp * terraintFactor * GM.I.GetParam("recommend_hp_factor");
		float resultAttack		= Entity.Attack *timeZoneFacotr * GM.I.GetParam("recommend_attack_factor");
		float resultSpeed		= Entity.Speed * GM.I.GetParam("recommend_speed_factor");
		float resultScore		= resultHp + resultAttack + resultSpeed;
		return resultScore;
	}
}
