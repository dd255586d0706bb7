/*
 * Sort popup whose OK action saves the current selection as the recommended party, then refreshes
 * the table and closes.
 */
using UnityEngine;

public class PopupRecommend : PopupSort
{
    public override void Init(PlayerSortEntity SortEntity, ITable Table)
    {
        base.Init(SortEntity, Table);

        OkEvent = () =>
        {
            SVC.Party.UpdateRecommendParty(CurrentSortEntity);
            Table.UpdateTable();
            Hide();
        };
    }
}
