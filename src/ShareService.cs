/*
 * Captures the current screen into a sprite, shows a share confirmation popup built from it, and
 * records share cooldown times on the player entity. LoadScreenshot raises IsLoading while it
 * captures. Share waits for that flag to clear before calling ShowPopup, so the capture coroutine
 * should be started first. The popup's success handler stamps the effect end time and the
 * next-share time, which CanShareEffect and GetNextShareLastMin then read against the current
 * time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;

public class ShareService : SingletonMonoBehaviour<ShareService>
{
	public string ImagePath
	{
		get{ return Application.persistentDataPath + "/image.png"; }
	}

	//シェア用画像
	public Sprite ImageSprite{ get; set; }

	//ロード中か
	public bool IsLoading{ get; set; }

	/***
	 * シェア処理
	 */
	public IEnumerator Share(Action SuccessEvent = null
		, Action StartEvent = null,  Action CancelEvent = null)
	{
		SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeCameraShere);

		//スクリーンショットの読み込みが終わるまで待つ
		yield return new WaitUntil(() => { return IsLoading == false; });

		ShowPopup(SuccessEvent, StartEvent, CancelEvent);
	}

	/***
	 * スクリーンショット取得
	 */
	public IEnumerator LoadScreenshot()
	{
		IsLoading = true;

		//一つのフレームが終わるまで待機
		yield return new WaitForEndOfFrame();

		//スクリーンショットの保存
		ScreenCapture.CaptureScreenshot("image.png");

		//画面からテクスチャ作成
		Texture2D texture = new Texture2D(Screen.width, Screen.height
			, TextureFormat.RGB24, false);

		Rect rect = new Rect(0, 0, Screen.width, Screen.height);
		// Reads from the active render target, which holds the finished frame only because of the
		// end-of-frame wait above.
		texture.ReadPixels(rect, 0, 0);
		texture.Apply();

		//スクリーンショットから画像作成
		Vector2 pivot = new Vector2(0.0f, 0.0f);
		// The pivot of (0,0) anchors the sprite at its bottom-left corner.
		ImageSprite = Sprite.Create(texture, rect, pivot);

		IsLoading = false;
	}

	/***
	 * 確認ポップアップ表示
	 */
	public void ShowPopup(Action SuccessEvent = null
		, Action StartEvent = null,  Action CancelEvent = null)
	{
		//開始処理
		if (StartEvent != null)
			StartEvent();

		// 成功したら
		Action StartShareEvent = () => {
			//最後のシェア日を保存
			SVC.Share.SetHomeShareEffectTime();

			if (SuccessEvent != null)
				SuccessEvent();
		};

		PopupShare popup;

		// Both branches build the same handlers; only the prefab differs, the wait version being
		// shown while the cooldown is still running. PopupShare calls the success handler only
		// once the cooldown is over, so a share during it records nothing.
		if (CanShareEffect())
		{
			popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Share))).GetComponent<PopupShare>();
			popup.Init(ImageSprite, StartShareEvent);

			popup.NoEvent = () => {
				popup.Hide(() => {
					if (CancelEvent != null) CancelEvent();
				});
			};
		}
		else
		{
			popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.ShareWait))).GetComponent<PopupShare>();
			popup.Init(ImageSprite, StartShareEvent);

			popup.NoEvent = () => {
				popup.Hide(() => {
					if (CancelEvent != null) CancelEvent();
				});
			};
		}
	}

	/***
	 * ホーム演出発動
	 */
	public void SetHomeShareEffectTime()
	{
		long Now = GRTimeUtil.GetNow();
		// Both timestamps are offsets from the same Now; the next-share one is what CanShareEffect
		// compares against.
		GD.M.PlayerEntity.Value.EndHomeShareEffectAt = Now + (long)GM.I.GetParam("home_share_effect_interval");
		GD.M.PlayerEntity.Value.NextHomeShareEffectAt = Now + (long)GM.I.GetParam("next_home_share_effect_interval");
		GD.M.PlayerNotiEntity.Value.HasHomeNoti = true;
	}

	/***
	 * シェア演出発動可否
	 */
	public bool CanShareEffect()
	{
		// The comparison is strictly greater, so at the exact stored time sharing is still on
		// cooldown.
		return GRTimeUtil.GetNow() > GD.M.PlayerEntity.Value.NextHomeShareEffectAt;
	}

	/***
	 * 残り時間の分取得
	 */
	public int GetNextShareLastMin()
	{
		long Now = GRTimeUtil.GetNow();
		long Last = GD.M.PlayerEntity.Value.NextHomeShareEffectAt - Now;
		if(Last <= 0L)
		{
			return 0;
		}

		// The cast applies to Last before dividing, and the +1 rounds up: 125 left gives 125/60 =
		// 2, plus 1 = 3.
		return (Int32)Last / 60 + 1;
	}
}
