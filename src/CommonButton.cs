/*
 * The standard button. RequireComponent makes Unity add a Button, an Animator and a ColorGroup,
 * and Awake feeds mouse presses and releases into the Animator's Untapped flag. SetEnabled
 * switches interactivity together with the Normal or Disabled animation state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using UniRx.Triggers;
using System;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(ColorGroup))]
public class CommonButton : BaseButton
{
  ///=============================================================
  /// 関数 ( Publicメソッド )
  ///=============================================================
  protected override void Awake()
  {
    base.Awake();

    // このボタンによって画面がタッチされた時の反応を行う
    var updateObservable = Observable.Publish<Unit>(Button.UpdateAsObservable()).RefCount();
    // One shared per-frame stream drives both subscriptions. The mouse checks are global, so a
    // press or release anywhere on screen sets the flag.
    updateObservable.Where( _ => Input.GetMouseButtonDown( 0 ) ).Subscribe( _ =>
    {
      // タッチしていない状態を解除
      Animator.SetBool("Untapped", false);
    }).AddTo( this );

    // エンドのタッチといい感じに連携する
    updateObservable.Where( _ => Input.GetMouseButtonUp( 0 ) ).Subscribe( _ =>
    {
      // タッチしていない状態にする
      Animator.SetBool("Untapped", true);
    }).AddTo( this );
  }

  // ボタンの有効・無効の表示を切り替える
  public void SetEnabled( bool Enabled )
  {
    GetComponent<Button>().interactable = Enabled;
    if( Enabled ) this.Play( "Normal" );
    else          this.Play( "Disabled" );
  }

  // ボタンのテキストを変更する
  public void ChangeButtonText( string ButtonText )
  {
    Text.text = ButtonText;
  }
}
