/*
 * Drives Adstir reward videos for four ad zones, each identified by its spot id. Initialize
 * registers the SDK callbacks and starts loading every spot, and the callbacks keep a loaded flag
 * per spot. Show stores the caller's reward and close actions, mutes the BGM and plays the video.
 * Completion and close run those actions after half a second, and close also restores the volume
 * and reloads the spot.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class VideoReward : MonoBehaviour
{
	string media;
	List<int> spotIds;
	private AdstirVideoReward videoReward;

	List<bool> isLoadedList;
	private Dictionary<int, bool> isLoadedDict;
	bool isPaused;

	bool isInitialized;

	private bool CanShowForActionLog;

	System.Action RewardEvent { get; set; }

	System.Action CloseEvent { get; set; }

	public void Initialize()
	{
		media = AdZone.VideoRecoverAP.ObtainId ();
		spotIds = new List<int> ();
		spotIds.Add (AdZone.VideoRecoverAP.ObtainSpotId ());
		spotIds.Add (AdZone.VideoContinue.ObtainSpotId ());
		spotIds.Add (AdZone.VideoHome.ObtainSpotId ());
		spotIds.Add (AdZone.VideoPower.ObtainSpotId ());

		// Dictionary.Add throws if two zones share a spot id. Load and Show index this directly,
		// so a spot outside these four throws KeyNotFoundException.
		isLoadedDict = new Dictionary<int, bool> ();
		isLoadedDict.Add (AdZone.VideoRecoverAP.ObtainSpotId (), false);
		isLoadedDict.Add (AdZone.VideoContinue.ObtainSpotId (), false);
		isLoadedDict.Add (AdZone.VideoHome.ObtainSpotId (), false);
		isLoadedDict.Add (AdZone.VideoPower.ObtainSpotId (), false);

		// Without a media id the SDK is never initialized and isInitialized stays false, so pause
		// and resume calls are skipped.
		if (media == null)
		{
			return;
		}

		// 初期化の前にセットする
		AdstirVideoAds.SetMediaUserID (media);

		// 初期化
		AdstirVideoAds.Init (media, spotIds.ToArray ());

		// 動画広告のイベントハンドラを登録
		AdstirVideoReward.OnLoad = OnLoad;
		AdstirVideoReward.OnFailToLoad = OnFailToLoad;
		AdstirVideoReward.OnComplete = OnComplete;
		AdstirVideoReward.OnCancel = OnCancel;
		AdstirVideoReward.OnClose = OnClose;

		isInitialized = true;
		foreach (var spot in spotIds)
			Load (spot);
	}

	public bool CanShow(AdZone Zone)
	{
		return AdstirVideoReward.CanShow (Zone.ObtainSpotId ());
	}

	public void Load (int spot)
	{
		if (!isLoadedDict [spot])
		{
			AdstirVideoReward.Load (spot);
		}
	}

	/// <summary>
	/// 動画を見た時の挙動
	/// </summary>
	public void Show (AdZone Zone, Action SuccessAction = null, Action CloseAction = null)
	{
		// Each call replaces the stored actions, so the SDK callbacks run only the latest Show's
		// actions.
		RewardEvent = SuccessAction;
		CloseEvent = CloseAction;
		var spot = Zone.ObtainSpotId ();
		if (!isLoadedDict [spot])
		{
			GRUtil.SafeCall (CloseEvent);
		}
		else
		{
			CanShowForActionLog = AdstirVideoReward.CanShow (spot);
			if (!CanShowForActionLog) {
				GRUtil.SafeCall (CloseEvent);
				return;
			}
			// The current BGM volume is saved before muting, and OnCancel and OnClose restore it.
			SingletonMonoBehaviour<GRAudioManager>.Instance.TmpBgmVolume = SingletonMonoBehaviour<GRAudioManager>.Instance.BgmVolume;
			SingletonMonoBehaviour<GRAudioManager>.Instance.SetBgmVolume (0);
			SVC.Server.RequestVideoStartActionLog (spot, CanShowForActionLog);
			AdstirVideoReward.Show (spot);
		}
	}

	public void OnLoad (int spot)
	{
		isLoadedDict [spot] = true;
	}

	public void OnFailToLoad (int spot)
	{
		isLoadedDict [spot] = false;
		SVC.Server.RequestVideoFailActionLog (spot, CanShowForActionLog);

	}

	public void OnComplete (int spot)
	{
		// The reward runs 0.5 s later, on a timer disposed together with this component.
		Observable.Timer (TimeSpan.FromSeconds (0.5))
			.Subscribe (_ => 
			{
				GRUtil.SafeCall (RewardEvent);
			})
			.AddTo (this);

		isLoadedDict [spot] = false;
		SVC.Server.RequestVideoCompleteActionLog (spot, CanShowForActionLog);

	}

	public void OnCancel (int spot)
	{
		SingletonMonoBehaviour<GRAudioManager>.Instance.SetBgmVolume (SingletonMonoBehaviour<GRAudioManager>.Instance.TmpBgmVolume);
		isLoadedDict [spot] = false;
	}

	public void OnClose (int spot)
	{
		SingletonMonoBehaviour<GRAudioManager>.Instance.SetBgmVolume (SingletonMonoBehaviour<GRAudioManager>.Instance.TmpBgmVolume);
		// The spot is reloaded on close so it is ready for the next Show.
		Load (spot);
		Observable.Timer (TimeSpan.FromSeconds (0.5))
			.Subscribe (_ => 
			{
				GRUtil.SafeCall (CloseEvent);
			})
			.AddTo (this);
	}

	public void OnApplicationPause ()
	{
		isPaused = true;
		if (isInitialized)
		{
			AdstirVideoReward.AndroidPause ();
		}
	}

	public void Update ()
	{
		// Resume runs once, on the first frame after a pause, and then the flag is cleared.
		if (isPaused)
		{
			isPaused = false;
			if (isInitialized)
			{
				AdstirVideoReward.AndroidResume ();
			}
		}
	}
}
