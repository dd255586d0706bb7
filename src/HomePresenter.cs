/*
 * Runs the home scene. It creates HomeModel and BannerModel on its own GameObject and wires the
 * pause, share-button and scene-transition callbacks. It seats visitors through OnResume, which
 * runs again whenever the game unpauses. The share window from PlayerEntity switches HomeModel
 * into share mode and back on a timer, and the arrival timer restarts at each switch. Each resume
 * also decides whether the LuckyBeast reward box appears. After the tutorial, announcements are
 * shown one at a time before the other popups and ads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Outpost.CommonView.Animation;
using System;

public class HomePresenter : BaseScenePresenter
{
	[SerializeField] private ShareButton			ShareButton;
	[SerializeField] private List<HomeCharaPresenter>	HomeCharaList;
	[SerializeField] private PrefabInPrefab			LuckyBeastWrap;
	[SerializeField] private List<SpineAnimator>	BushList;
	[SerializeField] private Image					Banner;
	[SerializeField] private DotGroup				BannerDotGroup;
	[SerializeField] private GameObject				NotiShare;
	[SerializeField] private GameObject				EmergenceUp;
	[SerializeField] private GameObject				EventPoint;

	/// <summary>
	/// Read again from LuckyBeastWrap.Child on every OnResume.
	/// </summary>
	private ItemBox				LuckyBeast;
	/// <summary>
	/// Announcements still to show, taken from the front by ShowAnnouncePopupIfNeeded.
	/// </summary>
	private List<AnnounceDTO>	AnnounceInfoList;

	private HomeModel			HomeModel;
	private BannerModel			BannerModel;

	protected override void Start()
	{
		base.Start();

		// HomeModel must exist and be initialised before Bind, because Bind's share check already
		// uses it.
		HomeModel = gameObject.AddComponent<HomeModel>();
		HomeModel.Init( HomeCharaList );
		BannerModel = gameObject.AddComponent<BannerModel>();
		BannerModel.Init( Banner, BannerDotGroup );

		// バインド
		Bind();

		// 遷移
		OnResume(true);

		// タイマーセット
		HomeModel.VisitCharaWithDelay( HomeModel.GetNextCharaVisitInterval() );

		// チュートリアルならキャラ表示後に挙動
		if ( SVC.Tutorial.MainPhase == MainTutorialPhase.HomeFriends )
		{
			// キャラ紹介煽り文表示
			SVC.Tutorial.ShowTutorialPopup( () =>
			{
				// Three tutorial popups are chained, each advancing the tutorial when closed. The
				// last one sets the Finish phase and switches to the LoginBonus scene.
				SVC.Tutorial.ProceedTutorial();
				SVC.Tutorial.ShowTutorialPopup( () =>
				{
					// フレンドルーレット解説表示
					SVC.Tutorial.ProceedTutorial();
					SVC.Tutorial.ShowTutorialPopup( () =>
					{
						SVC.Tutorial.ProceedTutorial( MainTutorialPhase.Finish );
						SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene( GRSceneManager.MainScene.LoginBonus );
					} );
				} );
			} );
		}

		// 開始時に順次実行する
		StartCoroutine( ExecuteSequentiallyOnStart() );

		// イベントpt
		Observable.Timer( TimeSpan.FromSeconds( 1 ) )
				.Subscribe( _ => { EventPoint.SetActive( SVC.Event.IsInEvent() ); } )
				.AddTo( this );

		// The event badge is set right away and checked once more by the one-second timer above.
		EventPoint.SetActive( SVC.Event.IsInEvent() );
	}




	/// <summary>
	/// バインド
	/// </summary>
	private void Bind()
	{
		// Each unpause, a false value, runs OnResume again; a pause does nothing here.
		GM.I.PauseSubject
				.Subscribe( isPause =>
							{
								if ( isPause )
									return;
								OnResume();
							} )
				.AddTo( this );

		// A share tap re-checks the share window, refreshes the share badge and counts a Fever
		// analytics event.
		ShareButton.Init( () =>
						  {
							  StartHomeShareEffectIfNeeded();
							  SetNotiShare();
							  SVC.Ana.IncreaseAnalyticsCount(AnalyticsService.CountType.Fever, 1);
						  } );
		// The share state is applied once at bind time too, so a window already open is shown at
		// once.
		StartHomeShareEffectIfNeeded();
		SetNotiShare();

		// 草の動き
		PlayBushAnimation( "roop", true, null );

		// 一定の間隔で草の動きを再生する
		Observable.Interval( TimeSpan.FromSeconds( 40 ) )
				  .Subscribe( _ => { PlayBushAnimation( "wind", false, ()=> PlayBushAnimation("roop", true) ); } )
				  .AddTo( this );

		// ホームキャラ非表示
		SingletonMonoBehaviour<GRSceneManager>.Instance.Preprocessor.OnEnterTransitionDidStartCB = () =>
				{
					// 実行タイミングが少し早いので遅延して処理
					Observable.Timer( TimeSpan.FromMilliseconds( 150 ) )
							.Subscribe( _ => HomeCharaList.ForEach( chara => chara.gameObject.SetActive( false ) ) )
							.AddTo( this );
				};
	}

	/// <summary>
	/// デバッグメニュー追加
	/// </summary>
	private void AddDebugMenu()
	{
		if (!EasySaveUtility.Get("DebugMenuDisplay", true)) return;
		var index = 0;

		var prefab = GRResourceCommon.LoadPrefab("Prefabs/Scene/Debug/HomeDebugMenu", true);
		var debugMenu = Instantiate(prefab, transform).GetComponent<HomeDebugMenu>();

		var fileNameList = new List<int> { 0, 3, 4, 10, 11, 12, 13, 15, 18, 20, 21, 22, 24, 26, 27, 31, 33, 34, 36, 37, 46, 47, 54, 58, 68, 69, 80, 81, 84, 88, 90, 93, 94, 96, 97, 98, 99, 100, 102, 106, 108, 110, 113, 117, 118, 119, 122, 127, 134, 139, 141, 149, 155, 157, 159, 163, 166, 170, 171, 173, 175, 178, 180, 182, 183, 185, 187, 189, 192, 197, 203, 207, 208, 213, 215, 216 };
		debugMenu.OnTapNext = () =>
		{
			index++;
			if (fileNameList.Count <= index)
			{
				index = 0;
			}

			foreach (var home in HomeCharaList)
			{
				var visitingBall = new BallEntity
				{
					StoryImage = $"chara_story_{fileNameList[index]:000}_01"
				};
				home.Visit(visitingBall, false);
			}
		};
		debugMenu.OnTapPrev = () =>
		{
			index--;
			if (index < 0)
			{
				index = fileNameList.Count - 1;
			}

			foreach (var home in HomeCharaList)
			{
				var visitingBall = new BallEntity
				{
					StoryImage = $"chara_story_{fileNameList[index]:000}_01"
				};
				home.Visit(visitingBall, false);
			}
		};
	}

	private void OnResume( bool IsStart = false )
	{
		StartCoroutine( HomeModel.OnResume( IsStart ) );

		LuckyBeastWrap.gameObject.SetActive( false );
		LuckyBeastWrap.gameObject.SetActive( true );
		// Each resume re-reads the ItemBox from the wrapper before CanShowVideoRewad decides
		// whether it is shown.
		LuckyBeast = LuckyBeastWrap.Child.GetComponent<ItemBox>();
		// When shown, the box gets a newly drawn reward, and OnShowVideoRewardTrigger stamps the
		// next display time and the sticky flag; otherwise the wrapper is hidden.
		if ( HomeModel.CanShowVideoRewad() )
		{
			LuckyBeast.Init( HomeModel.GetRewardByLottely() );
			LuckyBeastWrap.gameObject.SetActive( true );
			HomeModel.OnShowVideoRewardTrigger();

			// 登場演出後に定期的にモーションを実行する
			var luckyBeastAnim = LuckyBeast.GetComponent<BaseAnimator>();
			luckyBeastAnim.Play( "LuckyBeast_In" );
			// The 20 to 30 second period is drawn once, and the appeal motion then repeats at that
			// fixed period.
			Observable.Interval( TimeSpan.FromSeconds( UnityEngine.Random.Range( 20f, 30f ) ) )
					.Subscribe( _ => luckyBeastAnim.Play( "LuckyBeast_Appeal" ) )
					.AddTo( this );
		}
		else
		{
			LuckyBeastWrap.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// 草を動かす
	/// </summary>
	private void PlayBushAnimation( string AnimName, bool IsLoop, Action AfterCB = null )
	{
		// Every bush plays the same animation, and AfterCB is handed to each of them.
		foreach ( var bush in BushList )
		{
			bush.Play( AnimName, IsLoop, 0, AfterCB );
		}
	}

	/// <summary>
	/// Homeのシェア前の表示に切り替えるかをチェックし、必要なら切り替える
	/// </summary>
	private void StartHomeShareEffectIfNeeded()
	{
		// The window is open while now is at or before EndHomeShareEffectAt. For example, an end
		// time 120 s ahead schedules EndHomeShareEffect in 120 s.
		bool shouldShowShareEffect = GRTimeUtil.GetNow() <= GD.M.PlayerEntity.Value.EndHomeShareEffectAt;

		if ( !shouldShowShareEffect )
		{
			// Outside the window, EndHomeShareEffect runs only if share mode is currently on, so
			// repeated checks do not restart the timer.
			if ( HomeModel.IsInShareEffect )
			{
				EndHomeShareEffect();
			}
			return;
		}

		// The flag must be set before GetNextCharaVisitInterval below, so the restarted timer
		// already uses the share interval.
		HomeModel.IsInShareEffect						= true;
		GD.M.PlayerNotiEntity.Value.HasHomeNoti		= true;

		// キャラ更新を設定
		HomeModel.VisitCharaWithDelay( HomeModel.GetNextCharaVisitInterval() );

		// 時間経過で通常状態に移行
		Observable.Timer( TimeSpan.FromSeconds(GD.M.PlayerEntity.Value.EndHomeShareEffectAt - GRTimeUtil.GetNow()) )
				.Subscribe( _ => { EndHomeShareEffect(); } )
				.AddTo( this );

		EmergenceUp.SetActive( true );
	}

	private void EndHomeShareEffect()
	{
		// The flag is cleared before the interval is requested, so the restarted timer goes back
		// to the random normal interval.
		HomeModel.IsInShareEffect						= false;
		GD.M.PlayerNotiEntity.Value.HasHomeNoti		= false;

		// キャラ更新を設定
		HomeModel.VisitCharaWithDelay( HomeModel.GetNextCharaVisitInterval() );

		EmergenceUp.SetActive( false );
	}

	private void SetNotiShare()
	{
		if ( NotiShare != null )
		{
			// A positive remainder hides the badge and shows it again when the time is up; for
			// example, 30 gives 30 seconds hidden. Zero or less shows it at once.
			var remainTime = GD.M.PlayerEntity.Value.NextHomeShareEffectAt - GRTimeUtil.GetNow();
			if ( 0 < remainTime )
			{
				NotiShare.SetActive( false );

				Observable.Timer( TimeSpan.FromSeconds( remainTime ) )
										.Subscribe( _ => { NotiShare.SetActive( true ); } )
										.AddTo( this );
			}
			else
			{
				NotiShare.SetActive( true );
			}
		}
	}

	/// <summary>
	/// 画面表示時に順次実行が必要なもの
	/// </summary>
	private IEnumerator ExecuteSequentiallyOnStart()
	{
		// Before the tutorial is finished, none of these popups or ads are shown.
		if ( SVC.Tutorial.IsFinishTutorial() )
		{
			// お知らせ
			yield return ShowAnnouncePopupIfNeeded();

			// 相互送客
			SingletonMonoBehaviour<GearBridgeManager>.Instance.ShowPopup();

			// インタースティシャル
			SVC.Ad.ShowInterstitialIfNeeded();
		}

		yield return null;
	}

	/// <summary>
	/// お知らせポップアップ
	/// </summary>
	private IEnumerator ShowAnnouncePopupIfNeeded()
	{
		AnnounceInfoList = SVC.Announce.GetHomeAnnounceInfoList();
		while ( 0 < AnnounceInfoList.Count )
		{
			// Each announcement is removed and marked read before its popup opens.
			var dto = AnnounceInfoList[0];
			AnnounceInfoList.RemoveAt( 0 );

			// 既読処理
			SVC.Announce.UpdateToAleareadyRead( dto.Entity.Id );

			bool isWaiting	= true;

			// ポップアップ表示
			var popup		= Instantiate( GRResourceCommon.LoadPrefab( SVC.Announce.GetPopupPrefabPath(dto) ) ).GetComponent<PopupAnnounce>();
			popup.InitPopup( dto );

			// All three buttons share one handler, and isWaiting clears only after the hide
			// finishes.
			var OnHide = new Action( () => { popup.Hide( () => { isWaiting = false; } ); } );
			popup.OkEvent		= OnHide;
			popup.NoEvent		= OnHide;
			popup.ThirdEvent	= OnHide;

			// Waiting here keeps the next announcement from opening until the current popup has
			// hidden.
			yield return new WaitUntil( () =>
										{
											return !isWaiting;
										} );
		}

		yield return null;
	}

	[Conditional("UNITY_EDITOR")]
	void ResetMakerInfo()
	{
		GM.I.MakerData.IsTestMode	= false;
		GM.I.MakerData.IsMakerMode	= false;
		Time.timeScale = GM.I.GlobalTimeScale;
	}
}
