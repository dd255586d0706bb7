/*
 * A horizontal banner scroller that passes drag start and drag movement to an outer ScrollRect
 * before handling them itself, so the outer list also receives the gesture.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GachaBannerScrollRect : FixedScrollRect
{
    private ScrollRect ParentScroll;

    /// <summary>
    /// Must be called before any drag, because both overrides use ParentScroll; it also sets the
    /// horizontal scroll direction.
    /// </summary>
    public void  UpdateParentScrollRect(ScrollRect ParentScroll)
    {
        this.ParentScroll = ParentScroll;

        ScrollDirection = Direction.Horizontal;
    }

    /// <summary>
    /// スクロールし始めたら発火
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        ParentScroll.OnBeginDrag(eventData);

        base.OnBeginDrag(eventData);
    }

    /// <summary>
    /// スクロールの最中に発火
    /// </summary>
    /// <param name="eventData"></param>
	public override void OnDrag(PointerEventData eventData)
    {
        ParentScroll.OnDrag(eventData);

        base.OnDrag(eventData);
    }
}
