/*
 * Wraps the Animator on the same GameObject with coroutine-based playback that reports when a
 * state finishes. Awake caches the Animator and, if one exists, waits for the default state to end
 * and then fires AfterEvent. Play starts a state from its beginning, waits one frame so the switch
 * takes effect, waits with WaitForAnimation and then calls the given callback. Subclasses must
 * call base.Awake, since the cached Animator property is set only there.
 */
using System.Collections;
using System;
using UnityEngine;

public class BaseAnimator : MonoBehaviour
{
  ///===========================================================
  /// プロパティ ( set )
  ///===========================================================
  
  // Animator のプロパティ
  public Animator Animator{ get; set; }
  // 再生終了時のコールバック
  public Action AfterEvent{ get; set; }

  ///=============================================================
  /// 関数 ( Publicメソッド )
  ///=============================================================

  // コンポーネント連結 ( ここでコンポーネント情報を入れているのでこのスクリプトには極力なにも書かない
  protected virtual void Awake()
  {
    // アニメーターが付いていない場合は何もしない
    Animator Animator = GetComponent<Animator>();
    // Without an Animator the property stays null and AfterEvent is never fired.
    if( Animator == null ) return;
    this.Animator = Animator;

    // 自動アニメーション開始
    StartCoroutine( AutoCoroutine() );
  }

  // 現在のアニメーションステートの途中から再生を開始する
  public void ResetAnimation( float startFrame = 0 )
  {
    // 現在のアニメーションの情報を取得
    AnimatorStateInfo currentState = this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);

    // 再生中のアニメーションクリップのハッシュ値を取得
    int currentStateHash = currentState.fullPathHash;

    // 0 が 最初から | 1 が 最後まで
    this.GetComponent<Animator>().Play( currentStateHash, 0, startFrame );
  }
  
  // 指定したアニメーションステートをスキップする
  public void SkipAnimation( string StateName )
  {
	  int Hash = Animator.StringToHash( StateName );
    // Normalized time 1 places the named state at its last frame on layer 0.
    this.GetComponent<Animator>().Play( Hash, 0, 1 );
  }
  
  // 再生完了後CBメソッド付き
  public void Play( string StateName, Action AfterCB = null )
  {
    // Returns at once; completion is signalled only through AfterCB.
    StartCoroutine( PlayCoroutine( StateName, AfterCB ) );
  }

  // 再生完了後CBメソッド付き
  public void Play( string StateName, string LayerName, Action AfterCB = null )
  {
    StartCoroutine( PlayCoroutine( StateName, LayerName, AfterCB ) );
  }

  // CB付き
  public IEnumerator PlayCoroutine( string StateName, Action AfterCB = null )
  {
    // アニメーション開始
    Animator.Play( StateName, 0, 0 );

    // アニメーション開始待ち
    yield return null;

    // アニメーション終了待ち
    yield return new WaitForAnimation( Animator );

    // The callback runs only after WaitForAnimation has finished. Destroying this object before
    // then stops the coroutine, so AfterCB is not called.
    GRUtil.SafeCall( AfterCB );
  }

  // CB付き
  public IEnumerator PlayCoroutine( string StateName, string LayerName, Action AfterCB = null )
  {
    // アニメーション開始
    Animator.Play( StateName, Animator.GetLayerIndex( LayerName ), 0 );

    // アニメーション開始待ち
    yield return null;

    // アニメーション終了待ち
    yield return new WaitForAnimation( Animator );

    GRUtil.SafeCall( AfterCB );
  }


  // 自動再生されるアニメーションの終了を待ち、コールバックを送出する
  private IEnumerator AutoCoroutine()
  {
    // コンポーネントの初期化待と生成待を兼ねて１フレーム遅らせる
    yield return null;

    // アニメーション終了待ち
    yield return new WaitForAnimation( Animator );

    // コールバック送出
    GRUtil.SafeCall( AfterEvent );
  }

  [System.Diagnostics.Conditional("UNITY_EDITOR")]
  private void ForceAnimForTimeStop()
  {
    if( GM.I.MakerData == null ) return;
    if (GM.I.MakerData.IsMakerMode || GM.I.MakerData.IsTestMode)
    {
      if( Animator == null ) return;
      if( Time.timeScale < 2 )
      {
        Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
      }
    }
  }
  
  [System.Diagnostics.Conditional("UNITY_EDITOR")]
  private void StateNameValidate(string StateName)
  {
  }
  
}
