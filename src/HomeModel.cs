/*
 * Tracks which home seats hold visiting characters and drives their arrivals and departures.
 * OnResume clears seats whose stand time has passed from GD.M.PlayerHomeCharaList. On start it
 * then redraws the remaining visitors; on a later resume it plays vanish for the expired ones. In
 * both cases it seats extra visitors to cover the time since LastCharaVisitAt. Live arrivals run
 * through one replaceable timer in VisitCharaWithDelay, and each VisitChara picks a random free
 * seat and a random owned ball whose character is not already seated. Init must supply the seat
 * presenters before OnResume or VisitChara run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class HomeModel : MonoBehaviour
{
	/// <summary>
	/// Makes GetNextCharaVisitInterval return the share interval; HomePresenter sets it when the
	/// share window opens and clears it when the window closes.
	/// </summary>
	public bool					IsInShareEffect		{ get; set; }
	/// <summary>
	/// VisitChara treats element i as the seat with AreaNum i + 1, so the list order must follow
	/// the seat numbers.
	/// </summary>
	private List<HomeCharaPresenter>	HomeCharaList;
	/// <summary>
	/// Holds the pending arrival timer; VisitCharaWithDelay disposes it before starting a new one,
	/// so only the latest timer can fire.
	/// </summary>
	private IDisposable			CharaVistTimerDisposer;

	void Awake()
	{
		IsInShareEffect = false;
	}

	public void Init( List<HomeCharaPresenter> CharaList )
	{
		HomeCharaList = CharaList;
	}

	/// <summary>
	/// 席が復活してキャラを帰す演出
	/// </summary>
	public IEnumerator OnResume( bool IsStart = false )
	{
		var vanishList	= new List<PlayerHomeCharaEntity>();
		var visitList	= new List<PlayerHomeCharaEntity>();

		var now = GRTimeUtil.GetNow();
		// The predicate returns true, and records the entry in vanishList, for seats whose
		// StandEndTime is already behind now; live seats return false and go to visitList.
		GD.M.PlayerHomeCharaList.Delete( homeCharaInfo =>
			{
				var num = homeCharaInfo.StandEndTime - now;
				// Only a negative remainder expires a seat: an end time of 100 at now 101 gives -1
				// and vanishes, while an end time of exactly now gives 0 and stays.
				if ( 0 > num )
				{
					vanishList.Add( homeCharaInfo );
					return true;
				}

				visitList.Add( homeCharaInfo );
				return false;
			} );

		// On a resume, expired visitors leave with an animation, and the one-second wait gives it
		// time to play before catch-up arrivals are seated.
		if ( !IsStart )
		{
			foreach ( var homeCharaInfo in vanishList )
			{
				var area = HomeCharaList.FirstOrDefault( x => x.AreaNum == homeCharaInfo.AreaNum );
				if ( area == null )
					continue;

				area.Vanish( false );
			}

			yield return new WaitForSeconds( 1f );
		}

		if ( IsStart )
		{
			// On start, each remaining visitor is redrawn after its own random 0 to 999 ms delay,
			// so the seats fill in a staggered way.
			foreach ( var homeCharaInfo in visitList )
			{
				var area = HomeCharaList.FirstOrDefault( x => x.AreaNum == homeCharaInfo.AreaNum );
				if ( area == null )
					continue;

				var ball = SVC.Entity.GetBallEntity( homeCharaInfo.BallId );
				Observable.Timer( TimeSpan.FromMilliseconds( UnityEngine.Random.Range( 0, 1000 ) ) )
						.Subscribe( _ =>
									{
										long num = homeCharaInfo.StandEndTime - now;
										area.Visit( ball, false );
										// End times at or above Int32.MaxValue skip Stand, so such
										// a visitor is shown without a remaining-time countdown.
										if( homeCharaInfo.StandEndTime < Int32.MaxValue )
										{
											area.Stand( num );
										}
									} )
						.AddTo( this );
			}
		}

		// The gap since the last recorded visit is replayed as a series of arrivals by
		// VisitCharaInInterval.
		var intervalFromLastHomeVisit = now - GD.M.PlayerEntity.Value.LastCharaVisitAt;
		VisitCharaInInterval( intervalFromLastHomeVisit );
	}

	/// <summary>
	/// 開いていると思われる時間を解析して、キャラの出入りを行う（再帰処理）
	/// </summary>
	private void VisitCharaInInterval( long Seconds )
	{
		// Each pass uses up one visit interval and seats one character while the remaining gap is
		// positive. Example: a gap of 100 with intervals of 30 gives visits at 70, 40 and 10, then
		// stops. The recursion also ends early once no seat or no eligible character is left.
		var currentAt	= (long)GetNextCharaVisitInterval();
		Seconds			-= currentAt;
		if ( 0L >= Seconds )
			return;

		// Passing false keeps catch-up arrivals from resetting the live arrival timer.
		var ret = VisitChara( false );
		if ( !ret )
			return;

		VisitCharaInInterval( Seconds );

	}

	/// <summary>
	/// 遅延でキャラを呼ぶ
	/// </summary>
	public void VisitCharaWithDelay( float Interval )
	{
		// Disposing first keeps only one arrival timer alive. When the timer fires, it calls
		// VisitChara with the default true, so each arrival schedules the next one.
		if ( null != CharaVistTimerDisposer )
			CharaVistTimerDisposer.Dispose();

		CharaVistTimerDisposer = Observable.Timer( TimeSpan.FromSeconds( Interval ) )
				  .Subscribe( _ => { VisitChara(); } )
				  .AddTo( this );
	}

	/// <summary>
	/// キャラが訪問するよ
	/// </summary>
	/// <param name="shouldVisitNextChara">次のキャラも来るか</param>
	private bool VisitChara( bool shouldVisitNextChara = true )
	{
		// 空いてる席一覧と、お客さんを抽出
		var blankAreaList	= new List<HomeCharaPresenter>();
		var visitedIdList	= new List<int>();

		if ( shouldVisitNextChara )
		{
			// The next arrival is scheduled before any seat check, so the chain keeps running even
			// when this call finds no free seat or no ball.
			VisitCharaWithDelay( GetNextCharaVisitInterval() );
		}

		for ( int i = 0; i < HomeCharaList.Count; i++ )
		{
			// Seat i + 1 is looked up in the saved seat list; an empty seat goes to blankAreaList
			// and an occupied one adds its character to visitedIdList.
			var chara = GD.M.PlayerHomeCharaList.FirstOrDefault( homeChara => homeChara.AreaNum == i + 1 );

			// エリアが空いているかを判定
			if ( null == chara )
			{
				blankAreaList.Add( HomeCharaList[i] );
				continue;
			}

			// 既に訪問しているキャラを格納
			var ball = SVC.Entity.GetBallEntity( chara.BallId );
			visitedIdList.Add( ball.CharaId );
		}

		// 空いている席が無かったら終了
		if ( 0 == blankAreaList.Count )
			return false;

		// 来るキャラが持っているか判定
		var visitBall = ExtractionVisitBallId( visitedIdList );
		// Returns false without seating anyone when every owned ball's character is already
		// seated, which also ends VisitCharaInInterval early.
		if ( null == visitBall )
			return false;

		// キャラが訪問する席をランダムで選択
		var index = UnityEngine.Random.Range( 0, blankAreaList.Count );
		blankAreaList[ index ].Visit( visitBall, true );
		return true;
	}

	/// <summary>
	/// プレイヤーのボールIDを抽出
	/// </summary>
	private BallEntity ExtractionVisitBallId( List<int> VisitedCharaIdList )
	{
		// 持っているものだけのリスト
		var ballList = new List<BallEntity>();
		// Only balls whose CharaId is not yet seated are candidates; one of them is picked at
		// random, and null is returned when none is left.
		foreach ( var ball in GD.M.PlayerBallList )
		{
			var ballInfo = SVC.Entity.GetBallEntity( ball.BallId );

			// 来客しているかのチェック
			bool isVisited = VisitedCharaIdList.Any( id => id == ballInfo.CharaId );
			if ( isVisited )
				continue;

			ballList.Add( ballInfo );
		}

		// 誰も持っていなかったら終了
		if ( 0 == ballList.Count )
			return null;

		var index		= UnityEngine.Random.Range( 0, ballList.Count );
		var visitBall	= ballList[index];
		return visitBall;
	}


	/// <summary>
	/// 動画報酬を表示するかをチェック
	/// </summary>
	public bool CanShowVideoRewad()
	{
		// The checks run in order: no remaining views blocks everything, even the sticky trigger
		// flag; then the flag forces a show; then the next-display time; then a roll of 0 to 99
		// against home_video_reward_percent, where a value of 30 lets rolls 0 to 30 pass, 31 of
		// the 100.
		var remainCount = SVC.Entity.GetPlayerVideoEntity( AdZone.VideoHome ).Count;
		if ( 0 >= remainCount )
			return false;

		// 前回ペナルティ等でのキャンセル時は必ず表示する
		if ( GD.M.PlayerEntity.Value.ShouldStayHomeVideoTrigger )
			return true;

		if ( GD.M.PlayerEntity.Value.NextHomeVideoDisplayAt > GRTimeUtil.GetNow() )
			return false;

		// レアさ
		if ( GM.I.GetParam("home_video_reward_percent") < UnityEngine.Random.Range( 0, 100 ) )
			return false;

		return true;
	}

	/// <summary>
	/// 動画報酬を表示する
	/// </summary>
	public void OnShowVideoRewardTrigger()
	{
		// Setting the sticky flag makes the next CanShowVideoRewad pass while views remain, and
		// the next display time is set to now plus home_video_reward_interval.
		GD.M.PlayerEntity.Value.ShouldStayHomeVideoTrigger	= true;
		GD.M.PlayerEntity.Value.NextHomeVideoDisplayAt		= GRTimeUtil.GetNow() + (long)GM.I.GetParam("home_video_reward_interval");
	}




	/// <summary>
	/// 動画報酬取得
	/// </summary>
	public CommonRewardEntity GetRewardByLottely()
	{
		// どこのエリアを抽選するか
		var itemAreaNum =
		GD.M.ItemBoxList
			.SelectMany( e => Enumerable
								.Range( 0, e.Percent )
								.Select( r => e.Id ) )
			.RandomAt();

		// 該当のエリアを取る
		var areaBonus	= GD.M.ItemBoxList[itemAreaNum - 1];

		// Each ItemBoxList Id is repeated Percent times before RandomAt draws one, so Percent 3
		// and 1 give the sequence 1,1,1,2. The drawn Id indexes the list as Id - 1, so the Ids
		// must match 1-based list positions.
		return areaBonus;
	}

	/// <summary>
	/// 次の席に人が訪問してくるまでの待機時間を取得
	/// </summary>
	public float GetNextCharaVisitInterval()
	{
		// During share mode a fixed interval is returned so that visitors arrive at a steady pace.
		if( IsInShareEffect )
		{
			// シェアパワーUp中はまとめて表示
			return GM.I.GetParam("home_chara_visit_interval_share");
		}
		else
		{
			var minInterval	= GM.I.GetParam("home_chara_visit_interval_min");
			var maxInterval	= GM.I.GetParam("home_chara_visit_interval_max");
			// Outside share mode, the wait is drawn between home_chara_visit_interval_min and
			// home_chara_visit_interval_max.
			return UnityEngine.Random.Range( minInterval, maxInterval );
		}
	}
}
