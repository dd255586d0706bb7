/*
 * Grants compensation rewards that are defined in GD.M.TotalCompList and have become unlocked.
 * AddItem turns an encoded ItemId into a CommonRewardEntity, either an item-key reward or a ball
 * reward, and passes it to SVC.Reward.Earn. CheckTotalCompensationIfNeeded grants each unlocked
 * entry above the player's stored CurrentTotalCompId and then advances that Id and saves.
 */
using System.Linq;
using System;

public class CompensationService
{

	public CompensationService()
	{
	}

	public void AddItem(int ItemId, int Amount, string Message)
	{
		CommonRewardEntity RewardEntity = new CommonRewardEntity();

		if (10000000 <= ItemId && ItemId <= 19999999)
		{
			// The offset is subtracted to get the master item Id, e.g. 10000005 looks up item 5.
			int GetId = ItemId - 10000000;
			ItemEntity Entity = SVC.Entity.GetItemEntity(GetId);
			RewardEntity.Type = Entity.ItemKey;
			RewardEntity.Param = 0;
			RewardEntity.Count = Amount;
		}
		else if (20000000 <= ItemId && ItemId <= 29999999)
		{
			// Here the remainder becomes the ball Id carried in Param, e.g. 20000042 gives ball
			// 42.
			int NewId = ItemId - 20000000;
			RewardEntity.Type = ItemKey.Ball;
			RewardEntity.Param = NewId;
			RewardEntity.Count = Amount;
		}

		SVC.Reward.Earn(RewardEntity, false, PresentOrigin.Compensation, Message);
	}

	public void CheckTotalCompensationIfNeeded()
	{
		DateTime now = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());

        var unlocks = GD.M.TotalCompList.FindAll(e =>
            e.Id > GD.M.PlayerEntity.Value.CurrentTotalCompId &&
            GRUtil.IsUnlock(e, now));

        if (unlocks.Count <= 0) { return; }
        
        foreach (TotalCompEntity e in unlocks)
        {
            AddItem(e.ItemId, e.Amount, e.Message);
        }

        // The stored Id comes from the last unlocked entry in list order, and later calls only
        // consider entries with a higher Id.
        GD.M.PlayerEntity.Value.CurrentTotalCompId = unlocks.Last().Id;
		GD.M.SavePlayerData();
    }
}
