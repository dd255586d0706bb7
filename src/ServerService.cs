/*
 * Sends spend logs and action logs through CLI.Taldatix without callbacks. Spend logs pack their
 * values into SpendVO by position. Action logs build a query-string fragment. Each start request
 * stores a new hash key in a field, and the later clear, complete or fail log of the same kind
 * reuses that key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using static TaldatixData;

public class ServerService
{
	string QuestActionLogHashKey;
	string VideoActionLogHashKey;

	public void RequestGachaSpendLog(int Stp, int ConsumeCount, int GachaId, int GachaCount, List<int> LotBallList)
	{
		int p1 = Stp;
		int p2 = ConsumeCount;
		int p3 = GachaId;
		int p4 = GachaCount;
		var p5 = LotBallList;
		// One count per lot ball, so three balls give [1, 1, 1].
		var p6 = Enumerable.Repeat (1, LotBallList.Count).ToList();
		SpendVO vo = new SpendVO (p1, p2, p3, p4, p5, p6);
		CLI.Taldatix.RequestSpendLog (vo, null, null);
	}

	public void RequestContinueSpendLog(int Stp, int ConsumeCount)
	{
		int p1 = Stp;
		int p2 = ConsumeCount;
		int p3 = (int)SpendLogType.Continue;
		int p4 = 1;	// RACに渡すのでSpendCountは固定値
		SpendVO vo = new SpendVO (p1, p2, p3, p4);
		CLI.Taldatix.RequestSpendLog (vo, null, null);
	}

	public void RequestStaminaSpendLog(int Stp, int ConsumeCount, string Item)
	{
		int p1 = Stp;
		int p2 = ConsumeCount;
		int p3 = (int)SpendLogType.Stamina;
		// The count is the stamina amount of the item used, not a fixed 1.
		int p4 = SVC.Item.GetStaminaAmount (Item);
		SpendVO vo = new SpendVO (p1, p2, p3, p4);
		CLI.Taldatix.RequestSpendLog (vo, null, null);
	}

	public void RequestKemoPResetSpendLog()
	{
		int p1 = 1000;
		int p2 = SVC.Purchase.GetKemoPResetPrice ();
		int p3 = (int)SpendLogType.KemoPReset;
		int p4 = 1;
		SpendVO vo = new SpendVO (p1, p2, p3, p4);
		CLI.Taldatix.RequestSpendLog (vo, null, null);
	}

	public void RequestQuestStartActionLog(int AreaId, int StageId)
	{
		// The key stays until the next quest start. A clear logged before any start formats the
		// null key as an empty value.
		QuestActionLogHashKey = GRUtil.GenarateUserID (3);
		string option = string.Format("&hkey={0}&aid={1}&sid={2}", QuestActionLogHashKey, AreaId, StageId);
		CLI.Taldatix.RequestActionLog(ActionLogType.QuestStart, option);
	}

	public void RequestQuestClearActionLog(int AreaId, int StageId, string CommaRewardList)
	{
		string option = string.Format ("&hkey={0}&aid={1}&sid={2}&rlist={3}", QuestActionLogHashKey, AreaId, StageId, CommaRewardList);
		CLI.Taldatix.RequestActionLog (ActionLogType.QuestClear, option);
	}

	public void RequestVideoStartActionLog(int Spot, bool CanShow)
	{
		this.VideoActionLogHashKey = GRUtil.GenarateUserID (3);
		// CanShow is sent as 1 or 0.
		string option = string.Format ("&hkey={0}&spot={1}&csw={2}", VideoActionLogHashKey, Spot.ToString(), Convert.ToInt32(CanShow));
		CLI.Taldatix.RequestActionLog (ActionLogType.VideoStart, option);
	}

	public void RequestVideoCompleteActionLog(int Spot, bool CanShow)
	{
		string option = string.Format ("&hkey={0}&spot={1}&csw={2}", VideoActionLogHashKey, Spot.ToString(), Convert.ToInt32(CanShow));
		CLI.Taldatix.RequestActionLog (ActionLogType.VideoComplete, option);
	}

	public void RequestVideoFailActionLog(int Spot, bool CanShow)
	{
		string option = string.Format ("&hkey={0}&spot={1}&csw={2}", VideoActionLogHashKey, Spot.ToString(), Convert.ToInt32(CanShow));
		CLI.Taldatix.RequestActionLog (ActionLogType.VideoFail, option);
	}
}
