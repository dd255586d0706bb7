/*
 * Sends the pointer's screen position to MoveEvent on the press and on every drag, so handlers get
 * the first touch point as well as the later ones.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveTouchEventPanel : MonoBehaviour,IPointerDownHandler,IDragHandler
{
    public Action<Vector2> MoveEvent { get; set; }

    public void OnPointerDown(PointerEventData eventData)
    {
        GRUtil.SafeCall(MoveEvent, eventData.position);
    }
    public void OnDrag(PointerEventData eventData)
    {
        GRUtil.SafeCall(MoveEvent, eventData.position);
    }
}
