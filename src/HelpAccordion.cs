/*
 * Plays a tap sound and toggles a help item, letting HelpDetailView resize the content around it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UIWidgets;

/// <summary>
/// ヘルプ用アコーディオン
/// </summary>
public class HelpAccordion : Accordion
{
    [SerializeField]
    private HelpDetailView HelpDetailView;

    public override void ToggleItem(AccordionItem item)
    {
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeTap);

        RectTransform _helpcell = item.ContentObject.GetComponent<RectTransform>();
        // The size is captured before toggling and passed to AdaptContentSize only when the item
        // opens; InitContentSize runs on both paths.
        Vector2 _helpOldCellSize = _helpcell.sizeDelta;

        HelpDetailView.InitContentSize();
        if (item.Open)
        {
            Close(item);
        }
        else
        {
            Open(item);
            HelpDetailView.AdaptContentSize(_helpOldCellSize);
        }
    }
}
