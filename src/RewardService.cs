/*
 * Resolves reward names, grants rewards either into the inventory or into the present box, and
 * checks holding limits. It also expires old presents, draws stage rewards and formats reward
 * lists for logs. With SaveDirectly, Earn splits a reward: the part that fits under the cap goes
 * to EarnDirectly and the rest becomes present-box entries. ReceivePresent later credits a box
 * entry through the same EarnDirectly. Balls are counted against the party's maximum ball count,
 * and other items against their CountLimit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RewardService 
{
	public string GetName(string Item, int Param)
	{
		return GetCommonRewardDTO(Item, Param).Name;
	}

	public string GetDescription(string Item, int Param)
	{
		return GetCommonRewardDTO(Item, Param).Description;
	}

	public CommonRewardDTO GetCommonRewardDTO(string Item, int Param)
	{
		// Assigned field by field. An unknown ball id leaves both strings empty, while items
		// always take their values from the entity lookup.
		CommonRewardDTO dto;
		dto.Name = string.Empty;
		dto.Description = string.Empty;

		if (Item == ItemKey.Ball) {
			var ball = GD.M.BallList.FirstOrDefault(x => x.BallId == Param);
			if (ball != null) {
				dto.Name = ball.Name;
				dto.Description = ball.Desc;
			}
		} else {
			var itemEntity = SVC.Entity.GetItemEntity (Item);
			dto.Name = itemEntity.Name;
			dto.Description = itemEntity.Description;
		}

		return dto;
	}

	/// <summary>
	/// 報酬獲得
	/// RewardEarnSEの再生は呼び出し側で行う
	/// </summary>
	public void Earn(CommonRewardEntity Info, bool SaveDirectly, PresentOrigin Origin, string Message = "")
	{
		if (SaveDirectly) {
			CheckAndEarnDirectly (Info, Origin, Message);
		} else {
			SendToPresentBox (Info, Origin, Message);
		}
	}

	/// <summary>
	/// 上限込みの枚数を加味して報酬を獲得する
	/// </summary>
	void CheckAndEarnDirectly(CommonRewardEntity Info, PresentOrigin Origin, string Message = "")
	{
		int amountOwned, maxAmount;
		if (Info.Type == ItemKey.Ball) {
			amountOwned = GD.M.PlayerBallList.Count;
			maxAmount = SVC.Party.GetMaxBallCount ();
		} else {
			amountOwned = SVC.Entity.GetPlayerItemEntity (Info.Type).Count;
			maxAmount = SVC.Entity.GetItemEntity (Info.Type).CountLimit;
		}

		// For example, with a cap of 10, 7 owned and Count 5, the margin is 3: three are granted
		// and two go to the box. Owning 12 clamps the margin to 0, so all five go to the box.
		int hasMarginCount = Mathf.Max (0, maxAmount - amountOwned);
		int reward = Info.Count >= hasMarginCount ? hasMarginCount : Info.Count;

		// The clone carries the capped count, so the caller's Info keeps its full Count until the
		// remainder is written.
		CommonRewardEntity directReward = (CommonRewardEntity)Info.Clone ();
		directReward.Count = reward;
		EarnDirectly(directReward, Origin);

		int presentRest = Info.Count - hasMarginCount;
		if (0 < presentRest) {
			// This overwrites the caller's Info.Count. The box entry drops Message and uses the
			// origin's message instead.
			Info.Count = presentRest;

			SendToPresentBox (Info, Origin, string.Empty);
		}
	}

	void EarnDirectly(CommonRewardEntity Info, PresentOrigin Origin)
	{
		if (Info.Type == ItemKey.Ball) {
			// Balls are granted one call at a time with Param as the ball id. Only the item branch
			// writes an item log.
			for (int i = 0; i < Info.Count; i++) {
				SVC.Ball.BallGet (Info.Param);
			}
		} else {
			var nowItemEntity =
				SVC.Entity.GetPlayerItemEntity(Info.Type);
			nowItemEntity.Count += Info.Count;

			SVC.Item.AddLog<PresentOrigin> (Info.Type, Info.Count, Origin, (int)Origin);
		}
	}

	void SendToPresentBox(CommonRewardEntity Info, PresentOrigin Origin, string Message = "")
	{
		PlayerPresentEntity entity = new PlayerPresentEntity ();
		entity.Id = GD.M.PlayerPresentList.CurrentMaxIndex + 1;
		entity.Type = Info.Type;
		entity.Param = Info.Param;
		entity.Count = Info.Count;
		if (Message != string.Empty) {
			entity.Message = Message;
		} else {
			entity.Message = Origin.ObtainMessage ();
		}
		entity.Origin = (int)Origin;
		entity.EarnedAt = GRTimeUtil.GetNow ();
		entity.ReceivedAt = 0;
		entity.Deleted = false;
		
		if (Info.Type == ItemKey.Ball) {
			for (int i = 0; i < Info.Count; i++) {
				var ballPresentEntity = GRUtil.CloneDeep (entity);
				// Each ball becomes its own entry with Count 1, and its Id is read again before
				// each Add. The Id first computed on entity goes unused for balls.
				ballPresentEntity.Id = GD.M.PlayerPresentList.CurrentMaxIndex + 1;
				ballPresentEntity.Count = 1;
				GD.M.PlayerPresentList.Add (ballPresentEntity);
			}
		} else {
			GD.M.PlayerPresentList.Add (entity);
		}

		GD.M.PlayerNotiEntity.Value.HasPresentNoti = true;
	}

	public void ReceivePresent(PlayerPresentEntity Entity)
	{
		// No limit check happens here. The full Count is credited even past the cap.
		Entity.ReceivedAt = GRTimeUtil.GetNow ();
		EarnDirectly (Entity.CommonReward, (PresentOrigin)Entity.Origin);
	}

	public List<PlayerPresentEntity> FilterUnreceivableList(ref List<PlayerPresentEntity> PresentList)
	{
		List<PlayerPresentEntity> unreceivableList = new List<PlayerPresentEntity> ();

		// Removes the over-limit presents from the caller's list in place and returns them
		// separately.
		PresentList.RemoveAll (x => {
			if(HasReachedLimit(x.CommonReward)){
				unreceivableList.Add(x);
				return true;
			}
			return false;
		});

		return unreceivableList;
	}

	/// <summary>
	/// 獲得制限に達しているかどうか
	/// </summary>
	public bool HasReachedLimit(CommonRewardEntity Entity)
	{
		int amountOwned, maxAmount;
		if (Entity.Type == ItemKey.Ball) {
			amountOwned = GD.M.PlayerBallList.Count;
			maxAmount = SVC.Party.GetMaxBallCount ();
		} else {
			amountOwned = SVC.Entity.GetPlayerItemEntity (Entity.Type).Count;
			maxAmount = SVC.Entity.GetItemEntity (Entity.Type).CountLimit;
		}
		
		// Not clamped. With a cap of 10 and 8 owned, Count 3 is over the limit and Count 2 is not.
		int hasMarginCount = maxAmount - amountOwned;
		return hasMarginCount < Entity.Count;
	}

	/// <summary>
	/// 規定期間を過ぎている受け取り不能なプレゼントを削除する
	/// </summary>
	public void ClearUnreceivablePresent()
	{
		// Expiry depends on time only: an unreceived present is flagged Deleted once more than
		// limit seconds have passed since EarnedAt. Received ones are never flagged.
		long limit = GetPresentReceiveLimit();
		long now = GRTimeUtil.GetNow ();
		foreach(PlayerPresentEntity element in GD.M.PlayerPresentList){
			if (element.HasReceived () == true) {
				continue;
			}

			if (now <= element.EarnedAt + limit) {
				continue;
			}

			element.Deleted = true;
		}
	}

	public long GetPresentReceiveLimit()
	{
		// The parameter is in days. For example, 30 gives 2,592,000 seconds.
		return (long)(GM.I.GetParam("present_receive_limit") * 24f * 60f * 60f);
	}

	public StageRewardEntity GetFirstReward(StageEntity Entity)
	{
		return GD.M.RewardList
			.Where (reward => reward.StageRewardId == Entity.FirstRewardId)
			.FirstOrDefaultFromMaster ("stage_reward", Entity.FirstRewardId);
	}

	public List<StageRewardEntity> GetRewardList(StageEntity Entity)
	{
		return GD.M.RewardList.Where (e => e.StageRewardId == Entity.RewardSetId).ToList ();
	}

	public List<CommonRewardEntity> GetLotReward(StageEntity Entity)
	{
		List<CommonRewardEntity> lotList = new List<CommonRewardEntity> ();

		List<StageRewardEntity> resultList = GD.M.RewardList
			.Where (reward => reward.StageRewardId == Entity.RewardSetId)
			.ToList ();

		// 確定を選ぶ
		var confirmEntity =
			resultList.Where (reward => reward.RandType == RandType.Confirm)
			.SelectMany (e => Enumerable.Range (0, (int)e.Percent).Select (r => e))
			.RandomAt();
		if (confirmEntity != null) {
			lotList.Add (confirmEntity);
		}

		// ランダムを選ぶ
		resultList
			.Where (reward => reward.RandType == RandType.Random)
			.ToList ()
			.ForEach (reward => {
				// Each Random reward rolls on its own, so a Percent of 25 hits about one time in
				// four and several rewards can hit together.
				float p = reward.Percent;
				float rand = UnityEngine.Random.Range (0f, 100f);
				bool isHit = rand <= p;
				if (isHit) {
					lotList.Add (reward);
				}
			});

		return lotList;
	}

	public string GetCommaRewardList(List<CommonRewardEntity> RewardList)
	{
		var commaRewardList = 
			RewardList.Select (reward => {
				int type;
				int param;
				if (reward.Type == ItemKey.Ball) {
					type = (int)TaldatixItemId.BallBase;
					param = reward.Param;
				} else {
					type = (int)TaldatixItemId.ItemBase;
					ItemEntity item = SVC.Entity.GetItemEntity (reward.Type);
					param = item.ItemId;
				}
				// Each reward becomes "id_count", where id is the ball Param or ItemId offset by
				// the matching base. The entries are then joined with commas.
				param += type;
				int count = reward.Count;
				return param + "_" + count;
			})
			.JoinString (",");

		return commaRewardList;
	}
}
