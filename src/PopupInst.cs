/*
 * A popup that adds nothing to its base class beyond calling the base Start.
 */
using UnityEngine;

public class PopupInst : BasePopup
{
    protected override void Start()
    {
        base.Start();
    }
}
