/*
 * Ball ability popup: Awake sets the No label and finds the child CommonBallDetail, exposed as
 * Detail for callers to fill.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボール能力参照ポップアップ
/// </summary>
public class PopupCommonBall : BasePopup
{
	public CommonBallDetail Detail
	{
		get; set;
	}

	protected override void Awake()
	{
		base.Awake();

		NoText.text = GM.I.GetWord("ball_common_no");

		Detail = GetComponentInChildren<CommonBallDetail>();
	}
}
