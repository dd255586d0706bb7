/*
 * Shows the error popup for a failed gacha attempt, choosing the localized title, description and
 * OK label by GachaService.ErrorType. Awake takes the component references through
 * InheritComponent before base Awake. Only the Full case sets OkEvent, which sends the player to
 * the ball top scene. The popup is built without a No button.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupGachaValidate : PopupCommon
{
    protected override void Awake()
    {
        InheritComponent();
        base.Awake();
    }

    public void Init(GachaService.ErrorType Type)
    {
        // An ErrorType not listed in the switch leaves these three strings as initialized here.
        string title = string.Empty;
        string desc  = string.Empty;
        string ok    = string.Empty;
        switch (Type)
        {
            case GachaService.ErrorType.Gold:
                title = GM.I.GetWord("short_gold_title");
                desc  = GM.I.GetWord("short_gold_desc");
                ok    = GM.I.GetWord("short_gold_ok");
                break;
            case GachaService.ErrorType.Silver:
                title = GM.I.GetWord("short_silver_title");
                desc  = GM.I.GetWord("short_silver_desc");
                ok    = GM.I.GetWord("short_silver_ok");
                break;
            case GachaService.ErrorType.Ticket:
                title = GM.I.GetWord("short_ticket_title");
                desc  = GM.I.GetWord("short_ticket_desc");
                ok    = GM.I.GetWord("short_ticket_ok");
                break;
            case GachaService.ErrorType.Purchase:
                title = GM.I.GetWord("purchase_failure_title");
                desc  = GM.I.GetWord("purchase_failure_desc");
                ok    = GM.I.GetWord("purchase_failure_ok");
                break;
            case GachaService.ErrorType.Full:
                title = GM.I.GetWord("ball_full_title");
                desc  = GM.I.GetWord("ball_full_desc");
                ok    = GM.I.GetWord("ball_full_ok");
                // The other cases leave OkEvent as it was before Init.
                OkEvent = () => SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.BallTop);
                break;
            default:
                break;
        }
        (this as PopupCommon).Init(title, desc, false);
        // The OK label is set after Init, so it overrides whatever Init left on it.
        OkText.text = ok;
    }
}
