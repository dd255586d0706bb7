/*
 * Tracks which balls and items the player has selected in a table, and whether the selection has
 * reached MaxSelectCount. AddNumber and RemoveNumber route a thumb to the ball or item list
 * through SVC.Item.ExecuteThumb and then recompute IsLimit, which subscribers can observe.
 * ResetNumberList clears both lists and the limit.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class TableNumberModel : MonoBehaviour {
    /// <summary>
    /// Limit状態か
    /// </summary>
    private ReactiveProperty<bool> _IsLimit = new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> IsLimit {
        get { return _IsLimit; }
        // Assigning a new property replaces the instance that UpdateLimit writes to, so
        // subscribers of the old instance stop receiving changes.
        set { _IsLimit = value; }
    }
    
    /// <summary>
    /// 選択できる最大数
    /// </summary>
    public int MaxSelectCount { get; set; }

    /// <summary>
    /// 選択しているItemリスト
    /// </summary>
    private List<IndexedItemContainer> _SelectItemList = new List<IndexedItemContainer>();
    public List<IndexedItemContainer> SelectItemList {
        get { return _SelectItemList; }
    }

    /// <summary>
    /// 選択しているBallリスト
    /// </summary>
    private List<PlayerBallEntity> _SelectBallList = new List<PlayerBallEntity>();
    public List<PlayerBallEntity> SelectBallList {
        get { return _SelectBallList; }
    }

    /// <summary>
    /// 選択しているBallとItemを足した数
    /// </summary>
    public int SelectedCount {
        get {
            var Count = 0;
            if (_SelectBallList != null) {
                Count += _SelectBallList.Count;
            }

            if (_SelectItemList != null) {
                Count += _SelectItemList.Count;
            }

            return Count;
        }
    }

    /// <summary>
    /// Thumb選択時に加える情報
    /// </summary>
    /// <param name="Thumb">Thumb</param>
    public void AddNumber(CommonThumb Thumb) {
        // While the limit is reached, new selections are dropped. RemoveNumber has no such check,
        // so deselecting lowers the count and can clear the limit.
        if (IsLimit.Value) {
            return;
        }

        SVC.Item.ExecuteThumb(Thumb,
            ballThumb=>{_SelectBallList.Add(ballThumb.Entity);},
                itemThumb=>{_SelectItemList.Add(itemThumb.Container);});
        
        UpdateLimit();
    }

    /// <summary>
    /// Thumb選択解除時の削除処理
    /// </summary>
    /// <param name="Thumb">Thumb</param>
    public void RemoveNumber(CommonThumb Thumb) {
        SVC.Item.ExecuteThumb(Thumb,
            ballThumb=>{ _SelectBallList.Remove(ballThumb.Entity);},
            RemoveSelectedItem);
        UpdateLimit();
    }

    /// <summary>
    /// アイテムは渡すものがIndexdContainerなので、同じインデックスを持つリストの要素を探してRemove
    /// </summary>
    /// <param name="Thumb"></param>
    private void RemoveSelectedItem(ItemThumb Thumb)
    {
        // Items are matched by Index rather than by instance, and only the first match is removed.
        var SelectItem =  _SelectItemList.Find(item => item.Index == Thumb.Container.Index);
        if (SelectItem != null)
        {
            _SelectItemList.Remove(SelectItem);
        }
    }

    /// <summary>
    /// Limitのチェック
    /// </summary>
    private void UpdateLimit() {
        // With MaxSelectCount 5, the fifth selection sets IsLimit and the next removal clears it.
        // If MaxSelectCount is left at 0, any update sets the limit.
        IsLimit.Value = SelectedCount >= MaxSelectCount;
    }

    /// <summary>
    /// リストの初期化
    /// </summary>
    public void ResetNumberList() {
        _SelectItemList.Clear();
        _SelectBallList.Clear();
        IsLimit.Value = false;
    }

    /// <summary>
    /// ItemEntityが欲しい場面がまれにあるため取得
    /// </summary>
    /// <returns>ItemEntityのList</returns>
    public List<ItemEntity> GetSelectedItemEntityList() {
        var SelectItemEntityList = new List<ItemEntity>();
        for (var i = 0; i < _SelectItemList.Count; i++) {
            // Converts in selection order and builds a new list on each call.
            ItemEntity SelectedEntity = _SelectItemList[i].Item.GetItemEntity();
            SelectItemEntityList.Add(SelectedEntity);
        }

        return SelectItemEntityList;
    }
}
