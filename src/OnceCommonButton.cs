/*
 * A CommonButton that handles only its first click. IsOnce is set after the base Awake, which
 * works because the flag is read at click time.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

///=============================================================
/// :Class
///=============================================================
public class OnceCommonButton : CommonButton
{
  ///=============================================================
  /// 関数 ( Publicメソッド )
  ///=============================================================
  
  // コンポーネント連結
  protected override void Awake()
  {	
    base.Awake();
	
    IsOnce = true;
  }	
}
