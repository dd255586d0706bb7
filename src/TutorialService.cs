/*
 * Drives the main tutorial, whose phase is an integer on the player entity, read back as
 * MainTutorialPhase; the pause and global menu buttons check IsFinishTutorial before acting. The
 * overlay helpers work on a given canvas or on the object named UICanvas. A transparent panel
 * swallows touches, the target button is raised above it and a pointing hand is drawn on top, and
 * hand and panel are removed on press when IsHandDisposable is set.
 */
using System.Diagnostics;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialService : SingletonMonoBehaviour<TutorialService>
{
  //=======================================================//
  // 列挙体
  //=======================================================//

  // パネルタイプ
  public enum PanelType
  {
    FullScreen,
    HomeHeader,
    HomeFooter,
  }

  //=======================================================//
  // プロパティ
  //=======================================================//

  // 現在のチュートリアルフェーズプロパティ
  public MainTutorialPhase MainPhase
  {
    get { return (MainTutorialPhase)GD.M.PlayerEntity.Value.MainTutorialPhase; }
  }

  //=======================================================//
  // パブリック関数
  //=======================================================//

  // チュートリアルフェーズを進める
  public void ProceedTutorial()
  {
    if ( IsFinishTutorial() ) return;

    // Steps to the next enum value by integer, so it relies on phases being consecutive. Unlike
    // the other overload, it sends no finished event on reaching Finish.
    GD.M.PlayerEntity.Value.MainTutorialPhase++;
  }

  // 指定したチュートリアルフェーズを進める
  public void ProceedTutorial( MainTutorialPhase Phase )
  {
    // Never moves backwards: a target at or below the stored phase is ignored.
    if ( GD.M.PlayerEntity.Value.MainTutorialPhase >= (int)Phase ) return;
    GD.M.PlayerEntity.Value.MainTutorialPhase = (int)Phase;

    if ( IsFinishTutorial() )
    {
      // Sent when this call sets the phase to Finish; a later call with Finish returns at the
      // check above.
      SVC.Ana.SendTutorialFinishedLogEvent();
    }
  }

  // フェーズがチュートリアル終了しているか
  public bool IsFinishTutorial()
  {
    return MainPhase == MainTutorialPhase.Finish;
  }

  // 現在のチュートリアルフェーズに応じたポップアップを表示する
  public void ShowTutorialPopup( System.Action CB = null, TutorialEntity Entity = null )
  {
    if ( Entity == null ) Entity = SVC.Entity.GetTutorialEntity( (int)MainPhase );

    // タイトルによって確認ポップアップと通常を分ける
    Popup PType = ( Entity.Title != GlobalWord.MasterNull ) ? Popup.Tutorial : Popup.TutorialMini;
    // Entries whose Title equals GlobalWord.MasterNull get the mini popup; all others get the full
    // tutorial popup.
    GameObject ResourceObject = GRResourceCommon.LoadPrefab( PopupExt.ObtainPath( PType ) );
    PopupTutorial TutorialPopup = Instantiate( ResourceObject ).GetComponent<PopupTutorial>();
    TutorialPopup.Init( Entity );

    // CB is passed to Hide as its completion callback rather than run at the moment OK is pressed.
    TutorialPopup.OkEvent = delegate()
    {
      TutorialPopup.Hide( ()=>
      {
        GRUtil.SafeCall( CB );
      } );
    };
  }

  // 指定したボタンにタッチさせる手を用意する
  public void CreateHand( BaseButton TargetButton, bool IsHandDisposable, GameObject CanvasObject = null, System.Action CB = null )
  {
    // キャンバスが指定されなかったら
    if ( CanvasObject == null ) CanvasObject = GameObject.Find("UICanvas");

    // ボタンオブジェクトの親を変更
    TargetButton.transform.SetParent( CanvasObject.transform );

    // ボタンにタッチ反応しないパネルをセット
    GameObject Panel = CreateRaycastGuardPanel( PanelType.FullScreen, CanvasObject );

    // ボタンが画面の上にあるか下にあるか
    GameObject Hand;
    float Height = Camera.main.WorldToScreenPoint( TargetButton.transform.position ).y;
    // Example: on a 1136-pixel-high screen the integer half is 568, so a button at screen y 800
    // gets the HandUp prefab and one at y 300 gets HandDown.
    bool IsUp = Height > Screen.height / 2;

    // 指差しオブジェクトの生成
    if ( IsUp ) Hand = Instantiate( GRResourceCommon.LoadPrefab( "Prefabs/Scene/UI/00_Component/Popup/PopupTutorial/HandUp" ) );
    else Hand = Instantiate( GRResourceCommon.LoadPrefab( "Prefabs/Scene/UI/00_Component/Popup/PopupTutorial/HandDown" ) );

    // Parented without keeping its world position, then moved to the button's world position.
    Hand.transform.SetParent( CanvasObject.transform, false );
    Hand.transform.position = TargetButton.transform.position;

    // ボタンを最新 Sibling
    TargetButton.transform.SetAsLastSibling();
    // Done after the button, so the order is panel, button, hand: the hand draws on top and the
    // button sits above the touch-blocking panel.
    Hand.transform.SetAsLastSibling();

    // 手は使った後に明示的に破棄する場合 or クリック後に破棄する
    if ( !IsHandDisposable ) return;
    // With a disposable hand, a press of the button runs CB, then destroys both the hand and the
    // panel.
    TargetButton.Event += () =>
    {
      GRUtil.SafeCall( CB );
      Destroy( Hand );
      Destroy( Panel );
    };
  }

  // スワイプ方向を表示するための手を用意する
  public GameObject CreateSwipeHand()
  {
    // キャンバス取得
    Transform Canvas = GameObject.Find("UICanvas").transform;

    // 手を生成しキャンバスに追加
    GameObject Hand = Instantiate( GRResourceCommon.LoadPrefab( "Prefabs/Scene/UI/00_Component/Popup/PopupTutorial/HandUp" ), Canvas );

    // 手をスワイプするアニメーションを再生
    Hand.GetComponent<Animator>().Play( "HandPull" );

    return Hand;
  }

  // __Tジェム取得画面などで使用しているチュートリアル用のダミーボタンを生成する
  public BaseButton CreateDummyButton( Vector3 Position, GameObject CanvasObject = null )
  {
    if ( CanvasObject == null ) CanvasObject = GameObject.Find("UICanvas");

    BaseButton Button = Instantiate( GRResourceCommon.LoadPrefab( "Prefabs/Scene/UI/00_Component/Popup/PopupTutorial/TutorialDummyButton" ) ).GetComponent<BaseButton>();
    Button.transform.SetParent( CanvasObject.transform, false );
    Button.transform.position = Position;

    // サイズの調整
    Vector3 Tmp = Button.GetComponent<RectTransform>().localPosition;
    Button.GetComponent<RectTransform>().localScale = Vector3.one;
    // Scale is reset and local z cleared so the button lies flat in the canvas plane.
    Button.GetComponent<RectTransform>().localPosition = new Vector3( Tmp.x, Tmp.y, 0 );
    Button.IsOnce = true;  // 一度きりボタンにしている

    return Button;
  }

  // タッチを反応させなくするための透明パネルを生成する
  public GameObject CreateRaycastGuardPanel( PanelType Type, GameObject CanvasObject = null )
  {
    if ( CanvasObject == null ) CanvasObject = GameObject.Find( "UICanvas" );

    Vector2 Size = Vector2.zero;
    Vector3 Pivot = Vector3.zero;

    // Pivot is used as the anchored position. FullScreen keeps it at zero with the global screen
    // size, while the header and footer panels are offset 568 up or down.
    switch( Type )
    {
    case PanelType.FullScreen: 
      Size = GlobalParameter.ScreenSize;
      break;
    case PanelType.HomeHeader: 
      Size = new Vector2( 640, 750 );
      Pivot = new Vector3( 0, 568, 0 );
      break;
    case PanelType.HomeFooter: 
      Size = new Vector2( 640, 900 );
      Pivot = new Vector3( 0, -568, 0 );
      break;
    }

    GameObject TouchImage = new GameObject( "Panel" );
    Image TouchGuardArea = TouchImage.AddComponent<Image>();

    // サイズの調整
    TouchGuardArea.rectTransform.sizeDelta = Size;
    TouchGuardArea.rectTransform.anchoredPosition = Pivot;
    TouchGuardArea.transform.localScale = new Vector3( 1, 1, 1 );
    TouchGuardArea.transform.SetParent( CanvasObject.transform, false );

    // 透明に
    TouchGuardArea.color = new Color( 0, 0, 0, 0 );

    // Alpha zero hides the panel, but as an Image it still receives raycasts and so blocks touches
    // to what lies beneath.
    return TouchImage;
  }

  // チュートリアルのステージ情報を現在のブロックに読み込む
  public void UpdateStageInfoForTutorial()
  {
    StageEntity Entity = SVC.Entity.GetStageEntity( (int)GM.I.GetParam( "tutorial_battle_stage_id" ), StageType.Normal );

    // ステージ破壊後の寄りを設定するので、ボードアレイは読み込まない（0になるから）
    SVC.Block.StageId = Entity.StageId;
    SVC.Block.AreaId = Entity.AreaId;
    SVC.Block.LoadStageEntity( Entity );
  }

  // チュートリアルストーリーを開始する
  public void StartTutorialStory()
  {
    StageEntity Entity = SVC.Entity.GetStageEntity( (int)GM.I.GetParam( "tutorial_scenario_stage_id" ), StageType.Normal );
    StoryEntity StoryEntity = SVC.Entity.GetStoryEntity( Entity.ScenarioKey );

    // Calls the unlock for the tutorial stage's area and stage ids before starting its story with
    // the Block scene.
    SVC.Stage.UnLockNextStage( Entity.AreaId, Entity.StageId );
    SVC.Story.StartStory( StoryEntity.Key, GRSceneManager.MainScene.Block );
  }

  // 選択したフェーズにリセットする
  public void ResetTutorial()
  {
    // Moves back to the first phase of the current chapter; Finish keeps its main phase, but the
    // sub-tutorial phases below are still reset.
    if( MainPhase <= MainTutorialPhase.Prologue )
    {
      GD.M.PlayerEntity.Value.MainTutorialPhase = (int)MainTutorialPhase.None;
    }
    else if( MainPhase <= MainTutorialPhase.Story )
    {
      GD.M.PlayerEntity.Value.MainTutorialPhase = (int)MainTutorialPhase.Story;
    }
    else if( MainPhase <= MainTutorialPhase.Result )
    {
      // Example: a phase above Story and up to Result goes back to Attack. The chain depends on
      // the enum values being ordered by progress.
      GD.M.PlayerEntity.Value.MainTutorialPhase = (int)MainTutorialPhase.Attack;
    }
    else if( MainPhase <= MainTutorialPhase.GachaTop2 )
    {
      GD.M.PlayerEntity.Value.MainTutorialPhase = (int)MainTutorialPhase.GachaTop1;
    }
    else if( MainPhase <= MainTutorialPhase.HomeGo )
    {
      GD.M.PlayerEntity.Value.MainTutorialPhase = (int)MainTutorialPhase.HomeFriends;
    }
    GD.M.PlayerEntity.Value.PowerTutorialPhase       = 0;
    GD.M.PlayerEntity.Value.ToppaTutorialPhase       = 0;
    GD.M.PlayerEntity.Value.AllocationTutorialPhase  = 0;
  }

  // 全てのチュートリアルをスキップする
  [Conditional( "DEBUG_UNITY" )]
  public void SkipTutorial()
  {
    // Conditional means calls compile away unless DEBUG_UNITY is defined. Each tutorial is set to
    // its own finished value.
    GD.M.PlayerEntity.Value.MainTutorialPhase        = (int)MainTutorialPhase.Finish;
    GD.M.PlayerEntity.Value.PowerTutorialPhase       = (int)PowerTutorialPhase.Finish;
    GD.M.PlayerEntity.Value.ToppaTutorialPhase       = (int)ToppaTutorialPhase.PhaseFinish;
    GD.M.PlayerEntity.Value.AllocationTutorialPhase  = (int)AllocationTutorialPhase.Finish;
  }
}
