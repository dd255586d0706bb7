/*
 * Fills the premiere gacha tab with an optional period banner and a premiere cell for each current
 * gacha of type Premiere, followed by an empty footer spacer. During the tutorial phase GachaTop1,
 * the tutorial gacha is placed first.
 */
using UnityEngine;

public class GachaPremiereScrollView : AbstractGachaScrollRect
{
    public override void Init(GachaTabToggle TabToggle)
    {
        this.ChargeType = GachaTabToggle.TabType.Premiere;
        base.Init(TabToggle);
    }

    protected override void GenerateCell()
    {
        RemoveAll();

        var gachaEntityList = SVC.Entity.GetCurrentGachaList();
        // チュートリアルガチャの場合
        var tutorial_gacha_id = (int)GM.I.GetParam("tutorial_gacha_id");
        if (SVC.Tutorial.MainPhase == MainTutorialPhase.GachaTop1)
        {
            var GachaInfo = SVC.Entity.GetGachaInfo(tutorial_gacha_id);
            // Inserting at 0 puts the tutorial gacha ahead of all other entries.
            gachaEntityList.Insert(0, GachaInfo);
        }

        // Declared outside the loop, so premiere cells receive 0, 1, 2 and so on in list order.
        int jump = 0;
        foreach (var gachaInfo in gachaEntityList)
        {
            if (gachaInfo.Type == GachaKey.Premiere)
            {
                if (gachaInfo.StartDate != GlobalWord.MasterNull &&
                    gachaInfo.EndDate != GlobalWord.MasterNull &&
                    gachaInfo.GachaId != tutorial_gacha_id)
                {
                    var addObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/13_Gacha/Period"));
                    var CellComp = addObj.GetComponentInChildren<CellGachaTerm>();
                    CellComp.Init(gachaInfo);
                    addObj.transform.SetParent(content.transform);
                    addObj.transform.localScale = new Vector3(1, 1, 1);
                }

                var addObj2 = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/13_Gacha/Premiere/Premiere"));
                var CellComp2 = addObj2.GetComponentInChildren<CellGacha>();
                addObj2.transform.SetParent(content.transform);
                addObj2.transform.localScale = new Vector3(1, 1, 1);
                CellComp2.Init(gachaInfo, jump++, false);
                // Each cell receives this scroll view as its parent scroll, after it has been
                // parented and initialised.
                CellComp2.UpdateParentScrollRect(this);
            }
        }

        // フッター用空セル
        var empty_obj = new GameObject("content_empty");
        empty_obj.AddComponent<RectTransform>();
        empty_obj.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 100);
        empty_obj.transform.SetParent(content.transform);
    }
}
