/*
 * Base for list screens. Start builds a ReusableTableModel from the scroller and the required
 * TableData, takes the sort settings for the current scene, and routes thumbnail taps to
 * ThumbEvent. The filter and sort buttons open popups, and their OK refreshes the filter sprite
 * and the sort label. After AddNumberModel, each tap toggles a number on the tapped thumbnail and
 * reloads the table so the numbers redraw. Subclasses hook in through the empty virtual methods.
 */
using EnhancedUI.EnhancedScroller;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What : テーブル画面の基底シーン
/// </summary>
[RequireComponent(typeof(TableData))]
public abstract class BaseTablePresenter : BaseScenePresenter
{
	[SerializeField]
	protected		TextFraction	TextFraction;	// ボール所持数テキスト
	[SerializeField]
	protected		GameObject			BallMissing;	// 探すボール見つからずアイコン

	protected BaseScrollTableModel		TableModel;		// 一覧テーブルモデル
	[SerializeField]
	protected EnhancedUI.EnhancedScroller.GREnhancedScroller	Scroller;       // スクローラー

	private ReusableTableModel      ReusableTable;

	[SerializeField]
	private CommonButton FilterButton;
	[SerializeField]
	private CommonButton SortButton;

	protected override void Start()
	{
		base.Start();

		TableData	tableData	= GetComponent<TableData>();

		ReusableTable			= gameObject.AddComponent<ReusableTableModel>();
		ReusableTable.Init(Scroller, tableData);
		TableModel				= ReusableTable;

		TableModel.SortEntity		= SVC.Party.GetSortEntityFromSceneType(GRSceneManager.Instance.NowSceneInfo.Scene);
		TableModel.ThumbSelectEvent	= ThumbEvent;

		// Receives a count after the table updates and shows it against the party's max ball
		// count.
		TableModel.UpdateTalbeAfterEvent	=
			(count)	=>
			{
				if (TextFraction != null)
				{
					TextFraction.Init(count, SVC.Party.GetMaxBallCount(), String.Empty);
				}
			};

		// ソートボタンのスプライトを初期化
		UpdateSortButtonInfo();

		Bind();
	}

	protected virtual void Bind()
	{
		// Without a filter button neither button is wired, so SortButton is only touched when
		// FilterButton is set.
		if (FilterButton == null)
		{
			return;
		}

		TableData tableData = GetComponent<TableData>();
		FilterButton.Event = () =>
		{
			var popup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Filter.ObtainPath())).GetComponent<PopupFilter>();
			popup.Init(TableModel.SortEntity, TableModel, tableData.IsItemFilterHidden, tableData.IsRareFilterHidden);
			popup.OkEvent += UpdateSortButtonInfo;
		};

		SortButton.Event = () =>
		{
			var popup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Sort.ObtainPath())).GetComponent<PopupSort>();
			popup.Init(TableModel.SortEntity, TableModel);
			popup.OkEvent += UpdateSortButtonInfo;
		};
	}

	private void UpdateSortButtonInfo()
	{
		if (FilterButton == null)
		{
			return;
		}

		// The pink sprite is used when IsFilterForBallTable is true for the current sort entity,
		// and the sort sprite otherwise.
		string	FilterButtonSpriteName = SVC.Party.IsFilterForBallTable(TableModel.SortEntity) ? "Btn_Refine_Pink" : "Btn_Sort";
		FilterButton.GetComponent<Image>().sprite = Instantiate(GRResourceCommon.LoadSprite("Textures/Outgame/SelectParty/" + FilterButtonSpriteName));

		SortButton.transform.Find("Text").GetComponent<Text>().text = TableModel.SortEntity.SortType.ObtainWord();
	}

	// ディクショナリ数取得付加
	protected void AddNumberModel()
	{
		// Skip(1) drops the first IsLimit value, so only later changes reload the table.
		TableModel.NumberModel = gameObject.AddComponent<TableNumberModel>();
		// 制限状態変更検知リスナー
		TableModel.NumberModel.IsLimit.Skip(1).Subscribe(
			(isLimit)	=>
			{
				// 一覧更新
				TableModel.ReloadData(false);
			})
			.AddTo(this);
	}

	// サムネイル押下時処理
	protected void ThumbEvent(CommonThumb Thumb)
	{
		// BallEvent and ItemEvent go to ExecuteThumb as callbacks, and this runs before the number
		// handling below.
		SVC.Item.ExecuteThumb(Thumb, BallEvent, ItemEvent);

		// ディクショナリを使用していない場合は処理を中断
		if (TableModel.NumberModel == null)
		{
			return;
		}

		int	Number	= Thumb.IconNumber;
		// IconNumber 0 means the thumbnail has no number yet, so the tap adds one; any other value
		// removes it.
		if (Number == 0)
		{
			// なかったので追加
			TableModel.NumberModel.AddNumber(Thumb);
			// 追加時の個別処理
			AddNumberEvent(Thumb);
		}
		else
		{
			// あったので除外
			TableModel.NumberModel.RemoveNumber(Thumb);
			// 除外時の個別処理
			RemoveNumberEvent(Thumb);
		}
		// アイコン番号更新用に再度テーブル作成
		TableModel.ReloadData(false);
	}

	// 個別処理でサムネイル押下時処理
	protected virtual void BallEvent(CommonBallThumb Thumb) { }

	// 個別処理でサムネイル押下時処理
	protected virtual void ItemEvent(ItemThumb Thumb) { }

	// ディクショナリへの追加個別処理
	protected virtual void AddNumberEvent(CommonThumb Thumb) { }

	// ディクショナリからの削除個別処理
	protected virtual void RemoveNumberEvent(CommonThumb Thumb) { }
}
