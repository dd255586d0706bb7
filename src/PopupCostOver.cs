/*
 * A common popup that takes its references through InheritComponent before base Awake runs, then
 * fills in the cost-over title, description and OK label on Start, with no No button.
 */
using UnityEngine;

public class PopupCostOver : PopupCommon
{
    protected override void Awake()
    {
        InheritComponent();
        base.Awake();
    }

    protected override void Start()
    {
        string title = GM.I.GetWord("cost_over_title");
        string desc  = GM.I.GetWord("cost_over_desc");
        string ok    = GM.I.GetWord("cost_over_ok");

        base.Init(title, desc, false);
        OkText.text = ok;

        base.Start();
    }
}
