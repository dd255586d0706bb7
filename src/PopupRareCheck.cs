/*
 * Rare-check confirmation popup with localized texts. Awake calls InheritComponent before the base
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupRareCheck : PopupCommon
{
    protected override void Awake()
    {
        InheritComponent();
        base.Awake();
    }

    public void Init(System.Action OkEvent)
    {
        var title = GM.I.GetWord("rare_check_title");
        var desc = GM.I.GetWord("rare_check_desc");
        var ok = GM.I.GetWord("rare_check_ok");
        var no = GM.I.GetWord("rare_check_no");
        OkText.text = ok;
        NoText.text = no;

        // The parameter hides the OkEvent field, so the field is reached through this. The popup
        // finishes hiding before the given action is called safely.
        this.OkEvent = () =>
        {
            Hide(() =>
            {
                GRUtil.SafeCall(OkEvent);
            });
        };

        Init(title, desc, true);
    }
}
