/*
 * Ticket gacha variant: after base Init it shows how many items of the entity's TicketType the
 * player holds, and it moves to the gacha performance scene when the base class asks.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupGachaTicket : BasePopupGacha
{
    public override void Init(GachaEntity entity)
    {
        base.Init(entity);
        
        this.MyItemCountText.text = SVC.Item.GetItemCount(entity.TicketType).ToString();
    }
    
    protected override void ChangeGachaPerformanceScene()
    {
        SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.GachaPerformance);
    }
}
