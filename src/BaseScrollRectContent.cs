/*
 * Shows or hides an item's inner wrapper object, calling SetActive only when the requested state
 * changes.
 */
using UnityEngine;

public class BaseScrollRectContent : MonoBehaviour
{
    [SerializeField]
    private GameObject WrapperVisible;

    private bool IsVisible = true;

    public void SetVisible(bool visible)
    {
        if (IsVisible != visible)
        {
            IsVisible = visible;
            WrapperVisible.SetActive(visible);
        }
    }
}
