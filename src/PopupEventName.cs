/*
 * Lets the player edit their event name. Init fills the labels and puts the stored event name in
 * the input field. OK checks the text with SVC.Event.IsNgName: a rejected name opens a common
 * popup whose OK hides it and calls ReleaseOk. An accepted name goes to ChangeCB, is sent to
 * UpdateUserName, and then the popup hides.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupEventName : BasePopup
{
    [SerializeField]
    private InputField InputField;

    public void Init(Action<string> ChangeCB)
    {
        this.Description.text = GM.I.GetWord("event_name_desc");
        this.OkText.text      = GM.I.GetWord("event_name_ok");
        this.NoText.text      = GM.I.GetWord("event_name_no");
        InputField.text = GD.M.PlayerEntity.Value.EventName;
        OkEvent = () =>
        {
            if (SVC.Event.IsNgName(InputField.text))
            {
                ShowNgNamePopup();
            }
            else
            {
                // ChangeCB runs before the update request, and the request is given a null
                // callback, so the caller gets the new name without waiting on the request.
                ChangeCB(InputField.text);
                SVC.Event.UpdateUserName(InputField.text, null);
                Hide(null);
            }
        };
    }

    private void ShowNgNamePopup()
    {
        PopupCommon popup                = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
        string      title                = GM.I.GetWord("event_name_ng_title");
        string      desc                 = GM.I.GetWord("event_name_ng_desc");
        popup.Init(title, desc, false);
        popup.OkEvent = () => popup.Hide(() => ReleaseOk());
    }
}
