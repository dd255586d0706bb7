/*
 * Drives scene changes behind a full-screen overlay image. Init builds an overlay canvas sorted at
 * order 1100 with a white 32x32 sprite tinted by transitionColor, sets its fill method from
 * transitionType and leaves it fully covering the screen. Start then runs Init, subscribes to
 * FinishTransition messages, and after one second fades the overlay away. StartChangeSceneFadeOut
 * covers the screen with FadeOut, loads the scene named after the enum value, then optionally runs
 * FadeIn. The EventSystem is disabled from the start of FadeOut until FadeIn ends, and
 * isTransition stops a fade from starting while FadeOut is animating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UniRx;

/// <summary>
/// シーン遷移を管理するクラス
/// </summary>
public class GRSceneManager : SingletonMonoBehaviour<GRSceneManager>
{
	/// <summary>
	/// メインシーンの名称
	/// </summary>
	public enum MainScene {
		None,
		Home,
		BallTop,
		SelectArea,
		SelectStage,
		Block,
		SelectParty,
		SelectPartyDeparture,
		EditParty,
		SelectFriends,
		SelectGacha,
		GachaPerformance,
		PowerBase,
		PowerMaterial,
		ToppaBase,
		ToppaMaterial,
		Book,
		Ranking,
		AllocationBase,
		AllocationMaterial,
		DataMigration,
		Item,
		Story,
		Present,
		Result,
		Top,
		LoginBonus,
		Loading,
		Help,
		HelpDetail,
		Prologue,
		Announce,
		Setting,
		Policy
	}

	/// <summary>
	/// ゲーム中で出てくるシーン管理用の種類
	/// </summary>
	public enum SceneFile
	{
		None,
		InGame,
		OutGame,
		Story,
		Loading,
		DataMigration,
	}

	/// <summary>
	/// シーン遷移の種類
	/// </summary>
	public enum TransitionType 
	{
		Fade, // フェードイン,アウト	デフォルト
		Horizontal_Right, // 右から水平方向にワイプ
		Horizontal_Left, // 左から水平方向にワイプ
		Vertical_Top, // 上から垂直方向にワイプ
		Vertical_Bottom, // 下から垂直方向にワイプ
		Radial90_TopRight, // 右上から90度扇形ワイプ
		Radial90_TopLeft, // 左上から90度扇形ワイプ
		Radial90_BottomRight, // 右下から90度扇形ワイプ
		Radial90_BottomLeft, // 左下から90度扇形ワイプ
		Radial180_Right, // 右サイド中心から180度扇形ワイプ
		Radial180_Left, // 左サイド中心から180度扇形ワイプ
		Radial180_Top, // 上サイド中心から180度扇形ワイプ
		Radial180_Bottom, // 下サイド中心から180度扇形ワイプ
		Radial360_Right, // 右サイド中心から360度扇形ワイプ
		Radial360_Left, // 左サイド中心から360度扇形ワイプ
		Radial360_Top, // 上サイド中心から360度扇形ワイプ
		Radial360_Bottom //下サイド中心から360度扇形ワイプ

	};

	/// <summary>
	/// シーンの切り替えを行うときに必要とするシーン情報
	/// </summary>
	public struct SceneStackInfo {

		public MainScene Scene;	// 次に遷移するシーン
		public MainScene PrevScene;	// 前のシーン
		public SceneFile SceneFile;	// 次に遷移するシーンの種類
		public SceneFile PrevSceneFile;	// 前のシーンの種類

		/// <summary>
		/// Every parameter defaults to None, which is also the zero value of both enums, so a field
		/// that is never set reads as None.
		/// </summary>
		public SceneStackInfo( MainScene Scene_ = MainScene.None, MainScene PrevScene_ = MainScene.None, SceneFile SceneFile_ = SceneFile.None, SceneFile PrevSceneFile_ = SceneFile.None 
		) {
			this.Scene			= Scene_;
			this.PrevScene		= PrevScene_;
			this.SceneFile		= SceneFile_;
			this.PrevSceneFile	= PrevSceneFile_;
		}
	}

	/// <summary>
	/// Set in the inspector and handed back unchanged by GetInitScene.
	/// </summary>
	[SerializeField]
	MainScene InitScene;//タイトル終了後のシーン設定用

	/// <summary>
	/// ControlUserInput turns this off at the start of FadeOut and back on at the end of FadeIn, so
	/// taps are ignored while the screen is covered.
	/// </summary>
	[SerializeField][Tooltip("シーン遷移による入力制御用（デフォルト時は無効化されている）")]
	EventSystem EventSystem;

	//RectTransform
	RectTransform transImageRectTransfrm = null;
	//Alpha分離時に背景に使用するGameObject(Canvas上でActive/InActiveを直接指定する為に必要。)
	GameObject transImageObj = null;
	//Alpha分離時に背景に使用するTexture2D
	Texture2D transTexture = null;
	//Alpha分離時に背景に使用するSprite
	Sprite transSprite = null;
	//背景専用Imageクラス
	Image transImage = null;
	//Fade用CanvasScaler
	CanvasScaler fadeCancasScaler = null;
	//Fade用Canvas
	Canvas fadeCanvas = null;


	/// <summary>
	/// Set true by FadeOut for the length of its animation and cleared when it ends; FadeOut and
	/// FadeIn both return at once while it is true.
	/// </summary>
	public bool isTransition { get; private set; } // シーン移動中のフラグ
	public bool IsLoading {	get; set; } = false; // ローディング中
	public bool HasOgmStarted { get; set; } = false;

	/// <summary>
	/// Init reads this once to pick the fill method and origin, but SceneTransitionInit and
	/// SceneTransitionDirection read it on every fade, so changing it later switches between alpha
	/// and fill animation without resetting the fill origin.
	/// </summary>
	public TransitionType transitionType = TransitionType.Fade;
	/// <summary>
	/// In Fade mode only the RGB of this colour is kept and the alpha is replaced by the fade
	/// progress each frame.
	/// </summary>
	public Color transitionColor = Color.black; // 遷移時の背景色
    public Stack<SceneStackInfo> OldSceneStack { get; set; } // 現在シーンと前のシーンの遷移情報
    public SceneStackInfo NowSceneInfo { get; set; }

	public ChangeScenePreprocessor Preprocessor { get; private set; } // 次画面で実行される前処理
	public ChangeScenePostprocessor Postprocessor { get; private set; } // 前画面で実行される後処理

	/// <summary>
	/// Init must run first because the fades started by ApplicationStartLaunch drive transImage,
	/// which Init creates.
	/// </summary>
	protected override void Start() {
		Init();

        Bind();
		
		StartCoroutine(ApplicationStartLaunch());
	}

	IEnumerator ApplicationStartLaunch() {
		yield return StartCoroutine(ApplicationDidLaunch());
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	void Init() {
		isTransition = false;

		// シーン情報を初期化
		OldSceneStack = new Stack<SceneStackInfo>();
		// The starting state records Loading as the current scene and scene file, with no previous
		// scene.
		NowSceneInfo = new SceneStackInfo( MainScene.Loading, MainScene.None, SceneFile.Loading, SceneFile.None );

		// シーン遷移の前処理をセット
		Preprocessor = gameObject.AddComponent<ChangeScenePreprocessor>();

		// シーン遷移の後処理をセット
		Postprocessor = gameObject.AddComponent<ChangeScenePostprocessor>();

		//Canvasのセットアップ(背景につかうSpriteを表示する為用
		if ( gameObject.GetComponent<Canvas>() != null ) {
			fadeCanvas = gameObject.GetComponent<Canvas>();
		} else {
			fadeCanvas = gameObject.AddComponent<Canvas>();
		}
		fadeCanvas.renderMode	= RenderMode.ScreenSpaceOverlay;
		// The high sorting order draws the overlay above overlay canvases with a lower order, so
		// it hides the rest of the UI.
		fadeCanvas.sortingOrder = 1100;
		fadeCanvas.pixelPerfect = false;

		//CanvasScalerのセットアップ
		if ( gameObject.GetComponent<CanvasScaler>() != null ) {
			fadeCancasScaler = gameObject.GetComponent<CanvasScaler>();
		} else {
			fadeCancasScaler = gameObject.AddComponent<CanvasScaler>();
		}
		fadeCancasScaler.uiScaleMode				= CanvasScaler.ScaleMode.ScaleWithScreenSize;
		// The reference resolution is the screen size at Init, so on that screen the scale factor
		// is 1; for example, a 1080x1920 screen gives a 1080x1920 reference.
		fadeCancasScaler.referenceResolution		= new Vector2( (float)Screen.width, (float)Screen.height );
		fadeCancasScaler.screenMatchMode			= CanvasScaler.ScreenMatchMode.Shrink;
		fadeCancasScaler.referencePixelsPerUnit		= 100f;

		//Fadeに使用するGameObjectの追加
		transImageObj = new GameObject( "TransitionImage" );
		transImageObj.transform.SetParent(this.gameObject.transform );
		transImageObj.transform.position	= Vector3.zero;
		transImageObj.transform.localPosition = Vector3.zero;
		transImageObj.transform.localScale	= Vector3.one;
		transImageObj.transform.rotation	= Quaternion.identity;

		transImage		= transImageObj.AddComponent<Image>();
		transImage.color = transitionColor;
		transImage.sprite = null;

		//背景のRectTransformのセット
		transImageRectTransfrm				= transImageObj.GetComponent<RectTransform>();
		// Anchors from 0 to 1 with a zero sizeDelta stretch the image over the whole canvas.
		transImageRectTransfrm.anchorMin	= Vector2.zero;
		transImageRectTransfrm.anchorMax	= Vector2.one;
		transImageRectTransfrm.pivot		= new Vector2( 0.5f, 0.5f );
		transImageRectTransfrm.localPosition = Vector3.zero;
		transImageRectTransfrm.sizeDelta	= Vector3.zero;

		//動的にtransImageを制御するテクスチャーとスプライトを作成
		transTexture = new Texture2D(32,32,TextureFormat.RGB24,false);
		for ( int x = 0; x < transTexture.width; x++) {
			for ( int y = 0; y < transTexture.height; y++) {
				transTexture.SetPixel( x, y, Color.white );
			}
		}
		transSprite			= Sprite.Create( transTexture, new Rect(0,0, 32, 32 ), Vector2.zero );
		transSprite.name	= "TranstionName";
		transImage.sprite	= transSprite;
		transImage.type		= Image.Type.Filled;
		transImage.fillAmount = 1.0f;

		//画像の種類別のフィルメソッドを設定
		switch (transitionType) {
			//Fade時は、元の画面の情報を保持する為画面全体Whiteに設定してアルファで制御
			case TransitionType.Fade:
				transImage.fillAmount = 1.0f;
				break;
			case TransitionType.Horizontal_Right:
				transImage.fillMethod = Image.FillMethod.Horizontal;
				transImage.fillOrigin = (int)Image.OriginHorizontal.Right;
				break;
			case TransitionType.Horizontal_Left:
				transImage.fillMethod = Image.FillMethod.Horizontal;
				transImage.fillOrigin = (int)Image.OriginHorizontal.Left;
				break;
			case TransitionType.Vertical_Top:
				transImage.fillMethod = Image.FillMethod.Vertical;
				transImage.fillOrigin = (int)Image.OriginVertical.Top;
				break;
			case TransitionType.Vertical_Bottom:
				transImage.fillMethod = Image.FillMethod.Vertical;
				transImage.fillOrigin = (int)Image.OriginVertical.Bottom;
				break;
			case TransitionType.Radial90_TopRight:
				transImage.fillMethod = Image.FillMethod.Radial90;
				transImage.fillOrigin = (int)Image.Origin90.TopRight;
				break;
			case TransitionType.Radial90_TopLeft:
				transImage.fillMethod = Image.FillMethod.Radial90;
				transImage.fillOrigin = (int)Image.Origin90.TopLeft;
				break;
			case TransitionType.Radial90_BottomRight:
				transImage.fillMethod = Image.FillMethod.Radial90;
				transImage.fillOrigin = (int)Image.Origin90.BottomRight;
				break;
			case TransitionType.Radial90_BottomLeft:
				transImage.fillMethod = Image.FillMethod.Radial90;
				transImage.fillOrigin = (int)Image.Origin90.BottomLeft;
				break;
			case TransitionType.Radial180_Right:
				transImage.fillMethod = Image.FillMethod.Radial180;
				transImage.fillOrigin = (int)Image.Origin180.Right;
				break;
			case TransitionType.Radial180_Left:
				transImage.fillMethod = Image.FillMethod.Radial180;
				transImage.fillOrigin = (int)Image.Origin180.Left;
				break;
			case TransitionType.Radial180_Top:
				transImage.fillMethod = Image.FillMethod.Radial180;
				transImage.fillOrigin = (int)Image.Origin180.Top;
				break;
			case TransitionType.Radial180_Bottom:
				transImage.fillMethod = Image.FillMethod.Radial180;
				transImage.fillOrigin = (int)Image.Origin180.Bottom;
				break;
			case TransitionType.Radial360_Right:
				transImage.fillMethod = Image.FillMethod.Radial360;
				transImage.fillOrigin = (int)Image.Origin360.Right;
				break;
			case TransitionType.Radial360_Left:
				transImage.fillMethod = Image.FillMethod.Radial360;
				transImage.fillOrigin = (int)Image.Origin360.Left;
				break;
			case TransitionType.Radial360_Top:
				transImage.fillMethod = Image.FillMethod.Radial360;
				transImage.fillOrigin = (int)Image.Origin360.Top;
				break;
			case TransitionType.Radial360_Bottom:
				transImage.fillMethod = Image.FillMethod.Radial360;
				transImage.fillOrigin = (int)Image.Origin360.Bottom;
				break;
		}
		transImageObj.SetActive( true );
		SceneTransitionInit();
		// A value of 1.0 means fully covered: alpha 1 for Fade, or a full fill for the wipe types.
		SceneTransitionDirection( 1.0f ); //ゲーム起動時に画面を覆っている様、遷移アニメーションの終端に設定する。
	}

    private void Bind()
    {
        // AddTo(this) ends the subscription when this component is destroyed.
        MessageBroker.Default.Receive<GRSceneManagerExt.FinishTransition>()
                     .Subscribe(x =>
                     {
                         OnFinishTransition();
                     }).AddTo(this);
    }
	void ControlUserInput( bool Value ) {
		EventSystem.enabled = Value;
	}

	//アプリケーション開始
	IEnumerator ApplicationDidLaunch() {
		// 遷移アニメーション
		yield return new WaitForSeconds( 1.0f );

		// フェードインで開始
		StartCoroutine(FadeIn( 0.5f ));
	}

	/// <summary>
	/// 指定したシーンにシーン遷移を行う
	/// </summary>
	public void StartChangeSceneFadeOut( MainScene NextScene, float Transitiontime, bool IsAutoFadeIn = true ) {
		// NextScene.ToString() becomes the scene name, so each MainScene value passed here must
		// match a scene name exactly.
		StartCoroutine(ChangeSceneFadeOut(NextScene, Transitiontime, IsAutoFadeIn ));
	}

	IEnumerator ChangeSceneFadeOut( MainScene NextScene, float Transitiontime, bool IsAutoFadeIn ) {
		// If a transition is already running, FadeOut returns at once, yet the scene below still
		// loads.
		yield return StartCoroutine( FadeOut( Transitiontime ) );

		// The UniRx observable of the AsyncOperation emits once loading completes; FadeIn then
		// reuses the same duration.
		LoadSceneAsync( NextScene.ToString(), LoadSceneMode.Single).AsObservable()
										 .Subscribe(_ =>
           								 {
												// フェードインで開始
												if( IsAutoFadeIn) {
													StartCoroutine( FadeIn( Transitiontime ) );
												}
           								 }).AddTo(this);
	}

	/// <summary>
	/// Animates progress from 0 to 1 over Transitiontime seconds and leaves the overlay shown and
	/// input disabled; only FadeIn brings input back.
	/// </summary>
	public IEnumerator FadeOut( float Transitiontime ) {

		if (isTransition)
			yield break;

		ControlUserInput(false);

		// 遷移アニメーション中
		isTransition = true;

		//フェードさせるGameObjectを可視状態に
		transImageObj.SetActive( true );
		// This restores the start state after FadeIn set fillAmount to 0: full fill for Fade,
		// empty for the wipes.
		SceneTransitionInit();
		float time;
		float timeCnt = 0.0f;
		float lerp = 0.0f;
		while( timeCnt <= Transitiontime ) {
			lerp = Mathf.Clamp( timeCnt / Transitiontime, 0, 1 );
			SceneTransitionDirection( lerp );
			// Time.deltaTime is 0 while timeScale is 0, so a fixed 0.016 s step keeps fades moving
			// while paused; a 0.5 s fade then takes about 32 frames.
			if ( Time.timeScale == 0) {
				time = 0.016f;
			} else {
				time = Time.deltaTime;	
			}
			timeCnt += time;
			yield return null;
		}

		isTransition = false;
	}

	/// <summary>
	/// Runs progress from 1 down to 0. It checks isTransition but never sets it, so it does not
	/// block a FadeOut started while it runs.
	/// </summary>
	public IEnumerator FadeIn( float Transitiontime ) {

		if (isTransition)
			yield break;

		float timeCnt = 0.0f;
		float lerp = 0.0f;
		while( timeCnt <= Transitiontime ) {
			lerp = 1.0f - Mathf.Clamp( timeCnt / Transitiontime, 0, 1 );
			float time;
			if ( Time.timeScale == 0) {
				time = 0.016f;
			} else {
				time = Time.deltaTime;	
			}
			SceneTransitionDirection( lerp );
			timeCnt += time;
			yield return null;
		}

		//フェードさせるGameObjectを不可視状態に
		isTransition = false;
		// Zero fill and an inactive object hide the overlay in every mode; the next FadeOut
		// reactivates it and calls SceneTransitionInit.
		transImage.fillAmount = 0;
		transImageObj.SetActive( false );

		ControlUserInput(true);
	}

	/// <summary>
	/// シーン遷移トランジションの動作状況セットアップ
	/// </summary>
	void SceneTransitionDirection( float _lerp ) {
		// For Fade the progress becomes the alpha of transitionColor; for every other type it
		// becomes the fill amount, with 0 meaning uncovered and 1 meaning covered.
		switch (transitionType) {
			case TransitionType.Fade:
				transImage.color = new Color( transitionColor.r, transitionColor.g, transitionColor.b, _lerp );
				break;
			default:
				transImage.fillAmount = _lerp; //今の実装はFade以外なら、遷移アニメーションを制御する。
				break;
		}
	}

	/// <summary>
	/// シーン遷移トランジションの動作初期化
	/// </summary>
	void SceneTransitionInit() {
		// Fade needs a full fill so that alpha alone decides visibility, while the wipes start
		// empty and grow.
		switch (transitionType) {
			case TransitionType.Fade:
				transImage.fillAmount = 1.0f;
				break; 
			default:
				transImage.fillAmount = 0.0f;
				break; //今の実装はFade以外なら、遷移アニメーションを制御する。
		}
	}

	/// <summary>
	/// シーン遷移トランジションの動作終了化
	/// </summary>
	void SceneTransitionEnd() {
		// Sets the same fill amounts per type as SceneTransitionInit.
		switch (transitionType) {
			case TransitionType.Fade:
				transImage.fillAmount = 1.0f;
				break; 
			default:
				transImage.fillAmount = 0.0f;
				break; //今の実装はFade以外なら、遷移アニメーションを制御する。
		}
	}

	/// <summary>
	/// 遷移アニメーションが終了した時に更新する
	/// </summary>
	public void OnFinishTransition() {
		// Reached through the FinishTransition message. It clears the loading flag and the static
		// HasDoneProcess flag before starting the post-processor coroutine on this component.
		IsLoading = false;
		ChangeScenePreprocessor.HasDoneProcess = false;
		StartCoroutine( Postprocessor.OnExitTransitionDidFinish() );
	}

	/// <summary>
	/// 最初のシーンを取得
	/// </summary>
	public MainScene GetInitScene() {
		return InitScene;
	}

	/// <summary>
	/// 前のシーンを取得
	/// </summary>
	public SceneStackInfo GetPrevScene() {
		// Stack.Peek throws InvalidOperationException when the stack is empty; Init creates the
		// stack empty and nothing in this class pushes onto it.
		return OldSceneStack.Peek();
	}

	/// <summary>
	/// シーンの読み込みを非同期で実行（同じシーン内での独自処理実装に便利）
	/// </summary>
	public AsyncOperation LoadSceneAsync( string SceneName, LoadSceneMode Mode = LoadSceneMode.Single ) {
		// Outside asset-bundle mode, or for a built-in scene, the scene loads directly; otherwise
		// AssetBundleResources.LoadSceneAssetBundle is called first, then the same load.
		if ( GRGameManager.IsAssetBundleMode == false || AssetBundleUtil.IsBuiltinScene(SceneName) ) {
			return SceneManager.LoadSceneAsync( SceneName, Mode );
		}

		AssetBundleResources.LoadSceneAssetBundle( SceneName );

		return SceneManager.LoadSceneAsync( SceneName, Mode );
	}

	/// <summary>
	/// 指定したシーンを破棄
	/// </summary>
	public AsyncOperation UnloadSceneAsync( string SceneName ) {
		return SceneManager.UnloadSceneAsync( SceneName );
	}
}
