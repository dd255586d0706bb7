/*
 * Declares one drag handler that receives Unity's PointerEventData.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public interface IContentEditable
{
    /// <summary>
    /// ドラッグイベント
    /// </summary>
    void OnDrag(PointerEventData eventData);
}
