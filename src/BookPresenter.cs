/*
 * Start is empty, so neither the table setup nor the scene setup runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookPresenter : BaseTablePresenter
{
	protected override void Start()
	{
		// BaseTablePresenterの処理は不要な為、何もしない
	}

	protected override void BallEvent(CommonBallThumb Thumb)
	{
	}
}
