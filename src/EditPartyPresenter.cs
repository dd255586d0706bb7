/*
 * Party editing screen. It fills the party thumbnails from the party list, and a tap on a list
 * ball puts it into the party slot selected in the toggle group. The recommend button opens a
 * popup that receives this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditPartyPresenter : BaseTablePresenter, ITable
{
	[SerializeField]
	private CommonToggleGroup	ToggleGroup;				// パーティリスト用のチェックボックスグループ
	[SerializeField]
	private GameObject			PartyListWrapper;			// 5つのパーティサムネイルの親オブジェクト
	[SerializeField]
	private SumHpText	HpText;

	[SerializeField]
	private CommonButton RecommendButton;

	protected override void Start()
	{
		base.Start();

		UpdateTable();
		TableModel.UpdateTable();

		Bind();
	}

	/// <summary>
	/// This hides the base Bind rather than overriding it: base Start still runs
	/// BaseTablePresenter.Bind, then this Start runs this one.
	/// </summary>
	private void Bind()
	{
		RecommendButton.Event = () =>
		{
			var popup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Recommend.ObtainPath())).GetComponent<PopupRecommend>();
			popup.Init(TableModel.SortEntity, this);
		};
	}

	public void UpdateTable()
	{
		CommonBallThumb[] ballThumbs = PartyListWrapper.GetComponentsInChildren<CommonBallThumb>();
		// パーティのボール一覧
		List<PlayerBallEntity> selectBallEntities	= SVC.Party.GetPlayerBallListFromParty();
		for(int i = 0; i < ballThumbs.Length; i++)
		{
			// The party list is indexed by thumbnail position, so it needs at least as many
			// entries as there are thumbnails.
			ballThumbs[i].Init(selectBallEntities[i]);
		}
		// ボールリストを作り直し
		TableModel.ReloadData(false);

		HpText.UpdateHpText();
	}

	// 個別処理でサムネイル押下時処理
	protected override void BallEvent(CommonBallThumb Thumb)
	{
		Transform		selectObject	= ToggleGroup.GetSelectObject();
		CommonBallThumb selectBall		= selectObject.GetComponentInChildren<CommonBallThumb>();

		PlayerBallEntity	Current1	= selectBall.Entity;
		PlayerBallEntity	Current2	= Thumb.Entity;

		// これをパーティに入れようとして既にパーティにいたら何もしない
		if (SVC.Party.IsParty(Current2.Id))
		{
			return;
		}
		// サムネを作り直し
		selectBall.Init(Current2);

		// The slot index comes from the ball previously shown in the selected thumbnail, not the
		// new one.
		int partyIndex = SVC.Party.GetPartyIndexFromPlayerBallEntity(Current1);
		SVC.Party.ChangeParty(partyIndex, Current2.Id, ShouldCountForAnalytics:true);

		// ボールリストを作り直し
		TableModel.ReloadData(false);

		HpText.UpdateHpText();
	}
}
