/*
 * Turns long presses on a list item into drag sorting through EditableContainer. When the long
 * press fills, the parent scroll is locked and the floating copy is created. On release the scroll
 * is unlocked, items are renumbered in their new order, SortEndEvent is raised and the copy is
 * removed. Nothing is sorted while the container's IsSorting is off.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class EditableContent : MonoBehaviour
{
	private const float SelectedScale = 1f;

	[SerializeField]
	private EditableContainer Container;
	[SerializeField]
	private BaseScrollRect _ParentScroll;

	public BaseScrollRect ParentScroll
	{
		get
		{
			return _ParentScroll;
		}
		private set
		{
			_ParentScroll = value;
		}
	}

	/// <summary>
	/// 並び替え中のアイテムのインデックス
	/// </summary>
	public int Index { get; set; }

	/// <summary>
	/// 長押し終了時に発火
	/// </summary>
	public Action SortEndEvent { get; set; }

    public bool HasStartedSort { get; private set; }

	void Start()
	{
        var lptp = GetComponent<LongTouchEventPanel>();
        lptp.DownEvent += OnPointerDown;
        lptp.FillEvent += StartSort;
        lptp.UpEvent += EndSort;
        // A cancelled press only resets scale, the scroll lock and the indices.
        lptp.CancelEvent += Init;
    }

    void Init()
    {
        if (Container.IsSorting)
        {
            GetComponent<RectTransform>().localScale = Vector3.one;
        }
        ParentScroll.IsLock = false;
        Container.InitItemIndex();
    }

    private void OnPointerDown()
    {
        if (Container.IsSorting)
        {
            GetComponent<RectTransform>().localScale = Vector3.one * SelectedScale;
        }
    }

    /// <summary>
    /// 並び替え開始
    /// </summary>
    private void StartSort()
    {
        if (Container.IsSorting == false) return;

        // スクロールが始まってたら無視
        if (ParentScroll.HasBegunDrag) return;

        // Locking keeps the parent scroll from moving while the copy is dragged.
        ParentScroll.IsLock = true;
        HasStartedSort = true;

        Container.InitItemIndex();
        Container.AddMovableItem(gameObject);
    }

    /// <summary>
    /// 並び替え終了
    /// </summary>
	private void EndSort()
	{
        // Init runs first, so indices are renumbered from the new sibling order before
        // SortEndEvent fires.
        Init();

        GRUtil.SafeCall(SortEndEvent);

        if (!Container.IsSorting || !HasStartedSort) return;

        // HasStartedSort stays true for 0.1 s after release; AddTo disposes the timer if this
        // object is destroyed first.
        Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(_ =>
        {
            HasStartedSort = false;
        }).AddTo(this);
        
        GetComponent<CanvasGroup>().alpha = 1;
        Container.RemoveMovableItem();
    }
}
