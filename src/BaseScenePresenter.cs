/*
 * Shared Start for scene presenters: it makes this object's scene the active one, hides the ad
 * banner and interstitials, then plays the BGM looked up for the current scene entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseScenePresenter : MonoBehaviour
{
	protected virtual void Start()
	{
		// Active化
		SceneManager.SetActiveScene(gameObject.scene);
		// 広告バナーを閉じる
		SVC.Ad.HideRectBanner();

		SVC.Ad.HideInterstitial();
		SVC.Ad.HideFullScreenInterstitial();


		// BGM再生
		PlayBgm();
	}

	// BGM再生
	private void PlayBgm()
	{
		GRSceneManager.SceneStackInfo	StackInfo	= GRSceneManager.Instance.NowSceneInfo;
		GRSceneManager.MainScene		ScnName		= StackInfo.Scene;

		// シーン名からBGMを取り出して再生する
		var bgmName = ScnName.ObtainBgm();
		// BgmNoChange leaves the current BGM playing, and an empty name stops it.
		if (bgmName == GlobalWord.BgmNoChange)
		{
			return;
		}
		if (!string.IsNullOrEmpty(bgmName))
		{
			GRAudioManager.Instance.PlayBGM(bgmName);
		}
		else
		{
			GRAudioManager.Instance.StopBGM();
		}
	}
}
