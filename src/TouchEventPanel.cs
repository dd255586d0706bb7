/*
 * Sends press, drag and release to BeganEvent, MoveEvent and EndEvent with the full
 * PointerEventData, and drops all three while IsLock is true. The handlers are virtual, and
 * ScrollTouchEventPanel overrides OnDrag. BasePopup sets EndEvent on its background panel.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchEventPanel : MonoBehaviour, IPointerDownHandler,IDragHandler, IPointerUpHandler
{
    public Action<PointerEventData> BeganEvent { get; set; }
    public Action<PointerEventData> MoveEvent { get; set; }
    public Action<PointerEventData> EndEvent { get; set; }

    // ロックしているかどうか(押しても反応しなくなる)
    public bool IsLock {get;set;}

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        // The lock is checked for each event, so locking during a press also stops the later drag
        // and release events.
        if(IsLock){
            return;
        }

        GRUtil.SafeCall(BeganEvent, eventData);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if(IsLock){
            return;
        }

        GRUtil.SafeCall(MoveEvent, eventData);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if(IsLock){
            return;
        }

        GRUtil.SafeCall(EndEvent, eventData);
    }
}
