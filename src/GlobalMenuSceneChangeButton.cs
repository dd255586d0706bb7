/*
 * A scene-change button inside the global menu that also slides the menu out and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class GlobalMenuSceneChangeButton : ChangeSceneButton
{
	//=======================================================//
  // SerializeField 変数
  //=======================================================//

  // SlideAnimationを実行するオブジェクト
  [SerializeField]
  private GameObject GlobalMenuObject;
  [SerializeField]
  private bool IsDebugMenuButton;

  public override void OnButtonDown()
  {
    IsGlobalMenuBtn = true;
    base.OnButtonDown();

    // グローバルメニューを閉じる
    GlobalMenuObject.GetComponent<BaseAnimator>().Play("Screen_Out", () =>
  {
    // Unity reports a destroyed component as null, so Destroy runs only if this button still
    // exists.
    if( this != null ) Destroy( GlobalMenuObject );
  });
  }
}
