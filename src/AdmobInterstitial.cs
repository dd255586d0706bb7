/*
 * Loads a full-screen interstitial for Zone and shows it as soon as it finishes loading.
 * Background music is muted while the ad is up, and the saved volume is restored when it closes.
 * SVC.Ad.IsShowInst is raised when a request starts and lowered on load failure or when the ad is
 * destroyed.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobInterstitial : MonoBehaviour
{
	[SerializeField]
	private AdZone Zone;
	
	private InterstitialAd interstitial;


	~AdmobInterstitial()
	{
		DestroyInterstitial();
	}

	void OnDestroy()
	{
		DestroyInterstitial();
	}

	public void RequestInterstitial()
	{
		SVC.Ad.IsShowInst = true;

		// Any earlier ad is destroyed before it is replaced, so only one instance is held at a
		// time.
		if (interstitial != null)
		{
			interstitial.Destroy();
		}

		interstitial = new InterstitialAd(AdZoneExt.ObtainId(Zone));

		// InterstitialAdイベントを登録
		interstitial.OnAdLoaded += Interstitial_OnAdLoaded;
		interstitial.OnAdFailedToLoad += Interstitial_OnAdFailedToLoad;
		interstitial.OnAdOpening += Interstitial_OnAdOpening;
		interstitial.OnAdClosed += Interstitial_OnAdClosed;
		interstitial.OnAdLeavingApplication += Interstitial_OnAdLeavingApplication;

		AdRequest request1 = new AdRequest.Builder()
			.Build();
		interstitial.LoadAd(request1);
	}

	void ShowInst()
	{
		// The current BGM volume is stashed in TmpBgmVolume so Interstitial_OnAdClosed can restore
		// it.
		if (interstitial.IsLoaded())
		{
			SingletonMonoBehaviour<GRAudioManager>.Instance.TmpBgmVolume = SingletonMonoBehaviour<GRAudioManager>.Instance.BgmVolume;
			SingletonMonoBehaviour<GRAudioManager>.Instance.SetBgmVolume(0);

			interstitial.Show();
		}
	}

	public void DestroyInterstitial()
	{
		// With no ad, this returns before clearing IsShowInst, so the flag is left as it was.
		if (interstitial == null)
		{
			return;
		}

		interstitial.Destroy();
		
		interstitial = null;

		SVC.Ad.IsShowInst = false;
	}
	
	void Interstitial_OnAdLoaded(object sender, System.EventArgs e)
	{
		ShowInst();
	}

	/// <summary>
	/// The failed ad object is kept; only the flag is cleared.
	/// </summary>
	void Interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		SVC.Ad.IsShowInst = false;
	}

	void Interstitial_OnAdOpening(object sender, System.EventArgs e)
	{

	}

	void Interstitial_OnAdClosed(object sender, System.EventArgs e)
	{
		DestroyInterstitial();
		
		SingletonMonoBehaviour<GRAudioManager>.Instance.SetBgmVolume(SingletonMonoBehaviour<GRAudioManager>.Instance.TmpBgmVolume);
	}

	void Interstitial_OnAdLeavingApplication(object sender, System.EventArgs e)
	{

	}
}
