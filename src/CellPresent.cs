/*
 * Extends the receipt history row for presents, adding the earned time and the whole days left to
 * receive it. It keeps the entity so GetId can return its id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CellPresent : CellReceiptHistory
{
	[SerializeField] private Text EarnedDate;
	[SerializeField] private Text DateLimit;
	[SerializeField] public CommonButton BtnReceive;
	private PlayerPresentEntity PlayerPresentInfo;

	public override void Init(PlayerPresentEntity Entity)
	{
		base.Init(Entity);
		PlayerPresentInfo = Entity;
		EarnedDate.text = string.Format(@"取得日時<size=20>:{0}</size> ", GRTimeUtil.GetTimeStrWithoutSeconds(Entity.EarnedAt));
		// Time left is EarnedAt plus the receive limit minus now, all in seconds. TimeSpan.Days
		// truncates, so 3.5 days left prints あと3日.
		TimeSpan TimeLimit = TimeSpan.FromSeconds(Entity.EarnedAt + SVC.Reward.GetPresentReceiveLimit() - GRTimeUtil.GetNow());
		DateLimit.text = string.Format(@"あと{0}日", TimeLimit.Days);
	}

	public int GetId()
	{
		return PlayerPresentInfo.Id;
	}
}
