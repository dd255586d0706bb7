/*
 * Opens the pause popup on click and starts loading a screenshot on press, both only after the
 * main tutorial is finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;

public class PauseButton : CommonButton, IPointerDownHandler
{
  private bool IsShowPausePopup;

  protected override void Awake()
  {
    base.Awake();

    // The click subscription is registered only if the tutorial was already finished at Awake.
    if( !SVC.Tutorial.IsFinishTutorial() ) return;

    Button.OnClickAsObservable().Subscribe( _ =>
    {
      // チュートリアル中は開かない
      if( !SVC.Tutorial.IsFinishTutorial() ) return;
      if( IsShowPausePopup ) return;
      // Blocks further popups until the popup's Init callback clears the flag.
      IsShowPausePopup = true;
      
      PopupPause PausePopup = Instantiate( GRResourceCommon.LoadPrefab( "Prefabs/Scene/UI/Pause/Pause" ) ).GetComponent<PopupPause>();
      PausePopup.Init( () => { IsShowPausePopup = false; } );
    }).AddTo( this );
  }

  public void OnPointerDown( PointerEventData eventData )
  {
    // チュートリアル中は何もしない
    if( !SVC.Tutorial.IsFinishTutorial() ) return;
    StartCoroutine( SVC.Share.LoadScreenshot() );
  }
}
