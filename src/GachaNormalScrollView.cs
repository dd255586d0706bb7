/*
 * Fills the normal gacha tab from the current gacha list. Each Normal entry, and each Ticket entry
 * the player holds tickets for, gets an optional period banner followed by its gacha cell. A cell
 * receives the first draw-count record with a matching GachaId if one exists. An empty footer
 * spacer closes the list.
 */
using UnityEngine;

public class GachaNormalScrollView : AbstractGachaScrollRect
{
    public override void Init(GachaTabToggle TabToggle)
    {
        this.ChargeType = GachaTabToggle.TabType.Normal;
        base.Init(TabToggle);
    }

    protected override void GenerateCell()
    {
        RemoveAll();

        var gachaEntityList = SVC.Entity.GetCurrentGachaList();
        var gachaCountList = SVC.Gacha.GetNormalAndTicketGachaCountList();

        foreach (var gachaInfo in gachaEntityList)
        {
            // 自身のガチャに該当したログがあるか検索
            var pickUpGachaCountList = gachaCountList.FindAll(x => x.GachaId == gachaInfo.GachaId);

            // Declared inside the loop, so it restarts at 0 for every gacha entry.
            int jump = 0;
            if (gachaInfo.Type == GachaKey.Normal)
            {
                GenerateTermCell(gachaInfo);

                GameObject addObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/13_Gacha/Normal"));
                CellGacha CellComp = addObj.GetComponentInChildren<CellGacha>();
                // Only the first matching count record is passed; without one, the overload that
                // takes false is used.
                if (pickUpGachaCountList.Count > 0)
                {
                    CellComp.Init(gachaInfo, jump++, pickUpGachaCountList[0]);
                }
                else
                {
                    CellComp.Init(gachaInfo, jump++, false);
                }
                addObj.transform.SetParent(content.transform);
                // SetParent keeps world scale by default, so local scale is reset to 1 after
                // reparenting.
                addObj.transform.localScale = new Vector3(1, 1, 1);
            }

            // Ticket gachas appear only while the player holds at least one ticket of that type.
            if (gachaInfo.Type == GachaKey.Ticket && SVC.Item.GetItemCount(gachaInfo.TicketType) > 0)
            {
                GenerateTermCell(gachaInfo);

                GameObject addObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/13_Gacha/Ticket"));
                CellGacha CellComp = addObj.GetComponentInChildren<CellGacha>();
                if (pickUpGachaCountList.Count > 0)
                {
                    CellComp.Init(gachaInfo, jump++, pickUpGachaCountList[0]);
                }
                else
                {
                    CellComp.Init(gachaInfo, jump++, false);
                }
                addObj.transform.SetParent(content.transform);
                addObj.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        // フッター用空セル
        var empty_obj = new GameObject("content_empty");
        empty_obj.AddComponent<RectTransform>();
        // A fixed-size empty RectTransform added last leaves space below the final cell.
        empty_obj.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 100);
        empty_obj.transform.SetParent(content.transform);
    }

    /// <summary>
    /// ガチャバナー表示
    /// </summary>
    private void GenerateTermCell(GachaEntity GachaInfo)
    {
        // The period banner is shown only when both the start and end dates differ from
        // GlobalWord.MasterNull.
        if (GachaInfo.StartDate != GlobalWord.MasterNull && GachaInfo.EndDate != GlobalWord.MasterNull)
        {
            GameObject addObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/13_Gacha/Period"));
            CellGachaTerm CellComp = addObj.GetComponentInChildren<CellGachaTerm>();
            CellComp.Init(GachaInfo);
            addObj.transform.SetParent(content.transform);
            addObj.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
