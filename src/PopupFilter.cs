/*
 * Adds item and rarity filter groups to the sort popup: after the PopupSort Init, each group is
 * shown unless its matching hidden flag is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupFilter : PopupSort
{
    [SerializeField]
    private GameObject ItemGroup;
    [SerializeField]
    private GameObject RareGroup;

    public void Init(PlayerSortEntity SortEntity, ITable Table, bool IsItemFilterHidden, bool IsRareFilterHidden)
    {
        base.Init(SortEntity, Table);
        this.ItemGroup.SetActive(!IsItemFilterHidden);
        this.RareGroup.SetActive(!IsRareFilterHidden);
    }
}
