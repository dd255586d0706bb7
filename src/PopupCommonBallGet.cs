/*
 * Obtained-ball popup: Init switches to the Hide state, sets the No label and passes the ball to
 * the detail view.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 獲得ボール表示ポップアップ
/// </summary>
public class PopupCommonBallGet : BasePopup
{
	[SerializeField] CommonBallDetail BallDetail = default;

	public void Init(PlayerBallEntity Entity)
	{
		HideStateName = "Hide";
		NoText.text = GM.I.GetWord("get_common_no");
		BallDetail.Init(Entity);
	}
}
