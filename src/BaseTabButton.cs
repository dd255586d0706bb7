/*
 * A tab button whose press fires TabEvent at once. It then plays the TabAnimator state named after
 * the StateName value and fires TabAfterEvent when that animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BaseTabButton : CommonButton
{
  ///=============================================================
  /// 列挙体
  ///=============================================================
  public enum State
  {
    /// <summary>
    /// Member names are used as Animator state names through ToString, so renaming a member
    /// requires renaming the state. For example, EventTabTop plays the state "EventTabTop".
    /// </summary>
    SelectAreaNormal,
    SelectAreaEvent,
    EventTabTop,
    EventTabAround,
  }

  ///=============================================================
  /// Inspector
  ///=============================================================
  
  // 動かすアニメーション名
  [SerializeField]
  protected State StateName;

  // 動かすタブのAnimatorコンポーネント
  [SerializeField]
  protected BaseAnimator TabAnimator;

  // ボタンが押された際のイベント
  [SerializeField]
  private UnityEvent TabEvent = new UnityEvent();

  // アニメーションが終わった際に実行するイベント
  [SerializeField]
  private UnityEvent TabAfterEvent = new UnityEvent();
  
  ///=============================================================
  /// Protected メソッド
  ///=============================================================

  protected override void OnButtonDown()
  {
    GRUtil.SafeCall( new System.Action( TabEvent.Invoke ) );
    TabAnimator.Play( StateName.ToString(), new System.Action( TabAfterEvent.Invoke ) );
  }
}
