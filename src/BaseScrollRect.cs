/*
 * Wraps a ScrollRect so items outside the viewport can be hidden and the end of scrolling can be
 * reported. Items enter through AddChild, which parents them under content and records them in
 * ItemObject. Drags, wheel scrolls and every frame after a drag ends call VisibleRefresh, which
 * runs VisibleCheck on each item and switches its BaseScrollRectContent on or off. After a drag
 * ends, Update waits until the content stops moving, then OnEndScroll raises EndEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// ScrollRectのラッパー
/// アイテムのキャッシュ化などの役割あり
/// </summary>
public class BaseScrollRect : ScrollRect
{
	/// <summary>
	/// Set on drag start and cleared on drag end, even while IsLock is set, so other code can tell
	/// whether a scroll gesture is under way.
	/// </summary>
	public bool HasBegunDrag { get; private set; }
	/// <summary>
	/// While true, OnDrag neither moves the content nor refreshes visibility.
	/// </summary>
	public bool IsLock { get; set; }

	/// <summary>
	/// Height of the most recently added item; VisibleCheck uses it as the height of every item.
	/// </summary>
	private float ItemHeight;
	/// <summary>
	/// Set when a drag ends and kept until Update sees the content come to rest.
	/// </summary>
	private bool _DragEnded = false;

	[HideInInspector]
	public List<GameObject> ItemObject = new List<GameObject>();
	private Vector2 _PrevScrollPos = new Vector2(0.0f, 0.0f);

	/// <summary>
	/// スクロール終了時に発火
	/// </summary>
	public Action EndEvent { get; set; }

	private float _spacing;
	private float _paddingTop;
	private float _paddingBottom;

	protected override void Start()
	{
		base.Start();
		// Spacing and padding feed the visibility test; without a VerticalLayoutGroup they stay 0.
		var vlg = content.GetComponent<VerticalLayoutGroup>();
		if (vlg != null)
		{
			_spacing = vlg.spacing;
			_paddingTop = vlg.padding.top;
			_paddingBottom = vlg.padding.bottom;
		}
	}

	public enum Direction
	{
		Vertical,
		Horizontal
	}
	/// <summary>
	/// スクロールする向き
	/// </summary>
	[SerializeField]
	protected Direction ScrollDirection;

	/// <summary>
	/// スクロールし始めたら発火
	/// </summary>
	/// <param name="eventData"></param>
	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		HasBegunDrag = true;
	}

	/// <summary>
	/// スクロールの最中に発火
	/// </summary>
	/// <param name="eventData"></param>
	public override void OnDrag(PointerEventData eventData)
	{
		if (IsLock)
		{
			return;
		}
		base.OnDrag (eventData);
		_DragEnded = false;
		VisibleRefresh ();
	}

	/// <summary>
	/// ListView上の変化が起きた場合に発火
	/// </summary>
	public override void OnScroll(PointerEventData data)
	{
		base.OnScroll (data);
		VisibleRefresh ();
	}
	/// <summary>
	/// スクロール終わったの合図
	/// </summary>
	/// <param name="eventData"></param>
	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		HasBegunDrag = false;
		_DragEnded = true;
	}

	/// <summary>
	/// スクロール終了を判定
	/// </summary>
	protected virtual void Update()
	{
		// While inertia still moves the content, visibility is refreshed every frame; once the
		// position changes by less than 0.01 since the previous frame, for example 300.004 then
		// 300.000, the scroll counts as finished.
		if (_DragEnded)
		{
			VisibleRefresh();
			if (ScrollDirection == Direction.Vertical)
			{
				float CurrentPosY = content.anchoredPosition.y;
				if (Mathf.Abs(CurrentPosY - _PrevScrollPos.y) < 0.01f)
				{
					OnEndScroll();
				}
				_PrevScrollPos.y = CurrentPosY;
			}
			else
			{
				float CurrentPosX = content.anchoredPosition.x;
				if (Mathf.Abs(CurrentPosX - _PrevScrollPos.x) < 0.01f)
				{
					OnEndScroll();
				}
				_PrevScrollPos.x = CurrentPosX;
			}
		}
	}

	/// <summary>
	/// オーバーライトして使用
	/// </summary>
	protected virtual void OnEndScroll()
	{
		// Clearing the flag first stops Update from raising EndEvent again on later frames.
		_DragEnded = false;
		GRUtil.SafeCall(EndEvent);
	}

	/// <summary>
	/// ScrollRectに子を追加
	/// </summary>
	/// <param name="Item"></param>
	public virtual void AddChild(GameObject Item)
	{
		ItemObject.Add (Item);
		// worldPositionStays false keeps the item's local layout values under content.
		ItemObject[ItemObject.Count - 1].transform.SetParent(content.transform, false);
		// Overwritten on every add, so all items are assumed to share this height.
		this.ItemHeight = ItemObject[ItemObject.Count - 1].transform.GetComponent<RectTransform>().sizeDelta.y;
		VisibleCheck (ItemObject.Count - 1);
    }

    /// <summary>
    /// 追加した子を返す
    /// </summary>
    /// <returns></returns>
    public virtual GameObject GetChildLast()
    {
		// Returns null when ItemObject is empty.
		if (ItemObject.Count < 1)
		{
			return null;
		}

        return ItemObject[ItemObject.Count - 1];
    }

    /// <summary>
    /// 特定の子を削除
    /// </summary>
    /// <param name="Item"></param>
    public virtual void RemoveChild(GameObject Item)
    {
        ItemObject.Remove(Item);
        // The item leaves the list before the refresh below, so only the remaining items are
        // checked.
        Destroy(Item);
        VisibleRefresh();
    }

	/// <summary>
	/// リスト内の全ての子を削除
	/// </summary>
	public virtual void RemoveAll()
	{
		// Walks backwards because RemoveChild removes each entry from ItemObject during the loop.
		for (int i = ItemObject.Count - 1; i >= 0; i--)
		{
			var item = ItemObject[i];
			RemoveChild(item);
		}
		ItemObject.Clear();
		VisibleRefresh();
	}	

	/// <summary>
	/// リスト内の特定の子を削除
	/// </summary>
	/// <param name="ItemIndex"></param>
	public virtual void RemoveChildIndex(int ItemIndex)
    {
        // Only drops the list entry; the GameObject stays under content and no longer takes part
        // in VisibleRefresh.
        ItemObject.RemoveAt(ItemIndex);
    }


    /// <summary>
    /// 見えているかどうかをリフレッシュ
    /// </summary>
    public virtual void VisibleRefresh()
    {
		for (int i = 0; i <= ItemObject.Count - 1;i++)
        {
            VisibleCheck(i);
        }
    }

    /// <summary>
    /// Decides from arithmetic, not from real item rectangles: with ItemHeight 100, spacing 10,
    /// paddingTop 20, paddingBottom 0, viewport height 500 and content y 300, item 2 ends at
    /// 110*2+100+20 = 340 &gt; 300 and starts at 220 &lt; 800, so it shows; item 1 ends at 230, not
    /// above 300, so it hides.
    /// </summary>
    private void VisibleCheck(int ItemIndex)
    {
        if (ItemObject.Count > 0)
        {
            // 縦方向のスクロール
            GameObject Item = ItemObject[ItemIndex];
            if (Item != null)
            {
                // Only the y axis is tested, whatever ScrollDirection is.
                float YPos = content.anchoredPosition.y;
                bool IsShow = false;
                if ((ItemHeight + _spacing) * ItemIndex + ItemHeight + _paddingTop > YPos)
                {
                    // The viewport height comes from this object's own RectTransform sizeDelta.
                    if ((ItemHeight + _spacing) * ItemIndex - _paddingBottom < YPos + transform.GetComponent<RectTransform>().sizeDelta.y)
                    {
                        IsShow = true;
                    }
                }
                // Each item needs a BaseScrollRectContent on its root object.
                Item.GetComponent<BaseScrollRectContent>().SetVisible(IsShow);
            }
        }
    }

    /// <summary>
    /// リスト内の全ての子を表示状態にする
    /// </summary>
    public void SetAllItemVisible()
    {
        foreach(var obj in ItemObject)
        {
            obj.GetComponent<BaseScrollRectContent>().SetVisible(true);
        }
    }
}
