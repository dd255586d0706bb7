/*
 * Base for clickable buttons, built on BaseAnimator's setup. Awake subscribes to the Button's
 * click stream, and each click plays the tap sound, calls the overridable OnButtonDown, then the
 * code-assigned Event and finally the inspector UnityEvent. Once IsOnce is set, clicks after the
 * first are ignored because IsDown was set by the first click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using System;

///=============================================================
/// 　・ボタンにコンポーネントを連結する
/// :Class
///=============================================================
public class BaseButton : BaseAnimator
{
  /////////////////////////////////////////////////////
  // Property
  /////////////////////////////////////////////////////

  // ?的なUnityEvent
  public Action Event{get;set;}
  // UnityEventで通知を出しているため、SEの再生有無が取りたかった
  public bool IsPlaySe{ get { return _IsPlaySe; } set { _IsPlaySe = value; } }
  /// <summary>
  /// Read on each click, so it may be set at any time before the second click.
  /// </summary>
  public bool IsOnce{ get; set; }
  
  /////////////////////////////////////////////////////
  // Variable
  /////////////////////////////////////////////////////
  // Button component
  protected Button Button;
  // 名前テキストコンポーネント
  [SerializeField]
  protected Text Text;

  // ?的なUnityEvent
  [SerializeField]
  private UnityEvent UnityEvent;
  // ボタンを押しているかどうか
  protected bool IsDown;
  
  private bool _IsPlaySe = true;
  
  ///=============================================================
  /// 関数 ( Publicメソッド )
  ///=============================================================

  // コンポーネント連結
  protected override void Awake()
  {
    // Must run first so the Animator is cached before the click handling is wired.
    base.Awake();

    // Buttonを取得
    Button = GetComponent<Button>();

    // ボタンが押された時
    Button
      .OnClickAsObservable()
      .Subscribe( _ =>
      {
        // 単発ボタンかつ、押されているならば処理しない
        if( IsOnce && IsDown ) return;

        // ボタンが押された時SEを再生する
        IsDown = true;

        if( IsPlaySe ) SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE( ResourcesData.SeTap );
        
        // ボタンが押された際の処理（関数リンク方式）
        OnButtonDown();

        // Event runs after OnButtonDown, so subscribers such as scene changers act after the
        // subclass's own handling.
        GRUtil.SafeCall( Event );

        GRUtil.SafeCall( UnityEvent );
      })
      .AddTo( this );
  }

  ///=============================================================
  /// 関数 ( protectedメソッド )
  ///=============================================================
  // Protectedメソッド
  // ボタンが押された際の処理
  protected virtual void OnButtonDown()
  {

  }
}
