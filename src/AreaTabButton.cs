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
    if( StateName == State.SelectAreaNormal ) SVC.Stage.StageTypeValue = Stage.StageType.Normal;
    else                                      SVC.Stage.StageTypeValue = Stage.StageType.Event;

    base.OnButtonDown();
  }
}
