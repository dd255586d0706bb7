/*
 * Fills an event detail popup with its localized title, the event's term text and the No label. It
 * hides the OK button when SVC.Event.IsContainPresentFromReward returns false for the entity's id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupEventDetail : BasePopup
{
    [SerializeField]
    private Text Text_Date;
    [SerializeField]
    private Image CutinBoss;
    [SerializeField]
    private Image Type;

    public void Init(EventEntity Entity)
    {
        this.Title.text        = GM.I.GetWord("event_detail_title");
        this.Text_Date.text = GM.I.GetWord("event_term") + " " + SVC.Event.GetTermText(Entity);
        this.NoText.text    = GM.I.GetWord("event_detail_no");

        if(!SVC.Event.IsContainPresentFromReward(Entity.Id))
            this.OkButton.gameObject.SetActive(false);
    }
}
