/*
 * On start, fills the list with one help cell per help topic, followed by a bottom buffer cell.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HelpScrollView : BaseScrollRect
{
    void Start()
    {
        GenerateCell();
    }

    private void GenerateCell()
    {
        var helpTopInfoList = SVC.Help.GetHelpTopInfoList();
        for (int i = 0; i < helpTopInfoList.Count; i++)
        {
            GameObject addObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Cell/CellHelp"));
            CellHelp CellComp = addObj.GetComponentInChildren<CellHelp>();
            CellComp.Init(i, helpTopInfoList[i]);

            // AddChild registers each cell with the visibility check; the buffer below goes
            // straight under content and is not registered.
            AddChild(addObj);
        }

        Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Cell/CellBottomBuffer"), content);
    }
}
