/*
 * Calls OnPointer each time the pointer enters this object's raycast area, passing no event data.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerEnterEventPanel : MonoBehaviour, IPointerEnterHandler
{
    public Action OnPointer { get; set; }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GRUtil.SafeCall(OnPointer);
    }
}
