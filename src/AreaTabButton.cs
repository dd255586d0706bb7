/*
 * A tab button that sets the stage type before the base tab animation runs: Normal only for
 * SelectAreaNormal, Event for any other state.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class AreaTabButton : BaseTabButton
{
  public void ShowDefaultArea()
  {
    OnButtonDown();
  }

  protected override void OnButtonDown()
  {
    if( StateName == State.SelectAreaNormal ) SVC.Stage.StageTypeValue = StageType.Normal;
    else                                      SVC.Stage.StageTypeValue = StageType.Event;

    base.OnButtonDown();
  }
}
