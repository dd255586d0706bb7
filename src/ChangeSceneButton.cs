/*
 * Switches scenes when a CommonButton is pressed, either returning to the previous scene or going
 * to the inspector-chosen ChangeScene. Start wires OnButtonDown into the Event of the CommonButton
 * on this object, or on the nested prefab's child when a PrefabInPrefab is present. With
 * auto-binding off, OnButtonDown must be linked by hand.
 */
using static GRSceneManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

public class ChangeSceneButton : MonoBehaviour
{
  // シーン変更先
  [SerializeField]
  private MainScene ChangeScene;
  // 前シーンから読み込むかどうか
  [SerializeField]
  private bool IsLoadOldScene;
  // スライドで戻る演出にするか
  [SerializeField]
  private bool IsSlideBack;

  [SerializeField]
  private bool IsCommonButtonAutoBind = true;

  protected bool IsGlobalMenuBtn;

  private void Start()
  {
    if(!IsCommonButtonAutoBind) return;

    PrefabInPrefab PrefabCommon = GetComponent<PrefabInPrefab>();

    if(PrefabCommon == null)
    {
      var CommonButton = GetComponent<CommonButton>();
      if(CommonButton == null) return;
      CommonButton.Event += OnButtonDown;
    }
    else
    {
      var Button = PrefabCommon.Child.GetComponent<CommonButton>();
      if(Button == null) return;
      Button.Event += OnButtonDown;
    }
  }

  // リンク用
  public virtual void OnButtonDown()
  {
    // LoadOldScene takes precedence, and ChangeScene is then ignored.
    if( IsLoadOldScene )
    {
      SingletonMonoBehaviour<GRSceneManager>.Instance.LoadOldScene( IsSlideBack );
    }
    else
    {
      SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene( ChangeScene, IsSlideBack, IsGlobalMenuBtn );
    }
  }
}
