// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad is ever filled, so every
// load reports a failure on the next frame, as the SDK does when it has no ad to serve.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, RectBack }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public int Width { get; private set; }
        public int Height { get; private set; }
        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    /// <summary>What banners and interstitials share: the events and a load that is never filled.</summary>
    public abstract class AdView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public string AdUnitId { get; private set; }
        protected bool Destroyed;

        protected AdView(string adUnitId) { AdUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            EngineLoop.Post(() =>
            {
                if (!Destroyed && OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            });
        }

        public void Destroy() { Destroyed = true; }
    }

    public class BannerView : AdView
    {
        public AdSize Size { get; private set; }
        public AdPosition Position { get; private set; }
        public bool Visible { get; private set; }
        public float RefreshInterval { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId)
        {
            Size = size;
            Position = position;
            Visible = true;
        }

        public void Show() { Visible = true; }
        public void Hide() { Visible = false; }
        public void MoveAdPosition(AdPosition position) { Position = position; }
        public void RefreshAd() { LoadAd(new AdRequest()); }
        public void SetRefreshInterval(float seconds) { RefreshInterval = seconds; }
        public void SizeAdjustBannerView() { }
    }

    public class InterstitialAd : AdView
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }

        /// <summary>Nothing is ever loaded.</summary>
        public bool IsLoaded() { return false; }

        public void Show() { }
    }
}
