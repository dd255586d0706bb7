/*
 * Shows one day of a login bonus: the day number, plus either a ball element or a ticket image,
 * depending on the reward's item type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoginBallElement : BaseAnimator {
    [SerializeField]
    GameObject Element;
    [SerializeField]
    GameObject Ticket;
    [SerializeField]
    Text Text_Number;

    public void Init(LoginBonusEntity Entity, int Index) {
        // The seventh day (Index 6) gets a day suffix after its number; the others show just Index
        // + 1.
        if (Index == 6) {
            Text_Number.text = (Index + 1) + "日目";
        } else {
            Text_Number.text = (Index + 1).ToString();
        }
        CommonBallElement OriginResultBallElement;
        OriginResultBallElement = Element.GetComponentInChildren<CommonBallElement>();
        // The ball is built from Entity.Param before the type is checked, though only the Ball
        // case uses it; types other than Ball and Ticket leave the element as it was.
        var MasterEntity = SVC.Ball.CreateNewBall(Entity.Param, false);
        var t = SVC.Item.GetItemType(Entity.Type);
        switch (t) {
			case ItemType.Ball:
				OriginResultBallElement.Init(MasterEntity, false);
				break;
			case ItemType.Ticket:
                Element.SetActive(false);
                Ticket.SetActive(true);
				break;
        }

        // Only a ball on the seventh day gets the big background.
        if (Index == 6 && t == ItemType.Ball) {
            OriginResultBallElement.SetBigBg();
        }
    }
}
