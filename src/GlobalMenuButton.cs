/*
 * Opens the global menu by instantiating the GlobalMenu prefab under Canvas, but only once the
 * main tutorial is finished; each tap adds a new instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

public class GlobalMenuButton : CommonButton
{
  [SerializeField]
  private GameObject Canvas;

  [SerializeField]
  private GameObject GlobalMenu;

  protected override void OnButtonDown()
  {
    // ( チュートリアル中は開かない )
    if( !SVC.Tutorial.IsFinishTutorial() ) return;
    Instantiate( GlobalMenu, Canvas.transform );
  }
}
