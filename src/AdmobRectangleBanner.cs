/*
 * Follows the same request sequence as AdmobBanner but uses a medium-rectangle ad size. Unlike the
 * base method, this override does not reset CanShow to false, so CanShow keeps its prior value
 * until the new view raises OnAdLoaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobRectangleBanner : AdmobBanner
{
    public override void RequestBanner()
    {
        DestroyBanner();
        BannerView = new BannerView(AdZoneExt.ObtainId(Zone), AdSize.MediumRectangle, Position);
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
}
