/*
 * Lays out the player's filtered balls and items in a four-column scroller and acts as the
 * scroller's delegate. Init loads one template view for each enabled table kind, plus an empty
 * template. It must run before any reload because it creates ItemCountData. Each UpdateTable or
 * ReloadData call rebuilds CellModels in a fixed order: full ball rows, at most one mixed row with
 * the ball remainder followed by the first items, item rows, then one trailing empty row. The
 * scroller then reads those models by index through GetNumberOfCells, GetCellViewSize and
 * GetCellView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class ReusableTableModel : BaseScrollTableModel,IEnhancedScrollerDelegate
{
    /// <summary>
    /// Resources paths loaded by InitializeCache; each prefab is instantiated once in Init and
    /// passed to scroller.GetCellView as the template for that row kind.
    /// </summary>
    private const string BallsCellPrefabPath = "Prefabs/Scene/UI/01_Quest/SelectParty/BallsCellView";
    private const string ItemsCellPrefabPath = "Prefabs/Scene/UI/01_Quest/SelectParty/ItemsCellView";
    private const string MixedCellPrefabPath = "Prefabs/Scene/UI/01_Quest/SelectParty/MixedCellView";

    /// <summary>
    /// アイテム所持セルの高さ
    /// </summary>
    private const float ItemCellHeight = 160f;
    /// <summary>
    /// ボール所持セルの高さ(ランクなし)
    /// </summary>
    private const float BallDefaultCellHeight = 160f;
    /// <summary>
    /// ボール所持セルの高さ(ランクあり)
    /// </summary>
    private const float BallWithRankCellHeight = 193f;
    /// <summary>
    /// 空のセルの高さ
    /// </summary>
    private const float EmptyCellHeight = 193f;

    /// <summary>
    /// 列数
    /// </summary>
    protected readonly int ColumnSize = 4;

    /// <summary>
    /// スクロール
    /// </summary>
    protected GREnhancedScroller Scroller;

    /// <summary>
    /// テーブルのデータ
    /// </summary>
    private TableData TableData;
    
    /// <summary>
    /// カウント数のデータ
    /// </summary>
    private ItemCountData ItemCountData;

    /// <summary>
    /// Cellを生成するためのOriginals
    /// </summary>
    private BallsCellView BallsCellOrigin;
    private ItemsCellView ItemsCellOrigin;
    private MixedCellView MixedCellOrigin;
    private EmptyCellView EmptyCellOrigin;

    /// <summary>
    /// Cellのモデルリスト
    /// </summary>
    private List<BaseReusableCellModel> CellModels = new List<BaseReusableCellModel>();
    
    /// <summary>
    /// 1列に生成する行数
    /// </summary>
    private int LineCount;
    
    /// <summary>
    /// すべてのThumbの数
    /// </summary>
    private int TotalThumbCount;

    /// <summary>
    /// Call once before UpdateTable, ReloadData or SetGrayOutAll, since those use ItemCountData and
    /// the templates created here. The same ItemCountData instance goes to every template through
    /// the option container, and the reload methods later reset it with Init.
    /// </summary>
    public void Init(GREnhancedScroller Scroller, TableData TableData)
    {
        this.Scroller          = Scroller;
        // After this the scroller calls GetNumberOfCells, GetCellViewSize and GetCellView on this
        // object.
        this.Scroller.Delegate = this;
        this.TableData         = TableData;
        ItemCountData          = new ItemCountData();
        
        // Cell生成時に渡す設定
        var SettingContainer = new ReusableScrollOptionContainer()
        {
            TableData     = TableData,
            ItemCountData = ItemCountData,
        };
        // 各タブに必要なOriginalを初期化
        if (TableData.IsCreateBallTable)
        {
            InitializeCache(BallsCellPrefabPath, ref BallsCellOrigin, SettingContainer);
        }
        if (TableData.IsCreateItemTable)
        {
            InitializeCache(ItemsCellPrefabPath, ref ItemsCellOrigin, SettingContainer);
        }
        // ボール・エッグ両方の欄を出現させる場合、Ball-Itemの混合セルをさらに用意する
        if (TableData.IsCreateBallTable && TableData.IsCreateItemTable)
        {
            // Mixed rows appear only when both the ball and item lists are non-empty, which needs
            // both flags, so this template exists whenever GetCellView can meet a MixedCellModel.
            InitializeCache(MixedCellPrefabPath, ref MixedCellOrigin, SettingContainer);
        }
        // 空のOriginalを初期化
        EmptyCellOrigin =  EmptyCellView.LoadInstance(transform);
    }

    /// <summary>
    /// Cellのキャッシュ生成を最初に行う
    /// </summary>
    /// <param name="Path">生成する元のPrefabPath</param>
    /// <param name="Origin">生成するアイテム</param>
    /// <param name="SettingContainer">設定内容</param>
    /// <typeparam name="T"></typeparam>
    private void InitializeCache<T>(string Path, ref T Origin, ReusableScrollOptionContainer SettingContainer = null) where T : ThumbsCellViewBase
    {
        // Instantiates the prefab, stores the requested component in the caller's field through
        // ref and parents it under this object; the option container is forwarded only when one is
        // given.
        var Obj    = GRResourceCommon.LoadPrefab(Path);
        Origin = Instantiate(Obj).GetComponent<T>();
        Origin.transform.SetParent(transform);
        if (SettingContainer != null)
        {
            Origin.InitializeCache(SettingContainer);
        }
    }

    /// <summary>
    /// テーブルBase
    /// </summary>
    public override void UpdateTable() {
        // Resets the shared counts before rebuilding the models, then reloads the scroller so it
        // re-reads the new model list.
        ItemCountData.Init();
        ReloadModels();
        Scroller.ReloadData();
        
        // Listeners receive the number of thumbs left after filtering: 6 balls and 5 items give
        // 11, with no count for null slots or the empty row.
        GRUtil.SafeCall(UpdateTalbeAfterEvent, TotalThumbCount);
    }

    public int GetNumberOfCells(EnhancedScroller Scroller)
    {
        // Includes the trailing empty row, so after any reload this is at least 1.
        return CellModels.Count;
    }

    public float GetCellViewSize(EnhancedScroller Scroller, int dataIndex)
    {
        // 行数に応じてセルの高さを調整する
        var CellModel = CellModels[dataIndex];
        // ボールのみ
        if (CellModel is BallsCellModel)
        {
            return TableData.IsShowToppaIcon ? BallWithRankCellHeight : BallDefaultCellHeight;
        }
        // アイテムのみ
        if (CellModel is ItemsCellModel)
        {
            return ItemCellHeight;
        }
        // Both MixedCellModel and CommonEmptyCellModel reach this line, so mixed rows are 193 high
        // whether or not IsShowToppaIcon is set.
        return EmptyCellHeight;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        var model = CellModels[dataIndex];
        // A new wrapper is built on each call from the current callback and predicates, so
        // changing those properties takes effect the next time a row is bound.
        var ScrollCellEvent = new ScrollCellEventWrapper()
        {
            BallGrayOutFunc    = BallGrayOutFunc,
            ThumbSelectEvent   = ThumbSelectEvent,
            ItemGrayOutFunc    = ItemGrayOutFunc,
        };
        // ボールCell
        if (model is BallsCellModel)
        {
            var ballsModel = (model as BallsCellModel);
            // The view is taken from the scroller by template and activated before ApplyModel
            // fills it from the row model.
            var ballCell   = scroller.GetCellView(BallsCellOrigin) as BallsCellView;
            ballCell.gameObject.SetActive(true);
            // thumb登録、Model更新
            ballCell.ApplyModel(ballsModel, ScrollCellEvent, NumberModel);
            return ballCell;
        }
        // アイテムCell
        if (model is ItemsCellModel)
        {
            var itemsModel = (model as ItemsCellModel);
            var itemCell   = scroller.GetCellView(ItemsCellOrigin) as ItemsCellView;
            itemCell.gameObject.SetActive(true);
            itemCell.ApplyModel(itemsModel,ScrollCellEvent, NumberModel);
            return itemCell ;
        }
        if (model is MixedCellModel)
        {
            var mixedModel = (model as MixedCellModel);
            var mixedCell  = scroller.GetCellView(MixedCellOrigin) as MixedCellView;
            mixedCell.gameObject.SetActive(true);
            mixedCell.ApplyModel(mixedModel,ScrollCellEvent,NumberModel);
            return mixedCell;
        }

        if (model is CommonEmptyCellModel)
        {
            var emptyCell = scroller.GetCellView(EmptyCellOrigin) as EmptyCellView;
            emptyCell.gameObject.SetActive(true);
            return emptyCell;
        }

        // Only reached for a model type not handled above; ReloadModels produces only these four
        // types.
        return null;   
    }
    
    /// <summary>
    /// Cellのモデル更新
    /// </summary>
    private void ReloadModels()
    {
        // プレイヤーの所有しているアイテム/ボール情報を取得
        var AllBallList = GetPlayerBallEntityList();
        // インデックスがついているから一つのEntityを参照渡し
        var AllItemList = GetPlayerItemEntityList();
        
        // 格納するCell数を計算
        TotalThumbCount = AllBallList.Count + AllItemList.Count;  // 全要素数
        // Worked example with ColumnSize 4, 6 balls and 5 items: 11 thumbs need 3 rows, and the
        // balls alone would need 2.
        int TotalCellCount = Mathf.CeilToInt((float) TotalThumbCount / (float) ColumnSize);  // すべてのセル数
        var BallCellCount = Mathf.CeilToInt((float) AllBallList.Count / (float) ColumnSize);// ボールのセル数
        var BallOverFlow = 0;  // BallとItem(Egg)が混在しているセルのあまり

        // Ballの要素が割り切れていなくかつ、アイテムがある場合
        if (AllBallList.Count % ColumnSize != 0 && AllItemList.Count > 0)
        {
            // In the example 6 % 4 = 2 balls spill into a mixed row, so 1 pure ball row remains,
            // BallOverFlow is 2 and ItemCellCount is 3 - 1 - 1 = 1. With no items, the remainder
            // stays in a partial ball row.
            BallCellCount--; // BallCellの数を数える際には混合セルを含まないので-1
            BallOverFlow = AllBallList.Count % ColumnSize;
        }

        //アイテムのセル数 = 全体のセル数 - 純粋なBallセル数 - 混合セル数
        var ItemCellCount = TotalCellCount - BallCellCount - (BallOverFlow > 0 ?  1 : 0);
        
        // データの初期化
        CellModels.Clear();
        
        // BallCell再生成
        ReloadBallModel(BallCellCount, ref AllBallList);

        // 混合された部分(Ballの余りの部分から、Lengthを超えた場所まで)を更新する
        // AllBallList.Count - BallOverFlowを表示したいバッファのようにつかう
        if (BallOverFlow > 0)
        {
            // In the example the mixed row starts at ball index 1 * 4 = 4, so it holds balls 4 and
            // 5 and then items 0 and 1.
            ReloadMixedModel(BallOverFlow,BallCellCount * ColumnSize,ref AllBallList,ref AllItemList);
        }
        
        // ItemだけのセルをModel更新
        // IndexdItemContainerの探索用のIndexを渡しているので、Ball余り分を飛ばして未探索区間から書き込んでもらう
        if (ItemCellCount > 0)
        {
            // Skips the items already placed in the mixed row: 4 - 2 = 2 in the example, so the
            // item row holds items 2 to 4. With no overflow, (4 - 0) % 4 gives 0 instead of 4, so
            // no item is skipped.
            var ItemReloadFirstIndex = (ColumnSize - BallOverFlow) % ColumnSize;
            ReloadItemModel(ItemReloadFirstIndex,ItemCellCount, ref AllItemList);
        }
        
        // 必ずTableの最後に空のセルを挿入する
        ReloadEmptyModel();
    }

    /// <summary>
    /// BallCellModelの更新
    /// </summary>
    /// <param name="BallCellCount">出さないといけないBallセルの数</param>
    /// <param name="BallList">Ballのリスト</param>
    private void ReloadBallModel(int BallCellCount,ref List<PlayerBallEntity> BallList)
    {
        // アイテムすぎてボールが不足するならスキップ
        if (BallCellCount < 0)
        {
            return;
        }
        
        // BallCellModelを書き込む
        for (var CellIndex = 0; CellIndex < BallCellCount; CellIndex++)
        {
            // 一行につきModelを生成する
            var BallCellModel = new BallsCellModel{ Balls = new PlayerBallEntity[ColumnSize] };
            
            for (int EntityIndex = 0; EntityIndex < ColumnSize; EntityIndex++)
            {
                var OverAllIndex = CellIndex * ColumnSize + EntityIndex;

                // Row-major index into the ball list. The break leaves the rest of a partial last
                // row null: with 6 balls and no items, the second row holds balls 4 and 5 and two
                // nulls.
                if (OverAllIndex >= BallList.Count)
                {
                    break;
                }
                BallCellModel.Balls[EntityIndex] = BallList[OverAllIndex];
            }
            
            CellModels.Add(BallCellModel);
        }
    }

    
    /// <summary>
    /// Ball/Itemが混ざっているセルの更新
    /// </summary>
    /// <param name="MixedBallCount">混ざっている行がセルのうちBallがいくつあるか</param>
    /// <param name="BallStartIndex">ボールセルを読み込む開始の位置</param>
    /// <param name="BallList">ボールのリスト</param>
    /// <param name="ItemList">アイテムのリスト</param>
    private void ReloadMixedModel(int MixedBallCount,int BallStartIndex,ref List<PlayerBallEntity> BallList,ref List<IndexedItemContainer> ItemList)
    {
        var MixModel = new MixedCellModel(){Entities = new MixedThumbModel[ColumnSize]};
        for (var EntityIndex = 0; EntityIndex < ColumnSize; EntityIndex++)
        {
            // Ball
            if (EntityIndex <= MixedBallCount - 1)
            {
                // Ball slots come first and continue the ball list right after the full ball rows.
                var BallIndex = BallStartIndex + EntityIndex;
                MixModel.Entities[EntityIndex] = new MixedThumbModel{Ball = BallList[BallIndex]};
            }
            // Item
            else
            {
                // 配列要素の最後を+1の要素として考えるため
                var ItemIndex = EntityIndex - MixedBallCount;
                // Item slots count from the first item: with 2 balls, slot 2 takes item 0 and slot
                // 3 takes item 1. When the items run out the remaining slots stay null, so 6 balls
                // and 1 item leave slot 3 empty.
                if (ItemList.Count <= ItemIndex)
                {
                    break; // そっくり残りの部分空いているのでbreak
                }
                MixModel.Entities[EntityIndex] =  new MixedThumbModel{Item = ItemList[ItemIndex]};
            }    
        }
        CellModels.Add(MixModel);
    }
    
    /// <summary>
    /// ItemCellModelの更新
    /// </summary>
    /// <param name="StartIndex">アイテムセルを読み込む開始位置</param>
    /// <param name="ItemCellCount">出さないといけないItemCellの数</param>
    /// <param name="ItemList">アイテムリスト</param>
    private void ReloadItemModel(int StartIndex,int ItemCellCount,ref List<IndexedItemContainer> ItemList)
    {
        for (var CellIndex = 0; CellIndex < ItemCellCount; CellIndex++)
        {
            var ItemCellModel = new ItemsCellModel{ Items = new IndexedItemContainer[ColumnSize]};
            
            for (int EntityIndex = 0; EntityIndex < ColumnSize; EntityIndex++)
            {
                // 各々のセルを一周ずつずらしてあげる
                var ItemIndex = CellIndex * ColumnSize + StartIndex + EntityIndex;

                // With StartIndex 2, the first item row reads items 2 to 5 and a second row would
                // start at item 6. The break stops at the end of the list and leaves the trailing
                // slots null.
                if (ItemIndex >= ItemList.Count)
                {
                    break;
                }
                ItemCellModel.Items[EntityIndex] = ItemList[ItemIndex];
            }
            
            CellModels.Add(ItemCellModel);
        }
    }

    
    /// <summary>
    /// 空のセルのModel更新
    /// </summary>
    private void ReloadEmptyModel()
    {
        var EmptyCellModel = new CommonEmptyCellModel();
        // With no balls and no items, this row is the whole table.
        CellModels.Add(EmptyCellModel);
    }
    /// <summary>
    /// データのリロード
    /// </summary>
    /// <param name="ResetPosition">スクロールの位置をリセットするかどうか</param>
    public override void ReloadData(bool ResetPosition = false) {
        // Same rebuild as UpdateTable. When ResetPosition is false, ReloadDataWithNoResize is
        // called instead of ReloadData.
        ItemCountData.Init();
        ReloadModels();
        
        if (ResetPosition) {
            Scroller.ReloadData();
        } else {
            Scroller.ReloadDataWithNoResize();
        }
        
        GRUtil.SafeCall(UpdateTalbeAfterEvent, TotalThumbCount);
    }

    /// <summary>
    /// 全てのthumbをグレー表示
    /// </summary>
    public override void SetGrayOutAll(bool IsGrayOut) {
        // CellModels are left unchanged and only the existing rows are re-bound; each bound row
        // gets the current BallGrayOutFunc and ItemGrayOutFunc through GetCellView.
        ItemCountData.Init();
        Scroller.ReloadData();
    }

    /// <summary>
    /// ボールのリストを取得する
    /// </summary>
    /// <returns>ボールのリスト</returns>
    private List<PlayerBallEntity> GetPlayerBallEntityList() {
        List<PlayerBallEntity> DataList = new List<PlayerBallEntity>();
        // BallTableを作成しない場合は早期リターン
        if (!TableData.IsCreateBallTable) {
            return DataList;
        }

        // Keeps the entries for which BallFilterFunc returns false, so the predicate marks entries
        // to hide; a null predicate keeps all. Where keeps the order the service returns for
        // SortEntity.
        DataList = SVC.Party.GetTableBallList(SortEntity)
            .Where(a => BallFilterFunc == null || !BallFilterFunc(a))
            .ToList();
        return DataList;
    }

    /// <summary>
    /// アイテムのリストの取得
    /// </summary>
    /// <returns>アイテムのリスト</returns>
    private List<IndexedItemContainer> GetPlayerItemEntityList()
    {
        List<IndexedItemContainer> DataList = new List<IndexedItemContainer>();
        // ItemTableを作成しない場合は早期リターン
        if (!TableData.IsCreateItemTable) {
            return DataList;
        }

        // Filters on each container's Item with the same hide-when-true rule;
        // TableData.IsChunkItem is passed to the service along with the sort settings.
        var SortItemList = SVC.Item.GetTableItemList(SortEntity,TableData.IsChunkItem)
            .Where(a => ItemFilterFunc == null || !ItemFilterFunc(a.Item))
            .ToList();
        return SortItemList;
    }
}
