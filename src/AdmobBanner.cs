/*
 * Wraps one Google Mobile Ads banner view per component. RequestBanner builds a fresh view for
 * Zone's ad unit at Position, wires its events and starts loading. Show, Hide and the
 * back-position moves then act on that one view. CanShow reports whether the current view has
 * finished loading, while IsShow only mirrors the last ShowBanner or HideBanner call. Start can
 * request on its own when RequestOnAwake is set, and destroying the component destroys the view.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobBanner : MonoBehaviour
{
    public AdZone Zone;
    public AdPosition Position;

    [SerializeField]
    protected bool RequestOnAwake;

    [SerializeField]
    protected bool ShowOnAwake;

    protected BannerView BannerView;

    private bool _CanShow;
    private bool _IsShow;

    /// <summary>
    /// Applied only when RequestBanner creates the view, so it must be set before the request to
    /// take effect.
    /// </summary>
    public float RefreshInterval { get; set; }

    public bool CanShow
    {
        get
        {
            return _CanShow;
        }
        private set
        {
            _CanShow = value;
        }
    }

    public bool IsShow
    {
        get
        {
            return _IsShow;
        }
        private set
        {
            _IsShow = value;
        }
    }

    ~AdmobBanner()
    {
        DestroyBanner();
    }

    private void OnDestroy()
    {
        DestroyBanner();
        BannerView = null;
    }

    private void Start()
    {
        // The automatic request runs in Start, not Awake, despite the field names.
        if (!RequestOnAwake)
            return;

        RequestBanner();

        // With ShowOnAwake set, the new view is left as the SDK presents it; otherwise it is
        // hidden at once.
        if (ShowOnAwake)
            return;

        HideBanner();
    }

    public virtual void RequestBanner()
    {
        // Reset so callers see false until the new view raises OnAdLoaded; a failed load leaves it
        // false.
        CanShow = false;

        // Each call destroys the old view before making a new one.
        DestroyBanner();
        BannerView = new BannerView(AdZoneExt.ObtainId(Zone), AdSize.Banner, Position);
        BannerView.SizeAdjustBannerView();
        BannerView.SetRefreshInterval(RefreshInterval);

        // BannerViewイベントを登録
        BannerView.OnAdLoaded += BannerView_OnAdLoaded;
        BannerView.OnAdFailedToLoad += BannerView_OnAdFailedToLoad;
        BannerView.OnAdOpening += BannerView_OnAdOpening;
        BannerView.OnAdClosed += BannerView_OnAdClosed;
        BannerView.OnAdLeavingApplication += BannerView_OnAdLeavingApplication;

        AdRequest request = new AdRequest.Builder()
            .Build();
        BannerView.LoadAd(request);
    }

    /// <summary>
    /// バナーを非表示
    /// </summary>
    public void HideBanner()
    {
        // IsShow changes only when a view exists; with no view, both Show and Hide do nothing.
        if (BannerView != null)
        {
            BannerView.Hide();

            IsShow = false;
        }
    }

    /// <summary>
    /// バナーを表示
    /// </summary>
    public void ShowBanner()
    {
        if (BannerView != null)
        {
            BannerView.Show();

            IsShow = true;
        }
    }

    /// <summary>
    /// バナーを後ろに移動,RefreshAd しないと更新が無く、見えてしまうため注意
    /// </summary>
    public void HideBackBanner()
    {
        if (BannerView != null)
        {
            BannerView.MoveAdPosition(AdPosition.RectBack);
            BannerView.RefreshAd();
        }
    }

    /// <summary>
    /// バナーを後ろから表側の場所に、位置固有の場所に移動
    /// </summary>
    public void ShowBackBanner()
    {
        if (BannerView != null)
        {
            BannerView.MoveAdPosition(Position);
        }
    }

    /// <summary>
    /// The reference stays set after destroying the view; only OnDestroy clears the field.
    /// </summary>
    public void DestroyBanner()
    {
        if (BannerView != null)
        {
            BannerView.Destroy();
        }
    }

    /// <summary>
    /// The only handler with a body, so CanShow is the only state the view's events change.
    /// </summary>
    protected void BannerView_OnAdLoaded(object sender, System.EventArgs e)
    {
        CanShow = true;
    }

    protected void BannerView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
    }

    protected void BannerView_OnAdOpening(object sender, System.EventArgs e)
    {

    }

    protected void BannerView_OnAdClosed(object sender, System.EventArgs e)
    {

    }

    protected void BannerView_OnAdLeavingApplication(object sender, System.EventArgs e)
    {

    }
}
