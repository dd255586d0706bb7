/*
 * Builds a scrollable grid of selectable thumbnails, four per row: first one thumb per ball from
 * the party service, then one per item from the item service, with items continuing in the free
 * slots of the last ball row. Init stores the scroll content and table settings and loads the
 * prefabs, and it must run before any build. UpdateTable then clears everything, builds the ball
 * rows, the item rows and one trailing empty row, and reports how many balls were placed. Each
 * thumb row is kept in ThumbListRow, which the gray-out methods later walk to reach every thumb.
 * Filter funcs skip entries, gray-out funcs dim them, and taps go to ThumbSelectEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

// 左側選択肢のモデル（すでに選択済みの物）
public class CommonTableModel : BaseScrollTableModel
{
    /// <summary>
    /// Rows are added to and removed from this content; it is set in Init.
    /// </summary>
    protected BaseScrollRect ScrollViewContent;      // 左側の表示

    /// <summary>
    /// Running counts per item kind for item thumbs; DeleteTable resets them so each build numbers
    /// items from 1 again.
    /// </summary>
    private ItemCountData ItemCountData = new ItemCountData();

    /// <summary>
    /// Number of ball thumbs actually placed in the current build, with filtered balls excluded;
    /// CreateItemTable uses it to find the free slots in the last ball row.
    /// </summary>
    private int BallCount;   // ボールの個数
    /// <summary>
    /// Slot children are found by name as Thumb0 or Icon0 plus column + 1, so this size has to
    /// agree with the row prefabs' Thumb01 to Thumb04 and Icon01 to Icon04.
    /// </summary>
    protected readonly int ColumnSize = 4;     // 行の長さ

    // Prefabにあるやつ
    GameObject ThumbListObject;
    GameObject BallThumbObject;    // ボールのやつ
    GameObject ItemThumbObject;    // アイテムボールのやつ
    GameObject LimitIconObject; // リミットブレイクレベル表示

    TableData TableData;

    // 行を保存
    protected List<GameObject> ThumbListRow = new List<GameObject>();

    // 初期化
    public void Init(BaseScrollRect ScrollViewContent, TableData TableData)
    {
        this.ScrollViewContent  = ScrollViewContent;
        this.TableData          = TableData;
        
        // Each prefab is loaded once here and cloned for every row or thumb during each build.
        ThumbListObject    = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/01_Quest/SelectParty/ThumbList", false);
        BallThumbObject    = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Thumb/CommonBallThumb", false);
        ItemThumbObject    = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Thumb/CommonItemThumb", false); 
        LimitIconObject    = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/04_LimitBreak/IconList", false);
    }

    public override void UpdateTable()
    {
        // Clearing first means repeated calls rebuild the table instead of appending to it.
        DeleteTable();

        // 行数の初期化
        BallCount = 0;
        // Balls have to be built before items, because CreateItemTable reads BallCount and may
        // reuse the last content child as its first row.
        CreateBallTable();
        CreateItemTable();
        // One more empty row is appended after the items; it does not go through DeleteZeroList,
        // so it stays in the content and in ThumbListRow.
        GameObject ListObject = GameObject.Instantiate(ThumbListObject);
        ScrollViewContent.AddChild(ListObject);
        ThumbListRow.Add(ListObject);
        
        GRUtil.SafeCall(UpdateTalbeAfterEvent, BallCount);

    }

    /// <summary>
    /// Every reload is a full rebuild through UpdateTable.
    /// </summary>
    public override void ReloadData(bool resetPosition = false)
    {
        UpdateTable();
    }

    // ボールを表示するとき
    void CreateBallTable()
    {
        // 生成しない場合
        if(!TableData.IsCreateBallTable)
        {
            return;
        }

        //  全ボール取得
        List<PlayerBallEntity> TableBallList = SVC.Party.GetTableBallList(SortEntity);

        // Row count is derived from the unfiltered list, e.g. 8 balls give 8 / 4 + 1 = 3 rows and
        // 7 balls give 2; rows left with no ball are dropped by DeleteZeroList.
        int TableNumber = TableBallList.Count / ColumnSize + 1;       // 枠の数を取得
        // Number of filtered balls skipped so far; adding it to the index lets the next ball take
        // the slot a filtered ball would have used.
        int Extern = 0;   // 足していく数
        // ボールを表示するとき
        for ( int TableRaw = 0 ; TableRaw < TableNumber ; TableRaw++ )
        {
            // 枠のListを生成
            GameObject ListObject = GameObject.Instantiate(ThumbListObject);
            ScrollViewContent.AddChild(ListObject);
            ThumbListRow.Add(ListObject);

            // リミットブレイクレベル表示用のリスト
            GameObject ToppaListObject = CreateToppaList();


            for (int ColumnNumber = 0; ColumnNumber < ColumnSize; ColumnNumber ++)
            {
                // タイル一つ分
                int RowCount = TableRaw * ColumnSize + ColumnNumber + Extern;
                // ボール一個分の箱を確定する
                if( RowCount >= TableBallList.Count )
                {
                    // 枠の数が埋まっていない場合は非表示
                    HideToppaIcon( ToppaListObject,ColumnNumber );
                    // The loop continues instead of breaking, so every remaining icon in a short
                    // row is hidden.
                    continue;
                }

                // ボール生成
                PlayerBallEntity TableEntity = TableBallList[RowCount];
                // ボール差し替え
                // 見た目の関係上表示してもいい場合は飛ばす
                if( BallFilterFunc != null && BallFilterFunc(TableEntity) )
                {
                    // Undoing the column step keeps this slot open while Extern moves the list
                    // index on; if ball 1 is filtered, slot 1 then receives ball 2.
                    ColumnNumber--;
                    Extern++;
                    continue;
                }

                // ターゲット決め
                Transform TargetTransform = ListObject.transform.Find("Wrapper/Thumb0" + (ColumnNumber + 1));

                // 生成
                CommonBallThumb Thumb = GameObject.Instantiate(BallThumbObject, gameObject.transform).GetComponent<CommonBallThumb>();
                // The thumb is created under this object and placed at the slot's world position
                // and scale, then reparented to the slot; SetParent keeps the world position by
                // default.
                Thumb.transform.position = TargetTransform.position;
                Thumb.transform.localScale = TargetTransform.localScale;
                Thumb.transform.SetParent(TargetTransform);
                // 初期化処理
                Thumb.Init(TableEntity);
                // パーティ中に使用アイコンを表示する
                bool IsParty = SVC.Party.IsParty(TableEntity.Id);
                // The in-use icon needs both party membership and IsShowIconUse, and
                // interactability is changed only for party members, so other thumbs keep the
                // prefab's setting.
                Thumb.SetIconUse(IsParty && TableData.IsShowIconUse);

                // パーティ中だったら使用アイコンを使用可能にする
                if (IsParty)
                {
                    Thumb.SetButtonInteractable(TableData.IsTouchIconUse);
                }

                if( BallGrayOutFunc != null )
                {
                    Thumb.SetGrayOut(BallGrayOutFunc(TableEntity));
                }
                // Thumb is declared inside the loop, so each lambda captures its own thumb.
                Thumb.ButtonEvent = () => GRUtil.SafeCall(ThumbSelectEvent,Thumb);

                // リミットブレイクレベルを表示するサムネイル初期化
                InitToppaIcon( ToppaListObject,ColumnNumber,TableEntity.Toppa );
                // カウント
                BallCount++;
            }

            // Balls fill the columns from the left, so a row with nothing in Thumb01 holds no ball
            // at all and is removed.
            DeleteZeroList(ListObject);   // 何もないリストを削除
        }
    }


    // アイテムを表示する

    void CreateItemTable()
    {
        // 生成しない場合
        if(!TableData.IsCreateItemTable)
        {
            return;
        }
        // アイテムリスト
        List<IndexedItemContainer> TableItemList = SVC.Item.GetTableItemList(SortEntity, TableData.IsChunkItem);

        // Counted the same way as the ball rows, e.g. 5 items give 5 / 4 + 1 = 2 rows.
        int TableNumber = TableItemList.Count / ColumnSize + 1;       // 枠の数を取得

        int Extern = 0;   // 足していく数
        // Free slots in the last ball row, e.g. 6 balls leaves 2. An extra iteration is added
        // because the occupied slots push items into later rows.
        int EmptyNumber = (BallCount % ColumnSize);  // 埋まらなかった数 
        if(EmptyNumber > 0)
        {
            TableNumber += 1;                                         // 1枠追加して生成先を用意しておく
        }

        // アイテムを表示するとき
        for ( int TableRaw = 0 ; TableRaw < TableNumber ; TableRaw++ )
        {
            GameObject ListObject;
            // 枠がボールで埋まっていなかったら
            if( EmptyNumber > 0 )
            {
                // Reusing the last content child lets items continue beside the balls; once the
                // ball-occupied columns have been skipped, EmptyNumber is 0 and every later row is
                // created new.
                ListObject = ScrollViewContent.GetChildLast();
            }
            // 枠がボールで埋まっていたら
            else 
            {
                // 枠のListを生成
                ListObject = GameObject.Instantiate(ThumbListObject);
                ScrollViewContent.AddChild(ListObject);
                ThumbListRow.Add(ListObject);
            }


            for (int ColumnNumber = 0; ColumnNumber < ColumnSize; ColumnNumber ++)
            {
                // タイル一つ分
                int RowCount = TableRaw * ColumnSize + ColumnNumber + Extern;
                // ボール一個分の箱を確定する
                if( RowCount >= TableItemList.Count )
                {
                    // Item rows have no limit-break icons, so empty slots are simply left blank.
                    continue;
                }

                // アイテム生成
                IndexedItemContainer TableEntity = TableItemList[RowCount];

                // アイテム差し替え
                // 見た目の関係上表示してもいい場合は飛ばす
                if( ItemFilterFunc != null && ItemFilterFunc(TableEntity.Item) )
                {
                    // Filtered items are skipped the same way as filtered balls: the column stays
                    // and the index moves on.
                    ColumnNumber--;
                    Extern++;
                    continue;
                }

                // ボールがある分の枠にアイテムが入らない分は除外
                if( EmptyNumber > 0 )
                {
                    // Each ball-occupied column uses up one skip, and Extern-- cancels the index
                    // step so the same item is offered to the next column. With 6 balls, columns 0
                    // and 1 are skipped, item 0 lands in Thumb03 and item 1 in Thumb04, and the
                    // next row starts at item 2 (4 + 0 - 2).
                    EmptyNumber--;
                    Extern--;
                    continue;
                }

                // ターゲット決め
                Transform TargetTransform = ListObject.transform.Find("Wrapper/Thumb0" + (ColumnNumber + 1));

                // 生成
                ItemThumb Thumb = GameObject.Instantiate(ItemThumbObject, gameObject.transform).GetComponent<ItemThumb>();
                // Placed like a ball thumb, then given the running count for its item kind, e.g.
                // the second LvPowerS thumb gets 2 and kinds without a counter get -1.
                Thumb.transform.position = TargetTransform.position;
                Thumb.transform.localScale = TargetTransform.localScale;
                Thumb.transform.SetParent(TargetTransform);
                // 同じアイテムのカウント
                ItemCountData.IncreaseItemCount(TableEntity.Item.GetItemEntity());
                // 初期化処理
                Thumb.Init(TableEntity, ItemCountData.GetItemCount(TableEntity.Item.GetItemEntity()), TableData.IsChunkItem);

                // グレイアウトするか
                if( ItemGrayOutFunc != null )
                {
                    Thumb.SetGrayOut( ItemGrayOutFunc(TableEntity.Item) );
                }
                Thumb.ButtonEvent = () => GRUtil.SafeCall(ThumbSelectEvent,Thumb);
            }

            // On the reused ball row Thumb01 holds a ball, so that row is kept.
            DeleteZeroList(ListObject);   // 何もないリストを削除
        }
    }   // アイテムを表示するとき


    // リミットブレイクレベルを作る
    GameObject CreateToppaList()
    {
        // 非表示の場合ブレイクする
        if(!TableData.IsShowToppaIcon)
        {
            // A null list is never read: InitToppaIcon and HideToppaIcon check the same
            // IsShowToppaIcon flag and return before touching it.
            return null;
        }
        
        // Added to the content right after its thumb row but not stored in ThumbListRow, so
        // GetThumbList never visits icon rows.
        GameObject LimitObject = GameObject.Instantiate(LimitIconObject);
        ScrollViewContent.AddChild(LimitObject);
        
        return LimitObject;
    }

    // リミットブレイクレベルを表示
    void InitToppaIcon(GameObject ToppaList, int Index, int ToppaCount )
    {
        // 非表示の場合ブレイクする
        if(!TableData.IsShowToppaIcon)
        {
            return;
        }
        
        // Icon slots mirror thumb slots, so column 0 uses Icon01.
        RankElement rankElement = ToppaList.transform.Find("Wrapper/Icon0" + (Index + 1)).GetComponentInChildren<RankElement>();
        rankElement.SetRank(ToppaCount);
    }

    void HideToppaIcon(GameObject ToppaList, int Index )
    {
        // 非表示の場合ブレイクする
        if(!TableData.IsShowToppaIcon)
        {
            return;
        }

        ToppaList.transform.Find("Wrapper/Icon0" + (Index + 1)).gameObject.SetActive(false);
    }


    // 何もないリストを削除
    private void DeleteZeroList( GameObject ListObject )
    {
        // Checking only the first slot is enough because placement fills slots from the left.
        if( ListObject.transform.Find("Wrapper/Thumb01").childCount != 0 )
        {
            return;
        }
        
        ScrollViewContent.RemoveChild(ListObject);
        ThumbListRow.Remove(ListObject);
        Destroy(ListObject);
    }

    // テーブル作ったやつを削除
    public void DeleteTable()
    {
        ScrollViewContent.RemoveAll();
        ThumbListRow.Clear();
        // Resetting here makes item numbering restart at 1 on the next build.
        ItemCountData.Init();
    }

    // 一括でグレイアウトする
    public override void SetGrayOutAll(bool IsGrayOut)
    {
        // Only thumbs with IconNumber 0 that are not grayed out by default are changed, so a bulk
        // toggle never undoes the per-entry gray-out set during the build.
        List<CommonThumb> ThumbList = GetThumbList();

        foreach( var ThumbInfo in ThumbList.Select( (Content,Index) => new { Content,Index } ) )
        {
            // LvMaxに関してはここではグレイアウトしない
            if( ThumbInfo.Content.IconNumber != 0 )
            {
                continue;
            }

            // デフォルトでグレイアウト対象の物の場合はここでは通さない
            if( IsDefaultGrayOut(ThumbInfo.Content) )
            {
                continue;
            }

            // 素材選択用のグレイアウトを行う
            ThumbInfo.Content.SetGrayOut(IsGrayOut);
        }
    }

    // デフォルトのグレイアウトリストに存在するかどうか
    private bool IsDefaultGrayOut(CommonThumb Thumb)
    {
        bool IsDefaultGrayOut = false;

        // The result stays false unless one of these callbacks runs and its gray-out func returns
        // true; with no func set, no thumb counts as grayed out by default.
        SVC.Item.ExecuteThumb(Thumb,
                              (ballThumb)=>
                              {
                                    if( BallGrayOutFunc != null )
                                    {
                                        IsDefaultGrayOut = BallGrayOutFunc(ballThumb.Entity);
                                    }
                              },
                              (itemThumb)=>
                              {
                                    if( ItemGrayOutFunc != null )
                                    {
                                        IsDefaultGrayOut = ItemGrayOutFunc(itemThumb.Container.Item);
                                    }
                              });

        return IsDefaultGrayOut;
    }

    // 全てのボール、アイテムを選択肢を取得
    protected List<CommonThumb> GetThumbList()
    {
        // Walks every thumb row in ThumbListRow in creation order and collects the thumb under
        // each of its four slots, including the rows that were reused for items.
        List<CommonThumb> CommonThumbList = new List<CommonThumb>();

        // 行を分解する
        foreach ( var ListRow in ThumbListRow.Select((Content,Index)=>new {Content,Index}) )
        {
            // 一行ずつ回して、アイテムを集計する
            for ( int j = 0; j < ColumnSize; j ++)
            {
                // 中身取得
                CommonThumb commonThumb = ListRow.Content.transform.Find("Wrapper").Find("Thumb0" + (j + 1)).GetComponentInChildren<CommonThumb>();

                // thumbが無い場合は飛ばす
                if(commonThumb == null)
                {
                    // GetComponentInChildren gives null for a slot with no thumb, so blank slots
                    // are left out of the list.
                    continue;
                }

                CommonThumbList.Add(commonThumb);
            }
        }

        return CommonThumbList;
    }
}
