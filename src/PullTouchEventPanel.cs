/*
 * Sends press, drag and release on this object to BeganEvent, MoveEvent and EndEvent, passing only
 * the screen position. Unlike TouchEventPanel it has no lock.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PullTouchEventPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IDragHandler
{
    public Action<Vector2> BeganEvent { get; set; }
    public Action<Vector2> MoveEvent { get; set; }
    public Action<Vector2> EndEvent { get; set; }

    public void OnPointerDown(PointerEventData eventData)
    {
        GRUtil.SafeCall(BeganEvent, eventData.position);
    }
    public void OnDrag(PointerEventData eventData)
    {
        GRUtil.SafeCall(MoveEvent, eventData.position);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Unity sends pointer-up to the object that received the press, so this position may lie
        // outside the panel.
        GRUtil.SafeCall(EndEvent, eventData.position);
    }
}
