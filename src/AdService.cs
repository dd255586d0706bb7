/*
 * Manages the game's ad placements: reward videos, rectangle banners shown behind a popup as a
 * lighter interstitial, a fullscreen AdMob interstitial, and a native-ad request URL. Reward
 * videos go through GM.I.VideoAd, and the header and footer banners are hidden while a video
 * plays. CanShowInterstitial allows an interstitial only after the tutorial, after a minimum
 * interval since LastDisplayedInstAdAt, and after a percentage lottery. A second lottery then
 * picks the fullscreen ad or the popup. The static isFirstInterstitial flag makes both lotteries
 * use their first-time parameters until ShowInterstitialIfNeeded first gets past IsShowInst.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdService : SingletonMonoBehaviour<AdService>
{
    // インタースティシャル
    [SerializeField] AdmobInterstitial AdmobInterstitial;
    /// <summary>
    /// Static, so it keeps its value across scenes for the life of the process. The first
    /// ShowInterstitialIfNeeded call not stopped by IsShowInst clears it, whether or not an ad is
    /// shown.
    /// </summary>
    static bool isFirstInterstitial = true;
    /// <summary>
    /// ShowInterstitial sets this, and only the Hide callback inside HideInterstitial clears it.
    /// While it is true, ShowInterstitialIfNeeded returns at once.
    /// </summary>
    public bool IsShowInst { get; set; }

    // リワビデオ
    static bool isRegistedRewardVideoEventHandler;
    const string NativeAdEndpoint = "https://ads.example/yie/ld/nad";
    private PopupInst PopupInterstitial;

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 報酬広告の表示（AD zoneによって広告ロット管理がされています。）
    /// </summary>
    public void ShowRewardVideoAd(AdZone Zone, Action SuccessAction = null, Action CloseAction = null)
    {
        // Visibility is read before hiding so that showBanner brings back only the banners that
        // were on screen. For example, if the header was shown and the footer hidden, only the
        // header returns after the video.
        var isShowHeaderBanner = GM.I.HeaderAdmobBaner.IsShow;
        var isShowFooterBanner = GM.I.FooterAdmobBaner.IsShow;

        GM.I.HeaderAdmobBaner.HideBanner();
        GM.I.FooterAdmobBaner.HideBanner();
        Action showBanner = () =>
        {
            if (isShowHeaderBanner)
                GM.I.HeaderAdmobBaner.ShowBanner();

            if (isShowFooterBanner)
                GM.I.FooterAdmobBaner.ShowBanner();
        };

        // When a video can play, the banners and CloseAction wait for the video's close callback.
        if (GM.I.VideoAd.CanShow(Zone))
        {
            GM.I.VideoAd.Show(Zone, SuccessAction, () => { showBanner(); GRUtil.SafeCall(CloseAction); });
        }
        else
        {
            // No video is available, so a notice popup is shown. SuccessAction still runs before
            // CloseAction, so callers carry on as if the video had completed.
            var PopupCommon = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).GetComponent<PopupCommon>();
            PopupCommon.Init(GM.I.GetWord("failed_to_show_reward_video_ad_title"), GM.I.GetWord("failed_to_show_reward_video_ad_desc"), false);
            GRUtil.SafeCall(SuccessAction);
            GRUtil.SafeCall(CloseAction);
            showBanner();
        }
    }

    void OnApplicationQuit()
    {
    }

    /// <summary>
    /// ホーム動画報酬の次の表示タイミングを設定する
    /// </summary>
    public void SetNextHomeRewardTriggerDisplayTime()
    {
        // 次回の表示時刻を設定
        GD.M.PlayerEntity.Value.NextHomeVideoDisplayAt = GRTimeUtil.GetNow() + (long)GM.I.GetParam("home_video_reward_interval");
        GD.M.PlayerEntity.Value.ShouldStayHomeVideoTrigger = false;
    }
    public string GetGRSSPUrl(string ZoneId)
    {
        String UserAgent = UniAd.GetUserAgent();
        // The user agent, bundle id and app name are URL-encoded. The zone id, ad id and language
        // are appended exactly as returned.
        UserAgent = GRUtil.GetUrlEncodedText(UserAgent);
        // Sends "0" when ad tracking is disabled and "1" otherwise.
        string LimitAdTrackingEnabled = (UniAd.IsAdTrackingEnabled() == false) ? "0" : "1";
        String AdId = UniAd.GetAdId();
        string APId = GlobalWord.BundleId;
        APId = GRUtil.GetUrlEncodedText(APId);
        string AppVersion = "1.0.0";
        string APName = GlobalWord.AppName;
        APName = GRUtil.GetUrlEncodedText(APName);
        string Lan = UniAd.GetLanguage();
        string SW = Screen.width.ToString();
        string SH = Screen.height.ToString();
        string TargetFlg = "1";
        // Parameters are appended in a fixed order after the endpoint, starting with
        // ?apiv=1.0.0&zoneid= and ending with &tkf=1.
        string NativeAdsUrl = NativeAdEndpoint +
             "?apiv=" + AppVersion +
             "&zoneid=" + ZoneId +
             "&ua=" + UserAgent +
             "&ad_track=" + LimitAdTrackingEnabled +
             "&i_adid=" + AdId +
             "&ap_id=" + APId +
             "&ap_name=" + APName +
             "&lan=" + Lan +
             "&sw=" + SW +
             "&sh=" + SH +
             "&tkf=" + TargetFlg;

        return NativeAdsUrl;
    }

    /// <summary>
    /// 一時退避広告(背面はバナー)
    /// </summary>
    public void HideRectBanner()
    {
        GetRectBanner(AdZone.RectPause).HideBackBanner();
        GetRectBanner(AdZone.RectGameOver).HideBackBanner();
        GetRectBanner(AdZone.RectLoading).HideBackBanner();
    }

    /// <summary>
    /// Maps a zone to its rectangle banner on GM.I, and InstChangeScene uses the home-scene banner.
    /// Any other zone returns null, which ShowInterstitial checks for.
    /// </summary>
    public AdmobRectangleBanner GetRectBanner(AdZone Zone)
    {
        switch (Zone)
        {
            case AdZone.RectPause:
                return GM.I.PauseRect;
            case AdZone.RectGameOver:
                return GM.I.GameOverRect;
            case AdZone.RectLoading:
                return GM.I.LoadingRect;
            case AdZone.InstChangeScene:
                return GM.I.HomeSceneRect;
            default:
                return null;
        }
    }

    /// <summary>
    /// インタースティシャル広告を確率で表示
    /// </summary>
    public void ShowInterstitialIfNeeded()
    {
        if (IsShowInst) return;
        long now = GRTimeUtil.GetNow();
        // 広告表示可能かどうか
        if (SVC.Ad.CanShowInterstitial(now) == false)
        {
            isFirstInterstitial = false;
            return;
        }
        // The display time is recorded as soon as the gate passes, before the format lottery. The
        // interval therefore restarts even if ShowInterstitial then returns early because its
        // banner cannot show.
        GD.M.PlayerEntity.Value.LastDisplayedInstAdAt = now;

        if (IsFullscreenInterstitialByLottery())
        {
            ShowFullScreenInterstitial();
        }
        else
        {
            ShowInterstitial();
        }
        isFirstInterstitial = false;
    }

    public void ShowInterstitial()
    {
        var Rect = GetRectBanner(AdZone.InstChangeScene);
        if (Rect == null)
            return;

        if (Rect.CanShow == false)
            return;

        // Set before the popup is created, so later ShowInterstitialIfNeeded calls return early
        // until HideInterstitial's callback clears the flag.
        IsShowInst = true;
        // 広告を表示
        PopupInterstitial = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Inst), false)).GetComponent<PopupInst>();
        GetRectBanner(AdZone.InstChangeScene).ShowBackBanner();
        // Dismissing the popup goes through HideInterstitial, which hides the back banner and
        // resets IsShowInst.
        PopupInterstitial.NoEvent = () =>
        {
            HideInterstitial();
        };
    }


    public void HideInterstitial()
    {
        GetRectBanner(AdZone.InstChangeScene).HideBackBanner();
        // With no popup, only the back banner is hidden and IsShowInst keeps its value.
        if (PopupInterstitial != null)
        {
            PopupInterstitial.Hide(() =>
            {
                IsShowInst = false;
                PopupInterstitial = null;
            });
        }
    }
    public void ShowFullScreenInterstitial()
    {
        AdmobInterstitial.RequestInterstitial();
    }

    public void HideFullScreenInterstitial()
    {
        AdmobInterstitial.DestroyInterstitial();
    }

    /// <summary>
    /// インタースティシャル広告の表示可能チェック
    /// </summary>
    /// <param name="now"></param>
    /// <returns></returns>
    private bool CanShowInterstitial(long now)
    {
        // チュートリアル中は表示しない
        if (SVC.Tutorial.IsFinishTutorial() == false)
        {
            return false;
        }

        // 前回の表示時間から一定時間経過していないなら表示しない
        if (now - GD.M.PlayerEntity.Value.LastDisplayedInstAdAt < GM.I.GetParam("interval_inst"))
        {
            return false;
        }

        // ローディングからホームへの遷移、その他で広告表示確率が違う
        float Propensity;
        // The loading-to-home transition and all other scene changes use different probabilities,
        // and isFirstInterstitial chooses between them.
        if (isFirstInterstitial)
            Propensity = GM.I.GetParam("percent_inst_loading");
        else
            Propensity = GM.I.GetParam("percent_inst_changescene");

        if (CanShowByLottely(Propensity) == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 毎日初回起動時のインタースティシャルの追加処理 (テキスト広告->全面広告の抽選)
    /// </summary>
    /// <returns><c>true</c>, if fullscreen interstitial by lottery was ised, <c>false</c> otherwise.</returns>
    private bool IsFullscreenInterstitialByLottery()
    {
        // The first interstitial and later ones draw the fullscreen-versus-popup choice with
        // different percentages.
        if (isFirstInterstitial)
        {
            return CanShowByLottely(GM.I.GetParam("percent_first_inst_fullscreen"));
        }
        else 
        {
            return CanShowByLottely(GM.I.GetParam("percent_inst_fullscreen"));
        }
    }

    /// <summary>
    /// 引数に指定したパーセンテージで表示されるかどうか
    /// </summary>
    /// <param name="percent">表示確率</param>
    /// <returns><c>true</c>, if show by lottely was caned, <c>false</c> otherwise.</returns>
    private bool CanShowByLottely(float percent)
    {
        // Both bounds are int, so Unity's integer Range returns 0 to 99 and excludes 100. A
        // percent of 30 passes for 30 of the 100 values, 0 never passes, and 100 or more always
        // passes.
        float sampling = UnityEngine.Random.Range(0, 100);

        return (sampling < percent);
    }
}
