/*
 * A gacha popup variant that shows the player's silver count after base Init, draws no ratio
 * cells, and switches to the gacha performance scene when the base class asks.
 */
using UnityEngine;

public class PopupGachaNormal : BasePopupGacha
{
    public override void Init(GachaEntity entity)
    {
        base.Init(entity);
        
        this.MyItemCountText.text = SVC.Item.GetItemCount(ItemKey.Silver).ToString();
    }

    protected override void RatioCellInit()
    {
    }
    
    protected override void ChangeGachaPerformanceScene()
    {
        SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.GachaPerformance);
    }
}
