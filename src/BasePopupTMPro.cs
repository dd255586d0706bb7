/*
 * Base popup with TextMeshPro labels. Awake builds a dedicated canvas and orthographic camera
 * layered by the current popup count and moves this object under that canvas; Start enables the
 * camera and subscribes the OK, No and third buttons. Each button runs its event once until the
 * matching Release method clears its guard. Hide plays the hide state, waits for the animator,
 * runs the callback and destroys the object, and OnDestroy lowers the popup count and destroys the
 * canvas and camera.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TMPro;


/// <summary>
/// ポップアップの継承元
/// </summary>
public class BasePopupTMPro : BaseAnimator
{
	[SerializeField] private TextMeshProUGUI _Title = default;
	[SerializeField] private TextMeshProUGUI _Description = default;
	[SerializeField] private Button _OkButton = default;
	[SerializeField] private Button _NoButton = default;
	[SerializeField] private Button _ThirdButton = default;
	[SerializeField] private TextMeshProUGUI _OkText = default;
	[SerializeField] private TextMeshProUGUI _NoText = default;
	[SerializeField] private TextMeshProUGUI _ThirdText = default;

	// ポップアップ表示アニメーション再生時の初期アニメーションステート
	private string _ShowStateName = "CommonPopupShow";

	// ポップアップ非表示アニメーション再生時の初期アニメーションステート
	private string _HideStateName = "CommonPopupHide";

	/// <summary>
	/// Owned by this popup: made in Awake and destroyed in OnDestroy.
	/// </summary>
	GameObject newCanvas;
	GameObject newCamera;

	// ポップアップボタンイベント
	public System.Action OkEvent { get; set; }
	public System.Action NoEvent { get; set; }
	public System.Action ThirdEvent { get; set; }

	// ボタンイベント重複制御
	protected bool IsOk = false;
	protected bool IsNo = false;
	protected bool IsThird = false;

	public string ShowStateName
	{
		get { return this._ShowStateName; }
		set { this._ShowStateName = value; }
	}

	public string HideStateName
	{
		get { return this._HideStateName; }
		set { this._HideStateName = value; }
	}

	public TextMeshProUGUI Title
	{
		get { return this._Title; }
		set { this._Title = value; }
	}

	public TextMeshProUGUI Description
	{
		get { return this._Description; }
		set { this._Description = value; }
	}

	public Button OkButton
	{
		get { return this._OkButton; }
		set { this._OkButton = value; }
	}

	public Button NoButton
	{
		get { return this._NoButton; }
		set { this._NoButton = value; }
	}

	public Button ThirdButton
	{
		get { return this._ThirdButton; }
		set { this._ThirdButton = value; }
	}

	public TextMeshProUGUI OkText
	{
		get { return this._OkText; }
		set { this._OkText = value; }
	}

	public TextMeshProUGUI NoText
	{
		get { return this._NoText; }
		set { this._NoText = value; }
	}

	public TextMeshProUGUI ThirdText
	{
		get { return this._ThirdText; }
		set { this._ThirdText = value; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		// Awake runs during Instantiate, so the canvas, camera and the default Hide events already
		// exist before a caller's Init replaces any of them.
		base.Awake();

		// ポップアップ総数加算
		GM.I.IncreasePopupCount(gameObject);

		// ポップアップレイヤー数値取得
		int PopupLayer = SingletonMonoBehaviour<GRGameManager>.Instance.PopupCount;

		// ポップアップCanvas生成
		newCanvas = new GameObject("PopupCanvas");
		Canvas canvas = newCanvas.AddComponent<Canvas>();
		CanvasScaler canvasScaler = newCanvas.AddComponent<CanvasScaler>();
		GraphicRaycaster graphicsRaycaster = newCanvas.AddComponent<GraphicRaycaster>();

		// ポップアップカメラ生成
		newCamera = new GameObject("PopupCamera");
		Camera stackedCamera = newCamera.AddComponent<Camera>();
		Transform stackedTransform = newCamera.GetComponent<Transform>();

		// ポップアップ親(canvas)のコンポーネント情報
		canvas.renderMode = RenderMode.ScreenSpaceCamera;	// Canvasに親カメラを持たせる
		canvas.worldCamera = stackedCamera;	// 親カメラを指定
		canvas.sortingOrder = PopupLayer;	// Canvasの表示順序を、ポップアップ数値と同一に設定

		// ポップアップ親(canvas)のCanvasScalerコンポーネントの設定
		canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;	// Sizeに合わせてスケールを変更
		canvasScaler.referenceResolution = GlobalParameter.ScreenSize;
		canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;	//  横縦比によって拡大

		// ポップアップ親(camera)のコンポーネント情報
		stackedCamera.orthographic = true;	// OrthographicモードをONにする
		stackedCamera.clearFlags = CameraClearFlags.Nothing;		// 画面のクリアは行わない
		stackedCamera.farClipPlane = 102;	// 描画範囲：カメラ→個々のポップアップまでの距離（－200）＋個々のポップアップ（Canvas）の厚み（＋2）
		stackedCamera.allowHDR = false;	// HDR:ハイダイナミックレンジ

		// ポップアップ親(camera)のTransform情報
		stackedTransform.position = new Vector3(0, 0, -200 * PopupLayer);	// UI表示位置は画面手前にする

		// ポップアップ親カメラの子ポップアップを設定
		transform.SetParent(newCanvas.transform, false);

		// ポップアップカメラを一旦無効化
		stackedCamera.enabled = false;

		// ポップアップボタンイベントの初期化
		OkEvent = () => { Hide(); };
		NoEvent = () => { Hide(); };
		ThirdEvent = () => { Hide(); };
	}

	protected virtual void Start()
	{
		// ポップアップ親カメラの管理情報を有効化
		Camera stackedCamera = newCamera.GetComponent<Camera>();
		// The camera stays disabled until Start, which Unity runs after Awake and after any Init
		// called in the same frame as Instantiate.
		stackedCamera.enabled = true;

		if (OkButton != null)
		{
			OkButton.OnClickAsObservable().Subscribe(_ =>
			{
				// もしボタンイベントが重複した場合は何もしない
				if (IsOk) return;

				// The guard is set before the event runs and is cleared only by ReleaseOk, so a
				// click that does not hide the popup disables OK until something releases it.
				IsOk = true;

				// The lambda reads OkEvent at click time, so events assigned after Start still
				// take effect.
				GRUtil.SafeCall(OkEvent);
			}).AddTo(this);
		}

		if (NoButton != null)
		{
			NoButton.OnClickAsObservable().Subscribe(_ =>
			{
				// もしボタンイベントが重複した場合は何もしない
				if (IsNo) return;

				IsNo = true;

				GRUtil.SafeCall(NoEvent);
			}).AddTo(this);
		}

		if (ThirdButton != null)
		{
			ThirdButton.OnClickAsObservable().Subscribe(_ =>
			{
				// もしボタンイベントが重複した場合は何もしない
				if (IsThird) return;

				IsThird = true;

				GRUtil.SafeCall(ThirdEvent);
			}).AddTo(this);
		}
	}

	/// <summary>
	/// ポップアップ表示
	/// </summary>
	public void Show(System.Action ShowCB = null)
	{
		StartCoroutine(ShowCoroutine(ShowCB));
	}

	/// <summary>
	/// ポップアップ非表示
	/// </summary>
	public void Hide(System.Action HideCB = null)
	{
		// The coroutine runs on this object, so the popup must be active when Show or Hide is
		// called.
		StartCoroutine(HideCoroutine(HideCB));
	}

	/// <summary>
	/// ポップアップ表示
	/// </summary>
	private IEnumerator ShowCoroutine(System.Action ShowCB = null)
	{
		Play(ShowStateName);
		yield return null;
		// The one-frame yield lets Play take effect before WaitForAnimation reads the animator.
		yield return new WaitForAnimation(Animator);
		GRUtil.SafeCall(ShowCB);
	}

	/// <summary>
	/// ポップアップ非表示
	/// </summary>
	private IEnumerator HideCoroutine(System.Action HideCB = null)
	{
		Play(HideStateName);

		yield return null;
		yield return new WaitForAnimation(Animator);

		GRUtil.SafeCall(HideCB);

		// The callback runs before Destroy, so it may still touch this popup; destruction then
		// triggers OnDestroy.
		Destroy(gameObject);
	}

	/// <summary>
	/// ポップアップのボタンを片方消去
	/// </summary>
	public void HideNoButton()
	{
		// Requires both buttons to be assigned; the remaining button is centred by setting its
		// local x to 0.
		NoButton.gameObject.SetActive(false);

		Vector3 temp = OkButton.transform.localPosition;
		temp.x = 0f;
		OkButton.transform.localPosition = temp;
	}

	/// <summary>
	/// ポップアップのボタンを片方消去
	/// </summary>
	public void HideOkButton()
	{
		OkButton.gameObject.SetActive(false);

		Vector3 temp = NoButton.transform.localPosition;
		temp.x = 0f;
		NoButton.transform.localPosition = temp;
	}

	public void ReleaseOk()
	{
		IsOk = false;
	}

	public void ReleaseNo()
	{
		IsNo = false;
	}

	public void ReleaseThird()
	{
		IsThird = false;
	}

	public void OnDestroy()
	{
		// ポップアップ総数減らす
		GM.I.DecreasePopupCount();

		// new-camera-objectを破棄
		Destroy(newCamera);
		// new-canvas-objectを破棄
		Destroy(newCanvas);
	}
}
