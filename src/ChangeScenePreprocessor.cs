/*
 * Runs work before a scene change. Execute closes popups, stops sound when leaving the block
 * scene, and shows a tap-to-continue loading screen with an ad banner around the block scene. It
 * also plays a gacha voice and waits for data-migration or post-gacha backup callbacks.
 * InterruptPlay is a separate check that shows a restart popup when GRUtil.IsDateUpdated is true,
 * so the caller can stop the transition. The static HasDoneProcess flag lets Execute run once
 * while it stays true, and OnEnterTransitionDidStartCB is cleared after each transition start.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChangeScenePreprocessor : MonoBehaviour
{
  /// <summary>
  /// Static, so it is shared by all instances. Execute sets it, and later calls return at once
  /// while it stays true.
  /// </summary>
  public static bool HasDoneProcess;

  public Action OnEnterTransitionDidStartCB { private get; set; }

  private GameObject NewCanvas;

  public IEnumerator OnEnterTransitionDidStart()
  {
    GRUtil.SafeCall(OnEnterTransitionDidStartCB);
    // Cleared after the call so that a callback set for one transition does not fire on the next.
    OnEnterTransitionDidStartCB = null;

    yield break;
  }

  /// <summary>
  /// 遷移プロセスを割り込ませます
  /// </summary>
  /// <returns>遷移プロセスを割り込ませた場合はtrue、割り込ませなかった場合はfalse</returns>
  public bool InterruptPlay(Transform Parent, GRSceneManager.MainScene NextScene = GRSceneManager.MainScene.None)
  {
    // ログボにはホームポップアップが表示されていて音楽が流れているので、リスタートポップアップを表示させず、何もしない
    if (NextScene == GRSceneManager.MainScene.LoginBonus)
    {
      return false;
    }

    // データ更新時の挙動をちょっと変えたい時のために挟んでいる
    if (GRUtil.ShouldAvoidUpdateData())
    {
      return false;
    }

    // This is the only branch that returns true, which tells the caller a restart popup is now
    // showing.
    if (GRUtil.IsDateUpdated())
    {
      GameObject Prefab = GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true);

      PopupCommon p = (Instantiate(Prefab, Parent)).GetComponent<PopupCommon>();
      var text = GlobalWord.RestartForDateUpdate;
      p.Init(text, false);
      p.MakeCanvasOverlay();
      p.SetSortingOrder(2100);
      p.HideThirdButton();
      p.OkEvent = () => { GD.I.Reboot(); };

      return true;
    }

    return false;
  }

  public IEnumerator Execute(GRSceneManager.MainScene NextScene, GRSceneManager.MainScene CurrentScene)
  {
    if (HasDoneProcess) { yield break; }

    HasDoneProcess = true;

    // 全てのポップアップを閉じる
    GM.I.RemovePopupAll();

    // ブロック画面から出る時はSEを止める
    if (CurrentScene == GRSceneManager.MainScene.Block)
    {
      SingletonMonoBehaviour<GRAudioManager>.Instance.StopSE();
    }

    // Maker and test modes return after popups are closed and SE stopped. They skip every later
    // step: the loading screen, gacha voice, migration and backup.
    if (GM.I.MakerData.IsMakerMode || GM.I.MakerData.IsTestMode)
    {
      yield break;
    }

    if (NextScene == GRSceneManager.MainScene.Block)
    {
      yield return LoadWithBus(GlobalWord.LoadRectangleStart);
    }

    // This is not an else. A move from Result to Block shows the loading screen twice, first with
    // the start text and then with the finish text.
    if (CurrentScene == GRSceneManager.MainScene.Result)
    {
      yield return LoadWithBus(GlobalWord.LoadRectangleFinish);
    }

    if (NextScene == GRSceneManager.MainScene.GachaPerformance)
    {
      SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.VoiceGachaEnter, false);
    }

    // データ移行を終了
    if (CurrentScene == GRSceneManager.MainScene.DataMigration || NextScene == GRSceneManager.MainScene.DataMigration)
    {
      yield return ConfirmMigrationFinished();
    }

    // ガチャ終了後にデータ引き継ぎ
    if (CurrentScene == GRSceneManager.MainScene.SelectGacha)
    {
      // Staying inside the gacha flow skips the backup. The backup runs only when leaving gacha
      // for another scene.
      if (NextScene == GRSceneManager.MainScene.SelectGacha || NextScene == GRSceneManager.MainScene.GachaPerformance)
      {
        yield break;
      }

      yield return AutoBackupAfterGacha();
    }
  }

  private IEnumerator LoadWithBus(string ButtonText)
  {
    GenerateCanvas();

    var RectBannerWrapper = SVC.Ad.GetRectBanner(AdZone.RectLoading);
    RectBannerWrapper.ShowBackBanner();

    var obj = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/19_Load/Loading_Go", true);
    var animator = Instantiate(obj, NewCanvas.transform).GetComponent<Animator>();

    var loadRectangle = animator.GetComponent<LoadRectangleView>();
    var btnOk = loadRectangle.BtnOk;
    // The button stays disabled through both animations, so a tap cannot end the wait early.
    btnOk.GetComponent<Button>().enabled = false;

    loadRectangle.BtnOk.ChangeButtonText(ButtonText);

    animator.Play("Load_Appearance");
    // One frame passes after Play so the Animator has switched to the new state before
    // WaitForAnimation is used.
    yield return null;
    yield return new WaitForAnimation(animator, 0);

    animator.Play("Load_Go");
    yield return null;
    yield return new WaitForAnimation(animator, 0);

    var hasTapped = false;
    btnOk.GetComponent<Button>().enabled = true;
    btnOk.Event = () =>
    {
      hasTapped = true;
    };

    // Waits for the player's tap with no timeout, then hides the banner. The loading canvas itself
    // is left in place.
    yield return new WaitUntil(() => hasTapped);

    SVC.Ad.GetRectBanner(AdZone.RectLoading).HideBackBanner();
  }

  private void GenerateCanvas()
  {
    NewCanvas = new GameObject("LoadingCanvas");
    var Canvas = NewCanvas.AddComponent<UnityEngine.Canvas>();
    var CanvasScaler = NewCanvas.AddComponent<UnityEngine.UI.CanvasScaler>();
    // GraphicRaycaster lets the OK button on this canvas receive taps.
    NewCanvas.AddComponent<GraphicRaycaster>();

    Canvas.renderMode = RenderMode.ScreenSpaceOverlay;
    Canvas.sortingOrder = 1000;

    CanvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
    CanvasScaler.referenceResolution = GlobalParameter.ScreenSize;
    // A match value of 1 scales by height alone against GlobalParameter.ScreenSize. Sorting order
    // 1000 draws this canvas above overlay canvases with lower orders.
    CanvasScaler.matchWidthOrHeight = 1f;
  }

  //
  // 関数名：DestroyCanvas
  // 内容　：キャンパスの破棄
  //
  private void DestroyCanvas()
  {
    Destroy(NewCanvas);
    NewCanvas = null;
  }

  //
  // データ移行確認
  //
  private IEnumerator ConfirmMigrationFinished()
  {
    bool isWaiting = true;

    // The isFinished result is ignored; only the callback's arrival ends the wait.
    SingletonMonoBehaviour<DataMigrationManager>.Instance.ConfirmMigrationFinished((bool isFinished) =>
    {
      isWaiting = false;
    });

    yield return new WaitUntil(() => !isWaiting);
  }

  //
  // ガチャ終了後にユーザデータ引き継ぎ
  //
  private IEnumerator AutoBackupAfterGacha()
  {
    if (DataMigrationData.ShoudlBackupAfterGacha)
    {
      // 引き継ぎがサーバ疎通後に呼ばれるため、情報待ちも考慮する
      bool isWaiting = true;

      SingletonMonoBehaviour<DataMigrationManager>.Instance.AutoBackupAfterGachaIfPossible(() =>
      {
        isWaiting = false;
      });

      yield return new WaitUntil(() => !isWaiting);
    }
    else
    {
      // Even without a pending backup, the coroutine still yields one frame.
      yield return null;
    }

    yield break;
  }
}
