/*
 * Lets the user reorder a list by dragging a floating copy of one item. AddMovableItem clones the
 * pressed item under RootView, hides the original and stops vertical scrolling. OnDrag moves the
 * copy and uses the accumulated drag distance to move the original's parent to a new sibling
 * index. RemoveMovableItem destroys the copy and restores scrolling, and InitItemIndex numbers the
 * items by hierarchy order so the index math starts from the current layout.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(ScrollRect))]
public class EditableContainer : MonoBehaviour, IContentEditable
{
	private const float SelectedScale = 1f;
	private const float NormalScale = 1f;
	private const float MoveLimitTop = 515f;
	private const float MoveLimitBottom = 70f;

	[SerializeField]
	private Transform RootView;
	[SerializeField]
	private GameObject SelectedItem;

	private EditableContent SelectedItemInRow;
	private float MoveValue = 0f;
	private int PrevIndex;

	[SerializeField]
	private bool _IsSorting = true;
	public bool IsSorting
	{
		get
		{
			return this._IsSorting;
		}
		set
		{
			this._IsSorting = value;
		}
	}

	public Action RemoveMovableItemCB { private get; set; }

	public void InitItemIndex()
	{
		// GetComponentsInChildren returns hierarchy order and skips inactive objects by default;
		// disabled components are filtered out too.
		var list = GetComponentsInChildren<EditableContent>().Where(content => content.enabled).ToArray();
		for (int i = 0; i < list.Length; i++)
		{
			list[i].Index = i;
		}
	}

	public void AddMovableItem(GameObject item)
	{
		MoveValue = 0f;
		item.GetComponent<RectTransform>().localScale = Vector3.one;
		SelectedItemInRow = item.GetComponent<EditableContent>();
		SelectedItem = Instantiate(item);
		SelectedItem.transform.SetParent(RootView);
		// Alpha 0 hides the original while it keeps its slot in the layout.
		item.GetComponent<CanvasGroup>().alpha = 0;

		GetComponent<ScrollRect>().vertical = false;

		var editItem = SelectedItem.GetComponent<RectTransform>();
		var sourceItem = item.GetComponent<RectTransform>();
		editItem.position = sourceItem.position;
		editItem.localScale = Vector3.one * SelectedScale;
	}

	public void RemoveMovableItem()
	{
		if (SelectedItem == null)
		{
			return;
		}
		GetComponent<ScrollRect>().vertical = true;
		Destroy(SelectedItem);
		SelectedItem = null;
		GRUtil.SafeCall(RemoveMovableItemCB);
	}

	// If drag edit mode, move editing item
	public void OnDrag(PointerEventData eventData)
	{
		if (IsSorting == false || SelectedItem == null) { return; }

		// まず移動させて実際のindexを取得
		var position = SelectedItem.GetComponent<RectTransform>().anchoredPosition;
		position.y += eventData.delta.y;
		// Added before the limit check, so movement rejected at the limits still counts toward the
		// index shift.
		MoveValue += eventData.delta.y;

		if (position.y < MoveLimitBottom || position.y > MoveLimitTop)
		{
			return;
		}

		SelectedItem.GetComponent<RectTransform>().anchoredPosition = position;

		var content = GetComponent<ScrollRect>().content;

		var intDeltaY = (int)Math.Abs(MoveValue);
		// Whole item heights dragged become the shift: MoveValue -250 with height 100 gives 2, and
		// because y grows upward a negative MoveValue moves the item to Index+2, further down the
		// list.
		var _moveIndex = intDeltaY / (int)SelectedItem.GetComponent<RectTransform>().sizeDelta.y;
		_moveIndex = MoveValue < 0 ? _moveIndex : -_moveIndex;

		var index = SelectedItemInRow.Index + _moveIndex;
		if (index < 0 || content.childCount - 1 < index)
		{
			return;
		}
		
		if (index == this.PrevIndex)
		{
			return;
		}
		
		// The item's parent is the object reordered within content, which is why the range check
		// above uses content.childCount.
		SelectedItemInRow.transform.parent.SetSiblingIndex(index);
		this.PrevIndex = index;
	}
}
