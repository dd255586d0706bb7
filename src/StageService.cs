/*
 * Reads and updates stage and area progress, switching between normal and event data through
 * StageTypeValue. Master lists come from GD.M, and player records are filtered by Type, so most
 * lookups change meaning with StageTypeValue and callers must set it first. Progression is a
 * chain: a stage or area unlocks the one whose ReleaseConditionId equals its id. Unlocking moves
 * Lock records to New, while clearing sets Clear and bumps ClearCount. Loop stages instead relock
 * a whole area and reopen the stage after the given one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class StageService
{
	public StageType StageTypeValue { get; set; }
	public PlayerAreaEntity GetPlayerAreaFromArea(AreaEntity AreaEntity)
	{
		return GetPlayerArea(AreaEntity.AreaId);
	}

	public PlayerStageEntity GetPlayerStageFromStage(StageEntity StageEntity)
	{
		return GetPlayerStage(StageEntity.StageId);
	}

	/// <summary> エリア内でのステージのindex </summary>
	public int GetStageIndex(StageEntity StageEntity)
	{
		var areaStageList = GetStageList().Where(e => e.AreaId == StageEntity.AreaId).ToList();
		// Counts the position among the area's non-Scenario stages in master-list order: with
		// stages A, Scenario B and C, stage C gets 1. First throws if the stage is a Scenario or
		// not in the area.
		var index = areaStageList.Where(stage => stage.Type != "Scenario")
			.Select((p, i) => new { Content = p, Index = i })
			.Where(stage => stage.Content.StageId == StageEntity.StageId)
			.Select(stage => stage.Index).First();
		return index;
	}

	/// <summary>
	/// ストーリー画面で使用 : エリアごとの先頭Index番数のresultを配列リストで返す
	/// </summary>
	public List<PlayerStageEntity> GetFirstStageList()
	{
		// 結果を格納する
		List<PlayerStageEntity> resultStageList = new List<PlayerStageEntity>();
		// プレイヤーのステージを索引
		List<PlayerStageEntity> playerStageList = GetPlayerStageList(StageType.Normal);
		// プレイヤーのイベントを索引
		List<PlayerStageEntity> playerEventList = GetPlayerStageList(StageType.Event);

		// インデックスが＝0のindex番号を取る(5の割り合い)
		var playerStages = playerStageList.Select((p, i) => new { Content = p, Index = i })
				.Where(e => e.Index % 5 == 0)
				.Select(e => e.Content)
				.ToList();
		// インデックスが＝0のindex番号を取る(3の割り合い)
		var playerEvents = playerEventList.Select((p, i) => new { Content = p, Index = i })
			.Where(e => e.Index % 3 == 0)
			.Select(e => e.Content)
			.ToList();

		// resultの形になるよう、結果を入れる
		resultStageList.AddRange(playerStages);
		// Normal picks (indices 0, 5, 10 and so on of the player list, so 12 stages give 3) come
		// before event picks (indices 0, 3, 6 and so on). Both types are given explicitly, so
		// StageTypeValue does not matter here.
		resultStageList.AddRange(playerEvents);

		return resultStageList;
	}

	/// <summary>
	/// エリアの「New」バッジを削除
	/// </summary>
	public void DeleteNewBadgeForArea(int areaId)
	{
		PlayerAreaEntity PlayerAreaEntity = GetPlayerArea(areaId);

		// New状態なら通常に変更
		if (PlayerAreaEntity.State == StageState.New)
		{
			// Other states, such as Clear or Lock, are left as they are.
			PlayerAreaEntity.State = StageState.Normal;
		}
	}

	/// <summary>
	/// ステージの「New」バッジを削除
	/// </summary>
	public void DeleteNewBadgeForStage(int stageId)
	{
		StageEntity stage = GetStage(stageId);
		PlayerStageEntity PlayerStageEntity = GetPlayerStageFromStage(stage);

		// New状態なら通常に変更
		if (PlayerStageEntity.State == StageState.New)
		{
			PlayerStageEntity.State = StageState.Normal;
		}
	}


	/// <summary>
	/// 次のステージを解放する
	/// </summary>
	public void UnLockNextStage(int AreaId, int StageId)
	{
		// ----
		// ステージをクリア状態にする
		// 解放数を上げる
		// プレイヤーステージを取得
		StageEntity ClearStage = GetStage(StageId);
		// The clear count rises on every call, replays included.
		PlayerStageEntity ClearStageData = GetPlayerStageFromStage(ClearStage);
		// 現在ステージをクリアに変更
		ClearStageData.State = StageState.Clear;
		// クリア済みの数のプレイヤーステージを + 1
		ClearStageData.ClearCount++;

		// ----
		// 解放するステージを取得
		StageEntity UnlockStage = GetNextStage(StageId);
		// 次のステージがなければ処理を終わる
		if (UnlockStage == null)
		{
			return;
		}
		// 解除したステージ情報を取得
		PlayerStageEntity UnlockStageData = GetPlayerStageFromStage(UnlockStage);
		// 開放ステージが「Lock」状態であれば解除状態に更新
		if (UnlockStageData.State == StageState.Lock)
		{
			// Only a locked stage changes, so an already New or Clear one keeps its state.
			UnlockStageData.State = StageState.New;
		}

		// -----
		// 次のステージが別のエリアならエリアを解放
		// 解除したステージが同じエリアならここで処理終了
		if (UnlockStageData.AreaId == AreaId)
		{
			// A next stage in the same area ends here, so area states change only when the chain
			// crosses into another area.
			return;
		}

		// -----
		// 次のエリアを取得
		AreaEntity UnlockArea = GetNextArea(AreaId);
		// 次のエリアがなければ処理を終わる
		if (UnlockArea == null)
		{
			// With no next area, the current area is not marked Clear either.
			return;
		}
		// クリア中のエリアデータを取得
		PlayerAreaEntity ClearAreaData = GetPlayerArea(AreaId);
		// エリアをクリア済みにする
		ClearAreaData.State = StageState.Clear;
		// 次のエリアを解放する
		PlayerAreaEntity UnlockAreaData = GetPlayerArea(UnlockArea.AreaId);
		if (UnlockAreaData.State == StageState.Lock)
		{
			UnlockAreaData.State = StageState.New;
		}
	}

	/// <summary>
	/// ループフラグが入っているステージを通過したタイミングで
	/// エリアのステージをすべてロックして1に戻して解放する
	/// </summary>
	public void UnlockLoopStage(int AreaId, int StageId)
	{
		// 同じエリアのステージを取得
		List<PlayerStageEntity> AreaStageList = GetSameAreaStageList(AreaId);
		// Lockにしていく
		for (int i = 0; i < AreaStageList.Count; i++)
		{
			// Every stage in the area, cleared ones included, goes back to Lock before one is
			// reopened.
			AreaStageList[i].State = StageState.Lock;
		}

		// 次の開放するステージを取得 (ここでNewにして終わり)
		GetNextStageByLoop(AreaId, StageId).State = StageState.New;
	}

	private PlayerStageEntity GetNextStageByLoop(int AreaId, int StageId)
	{
		List<PlayerStageEntity> AreaStageList = GetSameAreaStageList(AreaId);

		// This is the default when the given stage is last or not found, which makes the loop wrap
		// to the area's first stage; an empty area throws here.
		PlayerStageEntity NextUnlockStage = AreaStageList[0];

		bool CurrentFlag = false;
		for (int i = 0; i < AreaStageList.Count; i++)
		{
			if (CurrentFlag) // 直前のステージがフラグON
			{
				// Picks the record right after the matching one: for s1, s2, s3 and the StageId of
				// s2 it returns s3, and for s3 it returns s1 through the default.
				NextUnlockStage = AreaStageList[i];
				break;
			}
			// The lookup is done with the current StageTypeValue.
			StageEntity Stage = SVC.Entity.GetStageEntity(AreaStageList[i].PlayerStageId, StageTypeValue);

			int AreaStageId = Stage.StageId;
			if (AreaStageId == StageId)
			{
				if (AreaStageList.Count >= i + 1)
				{
					CurrentFlag = true;
				}
			}
		}
		return NextUnlockStage;
	}

	/// <summary>
	/// 指定したエリアのステージを全て取ってくる
	/// </summary>
	public List<PlayerStageEntity> GetSameAreaStageList(int AreaId)
	{
		// 解放状態にするステージを取得
		return GetPlayerStageList(StageType.None)
			.Where(e => e.AreaId == AreaId)
			.ToList();
	}

	/// <summary>
	/// エリア内でLock以外があるか
	/// </summary>
	public bool IsReleaseAnyStage(int AreaId)
	{
		List<PlayerStageEntity> Stages = GetSameAreaStageList(AreaId);
		foreach (var Stage in Stages)
		{
			if (Stage.State != StageState.Lock)
			{
				return true;
			}
		}
		// An area with no player stages counts as not released.
		return false;
	}

	/// <summary>
	/// 指定したエリアのクリアした数を上げる
	/// </summary>
	public void UpdateClearCount(int AreaId, int StageId)
	{
		// 最後のステージかチェック
		if (!IsLastStage(AreaId, StageId))
		{
			// ClearCount rises only when StageId ends its area, as judged by IsLastStage.
			return;
		}

		// エリアを取得して ClearCount を増やす
		GetPlayerArea(AreaId).ClearCount++;
	}

	/// <summary>
	/// 指定したステージがエリアの最終ステージかどうか
	/// </summary>
	public bool IsLastStage(int AreaId, int StageId)
	{
		// 次のステージがなければ終了扱いなので true
		StageEntity NextStage = GetNextStage(StageId);
		if (NextStage == null)
		{
			// No stage names this one as its release condition, so the chain ends.
			return true;
		}

		// IDが違ったら終了扱い
		if (NextStage.AreaId != AreaId)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 次のステージを取得する
	/// </summary>
	public StageEntity GetNextStage(int stageId)
	{
        // List.Find returns null when nothing matches, which UnLockNextStage and IsLastStage treat
        // as the end of the chain.
        return GetStageList().Find(stage => stage.ReleaseConditionId == stageId);
	}


	/// <summary>
	/// 次のエリアを取得する
	/// </summary>
	public AreaEntity GetNextArea(int areaId)
	{
        // Searches GD.M.AreaList through GetAreaList, which ignores StageTypeValue, unlike
        // GetStageList.
        return GetAreaList().Find(area => area.ReleaseConditionId == areaId);
	}

	/// <summary>
	/// エリアのデータを取得する
	/// </summary>
	public List<AreaJsonEntity> GetAreaJsonList()
	{
		if (StageTypeValue == StageType.Event)
		{
			// The event branch builds a new list on each call; the normal branch returns the
			// shared master list itself.
			return GD.M.EventAreaJsonList.Select(e => (AreaJsonEntity)e).ToList();
		}
		else
		{
			return GD.M.AreaJsonList;
		}
	}

	/// <summary>
	/// エリアのデータを取得する
	/// </summary>
	public List<AreaEntity> GetAreaList()
	{
		return GD.M.AreaList;
	}

	public AreaDTO GetAreaInfo(int AreaId)
	{
		// AreaDTO is a struct, since its fields are set without construction; both branches set
		// all three fields.
		AreaDTO result;

		if (StageTypeValue == StageType.Event)
		{
			var entity = GD.M.EventList.Where(e => e.AreaId == AreaId).FirstOrDefaultFromMaster(EventEntity.TableName, AreaId);
			result.AreaId = entity.AreaId;
			// For events, Type comes from EventType.
			result.Type = entity.EventType;
			result.BgImage = entity.BgImage;
		}
		else
		{
			var entity = GD.M.AreaList.Where(e => e.AreaId == AreaId).FirstOrDefaultFromMaster(AreaEntity.TableName, AreaId);
			result.AreaId = entity.AreaId;
			result.Type = entity.Type;
			result.BgImage = entity.BgImage;
		}

		return result;
	}

	/// <summary>
	/// ステージのデータを取得する
	/// </summary>
	public List<StageEntity> GetStageList()
	{
		if (StageTypeValue == StageType.Event)
		{
			return GD.M.EventStageList.Select(e => (StageEntity)e).ToList();
		}
		else
		{
			return GD.M.StageList;
		}
	}

	/// <summary>
	/// ステージを取得する
	/// </summary>
	public StageEntity GetStage(int StageId)
	{
		return SVC.Entity.GetStageEntity(StageId, StageTypeValue);
	}

	/// <summary>
	/// プレイヤーのエリアデータを取得する
	/// </summary>
	public List<PlayerAreaEntity> GetPlayerAreaList()
	{
		return GD.M.PlayerAreaList.Where(e => e.Type == StageTypeValue).ToList();
	}

	/// <summary>
	/// プレイヤーのエリアを取得する
	/// </summary>
	public PlayerAreaEntity GetPlayerArea(int AreaId)
	{
		return GD.M.PlayerAreaList.Where(e => e.Type == StageTypeValue && e.PlayerAreaId == AreaId).FirstOrDefaultFromDB("player_area", AreaId);
	}

	/// <summary>
	/// プレイヤーのステージを取得する
	/// </summary>
	public List<PlayerStageEntity> GetPlayerStageList(StageType Type = StageType.None)
	{
		if (Type == StageType.None)
		{
			// Passing StageType.None means the current StageTypeValue.
			Type = StageTypeValue;
		}

		return GD.M.PlayerStageList.Where(e => e.Type == Type).ToList();
	}

	/// <summary>
	/// プレイヤーのステージを取得する
	/// </summary>
	public PlayerStageEntity GetPlayerStage(int StageId, StageType Type = StageType.None)
	{
		if (Type == StageType.None)
		{
			Type = StageTypeValue;
		}

		return GD.M.PlayerStageList.Where(e => e.Type == Type && e.PlayerStageId == StageId).FirstOrDefaultFromDB("player_stage", StageId);
	}

	/// <summary>
	/// 指定したステージを過去にクリアしたことがあるか
	/// </summary>
	public bool IsClearedStage(int StageId)
	{
		// Only Normal stages count, so an Event stage with the same id does not match.
		return GD.M.PlayerStageList.Any(e => e.Type == StageType.Normal && e.PlayerStageId == StageId && e.State == StageState.Clear);
	}
}
