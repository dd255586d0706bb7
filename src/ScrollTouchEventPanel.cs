/*
 * A TouchEventPanel that passes drags on to a ScrollRect, so the scroll view underneath still
 * scrolls. A drag whose first delta is under 20 pixels on both axes does not start a scroll.
 * IsScrollingScreen lets handlers tell a scroll apart from a tap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollTouchEventPanel:TouchEventPanel, IBeginDragHandler, IEndDragHandler
{
    [SerializeField]
    private ScrollRect ScrollView;

    private float ScrollThreshold = 20f;

    // スクロールしているかどうか
    public bool IsScrollingScreen { get; private set; }

    public void OnBeginDrag(PointerEventData eventData)
    {
        IsScrollingScreen = true;

        // A first delta of (5, 12) stays under 20 on both axes, so no scroll starts. A delta of
        // (0, 25) starts one.
        if (Math.Abs(eventData.delta.x) < ScrollThreshold && Math.Abs(eventData.delta.y) < ScrollThreshold)
        {
            IsScrollingScreen = false;
            return;
        }

        ScrollView.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        // This override does not call the base, so MoveEvent and IsLock are not used during drags.
        // Any drag sets the flag, so OnEndDrag then passes the end on to the scroll view.
        IsScrollingScreen = true;

        ScrollView.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsScrollingScreen)
        {
            IsScrollingScreen = false;
            return;
        }
        ScrollView.OnEndDrag(eventData);

        IsScrollingScreen = false;
    }
}
