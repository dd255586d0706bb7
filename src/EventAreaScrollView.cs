/*
 * Builds the event tab's area list, adding one CellArea for each area that is not locked.
 */
using UnityEngine;

public class EventAreaScrollView : AbstractAreaScrollRect
{
    public override void Init(AreaTabToggle TabToggle)
    {
        this.ChargeType = AreaTabToggle.TabType.Event;
        base.Init(TabToggle);
    }

    protected override void GenerateCell()
    {
        SVC.Stage.UnLockNextStage(1,1);

        // Walking backwards puts the last master entry at the top; locked areas get no cell.
        for (int i = GD.M.AreaList.Count - 1; i >= 0; i--)
        {
            AreaEntity masterInfo = GD.M.AreaList[i];
            var stageState = SVC.Stage.GetPlayerAreaFromArea(masterInfo).State;

            if (stageState == StageState.Lock)
            {
                continue;
            }

            var cellObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/01_Quest/SelectArea/AreaContent"));
            CellArea Cell = cellObj.GetComponentInChildren<CellArea>();
            Cell.Init(masterInfo);

            // AddChild registers the cell with the visibility check.
            AddChild(cellObj);
        }
    }
}
