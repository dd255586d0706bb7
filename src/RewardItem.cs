/*
 * Fills in one reward row. It writes the count with a "×" prefix, shows the Ticket or Coin icon to
 * match the type, and for a ball shows Ball with a CommonBallElement built from a new ball entity.
 * Coin may be left unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItem : BaseAnimator{

	[SerializeField]
    private UnityEngine.UI.Text Text_number;
    [SerializeField]
    private GameObject Ball;
    [SerializeField]
    private UnityEngine.UI.Image Ticket;
    [SerializeField]
    private UnityEngine.UI.Image Present;
    [SerializeField]
    private UnityEngine.UI.Image Coin;
	
	public void Init(CommonRewardEntity Info){
		var itemType = SVC.Item.GetItemType(Info.Type);
		
		// A count of 3 shows "×3".
		Text_number.text = "×" + Info.Count.ToString();
		
        Ticket.gameObject.SetActive(itemType == ItemType.Ticket);
        if(Coin != null){
          Coin.gameObject.SetActive(itemType == ItemType.Coin);
        }

        switch(itemType){
            case ItemType.Ball:
                Ball.SetActive(true);
                var rewardBall = Ball.GetComponentInChildren<CommonBallElement>();
                var newEntity = SVC.Ball.CreateNewBall(Info.Param, false);
                rewardBall.Init(newEntity);
                break;
            case ItemType.Coin:
            case ItemType.Ticket:
				// Ball is shown only for ball rewards. For types other than ball, coin and ticket,
				// its active state is left unchanged.
				Ball.SetActive(false);
				break;
		}
	}
}
