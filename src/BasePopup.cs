/*
 * Builds a modal popup on its own new canvas and camera, plays show and hide animator states, and
 * sends up to three button clicks to replaceable actions. Awake hides ads, registers the popup
 * with GM.I, builds the canvas and camera from the popup count, moves this object under the canvas
 * and makes every action default to Hide. Start turns the camera on and subscribes the buttons.
 * Each click sets a flag that stays set until the matching Release method clears it, so repeated
 * taps run the action once. Hide waits for the hide animation and then destroys the popup, and
 * OnDestroy lowers the count and destroys the canvas and camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using System;

public class BasePopup : BaseAnimator
{
    /// <summary>
    /// Read by ShowCoroutine each time Show runs, so a new state name takes effect if it is set
    /// before Show.
    /// </summary>
    private string _ShowStateName = "CommonPopupShow";
    public string ShowStateName
    {
        get {return _ShowStateName;}
        set {_ShowStateName = value;}
    }

    private string _HideStateName = "CommonPopupHide";
    public string HideStateName
    {
        get {return _HideStateName;}
        set {_HideStateName = value;}
    }

    [SerializeField]
	private UnityEngine.UI.Text 	_Title;
    public 		 UnityEngine.UI.Text		 Title
    {
        get {return _Title;}
        set {_Title = value;}
    }

    [SerializeField]
	private UnityEngine.UI.Text 	_Description;
    public 		 UnityEngine.UI.Text 	 Description
    {
        get {return _Description;}
        set {_Description = value;}
    }

    [SerializeField]
	private UnityEngine.UI.Button 	_OkButton;
    public		 UnityEngine.UI.Button	 OkButton
	{
		get{return _OkButton;}
		set{_OkButton = value;}
	}
    
    [SerializeField]
	private UnityEngine.UI.Button 	_NoButton;
    public		 UnityEngine.UI.Button	 NoButton
	{
		get{return _NoButton;}
		set{_NoButton = value;}
	}

    [SerializeField]
	private UnityEngine.UI.Button 	_ThirdButton;
    public		 UnityEngine.UI.Button	 ThirdButton
	{
		get{return _ThirdButton;}
		set{_ThirdButton = value;}
	}

    [SerializeField]
	private UnityEngine.UI.Text 	_OkText;
    public		 UnityEngine.UI.Text	 OkText
	{
		get{return _OkText;}
		set{_OkText = value;}
	}
    
    [SerializeField]
	private UnityEngine.UI.Text 	_NoText;
    public		 UnityEngine.UI.Text	 NoText
	{
		get{return _NoText;}
		set{_NoText = value;}
	}

    [SerializeField]
	private UnityEngine.UI.Text 	_ThirdText;
    public		 UnityEngine.UI.Text	 ThirdText
	{
		get{return _ThirdText;}
		set{_ThirdText = value;}
	}

    // popup canvasは、uiとは別世界の子供になるので、
    // 必然的にuiを破棄してもcanvasは破棄される対象にならないので、自ら破棄処理を実装しないと行けない..

    private GameObject newCanvas;
    private GameObject newCamera;

    /// <summary>
    /// Read only when the click arrives, so replacing it at any time after Awake and before the
    /// click is enough.
    /// </summary>
    public Action OkEvent{get;set;}
    public Action NoEvent{get;set;}
    public Action ThirdEvent{get;set;}

    /// <summary>
    ///  Okを連打されると破綻するので、それを防ぐフラグ
    /// </summary>
    protected bool IsOk = false;
    /// <summary>
    /// Noを連打されると破綻するので、それを防ぐフラグ
    /// </summary>
    protected bool IsNo = false;
    /// <summary>
    /// Third-button latch: set on the first click and cleared only by ReleaseThird.
    /// </summary>
    protected bool IsThird = false;

    [SerializeField]
    private TouchEventPanel BgPanel;
    
    override protected void Awake()
    {
        base.Awake();
        SVC.Ad.HideRectBanner();
        SVC.Ad.HideInterstitial();
        SVC.Ad.HideFullScreenInterstitial();

        // 第一優先
        GM.I.IncreasePopupCount(gameObject);
        // Read after IncreasePopupCount. The value gives both the canvas sorting order and the
        // camera's z offset below.
        int popupCount = SingletonMonoBehaviour<GRGameManager>.Instance.PopupCount;

        // 毎回newしてあげる。
        newCanvas = new GameObject("PopupCanvas");
        Canvas canvas = newCanvas.AddComponent<Canvas>();
        CanvasScaler canvasScaler = newCanvas.AddComponent<CanvasScaler>();
        GraphicRaycaster graphicRaycaster = newCanvas.AddComponent<GraphicRaycaster>();

        newCamera = new GameObject("PopupCamera");
        Camera camera = newCamera.AddComponent<Camera>();
        Transform cameraTransform = newCamera.GetComponent<Transform>();

        // キャンバスの設定
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = camera;
        // Later popups get a higher order and draw on top. For example, the second open popup gets
        // order 2 and covers the first, which has order 1.
        canvas.sortingOrder = popupCount;

        // スケーラーの設定
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.referenceResolution = GlobalParameter.ScreenSize;
        canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;

        // カメラの設定
        camera.orthographic = true;
        // Only depth is cleared, so whatever was drawn under this popup's layer stays visible
        // behind it.
        camera.clearFlags = CameraClearFlags.Depth;
        camera.farClipPlane = 102f;
        camera.allowHDR = false;
        // Cameras are spaced 200 units apart along z, and each sees at most 102 units ahead. With
        // count 3 the camera sits at z -600, so it cannot reach the canvas of another popup.
        cameraTransform.position = new Vector3(0,0, -200 * popupCount);

        // レイヤーを現在のpopupCanvasに指定
        transform.SetParent(newCanvas.transform, false);
        // 接地描画の状態になるまで遅らせる。
        camera.enabled = false;

        //遷移用のデフォルト動作をセット
        OkEvent = ()=>{
            // Until a caller replaces them, all three buttons just close the popup. Their latches
            // are never released, so the close runs once.
            Hide();
        };
        NoEvent = ()=>{
            Hide();
        };

        ThirdEvent = () => {
            Hide();
        };
    }

    /// <summary>
    /// The subscriptions are tied to this component with AddTo, so they end when the popup is
    /// destroyed.
    /// </summary>
    virtual protected void Start()
    {   
        // attachが来ないと初期化できないので、遅らせる。
        Camera Camera = newCamera.GetComponent<Camera>();
        
        Camera.enabled = true;

        if(OkButton != null ){
            OkButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                // A second click is dropped until ReleaseOk clears the latch.
                if(IsOk){
                    return;
                }
                IsOk = true;

                GRUtil.SafeCall(OkEvent);
            }).AddTo(this);
        }
       
        if(NoButton != null){
            NoButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                if(IsNo){
                    return;
                }
                IsNo = true;

                GRUtil.SafeCall(NoEvent);
            }).AddTo(this);
        }

        if(ThirdButton != null){
            ThirdButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                if(IsThird){
                    return;
                }
                IsThird = true;

                GRUtil.SafeCall(ThirdEvent);
            }).AddTo(this);
        }

        if(BgPanel != null){
            // Lifting a touch on the background closes the popup directly without going through
            // OkEvent or NoEvent. It also replaces any EndEvent already set on that panel.
            BgPanel.EndEvent = (eventData) =>{
                Hide();
            };
        }
    }

    // 毎回newして使い捨てる。
	public void Show(Action ShowCB = null){
		StartCoroutine (ShowCoroutine (ShowCB));
	}

	public void Hide(Action HideCB = null){
		StartCoroutine (HideCoroutine (HideCB));
	}

    /// <summary>
    /// Skipping one frame after Play lets the new animator state take effect before the wait on the
    /// Animator begins.
    /// </summary>
    private IEnumerator ShowCoroutine(Action ShowCB = null){
        Play(ShowStateName);
        yield return null;
        yield return new WaitForAnimation(Animator,0);
        GRUtil.SafeCall(ShowCB);
    }

    private IEnumerator HideCoroutine(Action HideCB = null){
        Play(HideStateName);
        yield return null;
		yield return new WaitForAnimation (Animator, 0);
		// The callback runs before Destroy, so it can still use the popup. Destroy then triggers
		// OnDestroy, which removes the canvas and camera.
		GRUtil.SafeCall (HideCB);
		Destroy (gameObject);
    }
    
    public void HideNoButton()
    {
        // Noボタンの非表示のみ
        if(NoButton != null)
        {
            NoButton.gameObject.SetActive(false);
            // OkButton is used without a null check, so it must be assigned whenever NoButton is.
            // Setting anchoredPosition x to 0 centres it.
            var okButton = OkButton.GetComponent<RectTransform>();
            var anchoredPosition = okButton.anchoredPosition;
            anchoredPosition.x = 0;
            okButton.anchoredPosition = anchoredPosition;
        }
    }

    public void HideThirdButton()
	{
		if (ThirdButton != null)
		{
			ThirdButton.gameObject.SetActive(false);
		}
	}

    public void HideOkButton()
    {
        // Okボタンの非表示のみ
        if(OkButton != null)
        {
            OkButton.gameObject.SetActive(false);
        }
        // Noボタンの位置を修正する
        if(NoButton != null)
        {
            // 元の位置が遠いので、真ん中に寄せる
            var noButtonPosition = NoButton.transform.localPosition;
            noButtonPosition.x = 0;
            NoButton.transform.localPosition  = noButtonPosition;
        }
    }

    public void ReleaseOk()
    {
    	// Re-arms the latch so the next OK click runs OkEvent again.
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
    
    public void SetAsGlobal()
    {
        // This object is a child of newCanvas, so marking the canvas keeps the popup across scene
        // loads.
        DontDestroyOnLoad (newCanvas);
    }

    public void MakeCanvasOverlay()
    {
        // In overlay mode the canvas ignores the popup camera set in Awake.
        newCanvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
    }

    public virtual void OnDestroy()
    {
        if(GM.I != null)
        {
         // Balances the IncreasePopupCount made in Awake. It is skipped when GM.I is already null.
         GM.I.DecreasePopupCount();
        }
        // ポップアップカウント
        Destroy(newCamera);
        Destroy(newCanvas);
    }

    public void SetSortingOrder(int Order)
    {
        // Replaces the count-based order set in Awake.
        newCanvas.GetComponent<Canvas>().sortingOrder = Order;
    }
}
