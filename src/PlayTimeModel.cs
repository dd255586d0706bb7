/*
 * Picks the play-time rewards whose Week equals GRTimeUtil.GetNowWeek(). It also reports whether
 * any of them can be claimed: an entry counts when its converted index shares no bit with
 * PlayTimeGetFlag and its Minute is at most the given minute count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//??????????????? Entity などから情報をかっ攫って整形する
public class PlayTimeModel : MonoBehaviour
{
	/// <summary>
	/// 報酬がまだ獲得していないものがあるかどうか
	/// </summary>
	public bool HasPlayTimeReward(List<PlayTimeEntity> PlayTimeList, int TodayMinute)
	{
		// フラグ再整理
		int haveRewardFlag = (int)GD.M.PlayerEntity.Value.PlayTimeGetFlag;
		for ( int i = 0; i < PlayTimeList.Count; i++ )
		{
			var index = i;
			SVC.Event.ConvertRewerdIndex( ref index );

			// 既に獲得しているか
			if ( 0 != (haveRewardFlag & index) ) continue;

			// 報酬の時刻に達しているかどうか
			if ( PlayTimeList[i].Minute > TodayMinute ) continue;

			// The first claimable entry ends the scan.
			return true;
		}

		return false;
	}

	/// <summary>
	/// 今日のプレイ時間報酬リスト
	/// </summary>
	public List<PlayTimeEntity> GetTodayPlayTimeList()
	{
		int week = GRTimeUtil.GetNowWeek();
		return GD.M.PlayTimeList
				.Where( e => e.Week == week )
				.ToList();
	}
}
