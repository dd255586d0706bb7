/*
 * Drives the gacha result animation by taps, one drawn ball at a time. Start copies the draws from
 * the gacha service and seeds the animator's Star value. After that, a tap in stage 2 takes the
 * first ball and plays stage 3, and a tap in a stage 4 state plays the matching stage 5. A tap in
 * stage 5 shows the next ball, or ends with a detail or ball-get popup and deactivates this
 * object. Sound effects run on UniRx timers whose handles StopAudio can cancel.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using System.Linq;

public class GachaPerformancePresenter : BaseScenePresenter 
{
	// アニメーションクリップ名.
	private string GachaPerformanceState1Star12 = "GachaPerformance1_Star1-2";
	private string GachaPerformanceState1Star3  = "GachaPerformance1_Star3";
	private string GachaPerformanceState1Star4  = "GachaPerformance1_Star4";

	private string GachaPerformanceState2		= "GachaPerformance2";

	private string GachaPerformanceState3		= "GachaPerformance3";

	private string GachaPerformanceState4Star1 	= "GachaPerformance4_Star1";
	private string GachaPerformanceState4Star2 	= "GachaPerformance4_Star2";
	private string GachaPerformanceState4Star3 	= "GachaPerformance4_Star3";
	private string GachaPerformanceState4Star4 	= "GachaPerformance4_Star4";

	private string GachaPerformanceState5Star1	= "GachaPerformance5_Star1";
	private string GachaPerformanceState5Star2	= "GachaPerformance5_Star2";
	private string GachaPerformanceState5Star3	= "GachaPerformance5_Star3";
	private string GachaPerformanceState5Star4	= "GachaPerformance5_Star4";

	// Se星獲得アニメーション更新インターバル.
	float SeStarDisplayInterval	= 250.0f;

	// ガチャ結果タップ.
	[SerializeField]
	public TouchEventPanel GachaTapPanel = null;
	[SerializeField]
	private CommonButton SkipButton = null;

	/// <summary>
	/// Working copy of the drawn balls, with entries removed from the front as each one is shown.
	/// </summary>
	List<PlayerBallEntity> ChosenBallList	= null;		// 抽選された結果.
	/// <summary>
	/// Fixed at Start: 1 leads to the detail popup ending, and more than 1 leads to the ball-get
	/// popup.
	/// </summary>
	int ChosenGachaCount = 1;							// ガチャ抽選した回数.

	// ガチャアイテム更新.
	[SerializeField]
	public Image CharaImage4Star1  = null;
	[SerializeField]
	public Image CharaImage4Star2  = null;
	[SerializeField]
	public Image CharaImage4Star3  = null;
	[SerializeField]
	public Image CharaImage4Star4  = null;
	[SerializeField]
	public Image CharaImage5Star1  = null;
	[SerializeField]
	public Image CharaImage5Star2  = null;
	[SerializeField]
	public Image CharaImage5Star3  = null;
	[SerializeField]
	public Image CharaImage5Star4  = null;

	// ガチャ抽選結果1つ.
	[SerializeField]
	public Image CharaImageMat4Star1  = null;
	[SerializeField]
	public Image CharaImageMat4Star2  = null;
	[SerializeField]
	public Image CharaImageMat4Star3  = null;
	[SerializeField]
	public Image CharaImageMat4Star4  = null;
	[SerializeField]
	public Image CharaImageMat5Star1  = null;
	[SerializeField]
	public Image CharaImageMat5Star2  = null;
	[SerializeField]
	public Image CharaImageMat5Star3  = null;
	[SerializeField]
	public Image CharaImageMat5Star4  = null;

	[SerializeField]
	public Image CharaBackImage4Star1 	= null;
	[SerializeField]
	public Image CharaBackImage4Star2 	= null;
	[SerializeField]
	public Image CharaBackImage4Star3 	= null;
	[SerializeField]
	public Image CharaBackImage4Star4 	= null;
	[SerializeField]
	public Image CharaBackImage5Star1 	= null;
	[SerializeField]
	public Image CharaBackImage5Star2 	= null;
	[SerializeField]
	public Image CharaBackImage5Star3 	= null;
	[SerializeField]
	public Image CharaBackImage5Star4 	= null;

	[SerializeField]
	public TextMeshProUGUI CharaName4Star1  = null;
	[SerializeField]
	public TextMeshProUGUI CharaName4Star2  = null;
	[SerializeField]
	public TextMeshProUGUI CharaName4Star3  = null;
	[SerializeField]
	public TextMeshProUGUI CharaName4Star4  = null;
	[SerializeField]
	public TextMeshProUGUI CharaName5Star1  = null;
	[SerializeField]
	public TextMeshProUGUI CharaName5Star2  = null;
	[SerializeField]
	public TextMeshProUGUI CharaName5Star3  = null;
	[SerializeField]
	public TextMeshProUGUI CharaName5Star4  = null;

	[SerializeField]
	public GameObject New4Star1	= null;
	[SerializeField]
	public GameObject New4Star2	= null;
	[SerializeField]
	public GameObject New4Star3	= null;
	[SerializeField]
	public GameObject New4Star4	= null;
	[SerializeField]
	public GameObject New5Star1	= null;
	[SerializeField]
	public GameObject New5Star2	= null;
	[SerializeField]
	public GameObject New5Star3	= null;
	[SerializeField]
	public GameObject New5Star4	= null;

	/// <summary>
	/// Set by the first star tick and cleared when PlayCharaGetSe starts; if it is still false at
	/// the stage 4 tap, the star ticks are replayed there.
	/// </summary>
	bool HasPlayStarSe				= false;

	Animator GachaAnimator							= null;
	BaseAnimator GachaBaseAnimator					= null;
	PlayerBallEntity CurrentPlayerBallEntity		= null;

	/// <summary>
	/// Sound timers, disposed together by StopAudio or the stage 4 tap.
	/// </summary>
	List<IDisposable> SeDisposerList				= new List<IDisposable>();
	/// <summary>
	/// The 7700 ms result timer, which only StopAudio cancels.
	/// </summary>
	IDisposable ResultSeDisposer					= null;

	protected override void Start()
	{
		base.Start();

		GachaBaseAnimator	= GetComponent<BaseAnimator>();
		GachaAnimator 		= GetComponent<Animator>();

		// 演出中Star数.
		GachaAnimator.SetInteger("Star", SVC.Gacha.CurrentMaxStar);
		// Star is read before CurrentMaxStar is reset to 1, so this run uses the service's value
		// and later readers see 1.
		GachaAnimator.SetBool("IsTap", false);
		// 星は１にリセット.
		SVC.Gacha.CurrentMaxStar = 1;

		// Copied so that removals here leave the service's list intact, because ShowCharaDetail
		// reads that list again.
		ChosenBallList	= new List<PlayerBallEntity>(SVC.Gacha.ChosenBallList);
		ChosenGachaCount = ChosenBallList.Count;

		SkipButton.Event = () =>
		{
			SkipGachaAnimation();
		};
		SkipButton.gameObject.SetActive(false);

		GachaTapPanel.EndEvent	=
			(eventData)	=>
			{
				AnimatorStateInfo	StateInfo	= GachaAnimator.GetCurrentAnimatorStateInfo(0);

				// ガチャ中タップで、SE流す.
				if (StateInfo.IsName(GachaPerformanceState2))
				{
					// A stage 2 tap takes the first ball off the list, shows the skip button and
					// starts stage 3 with that ball.
					GRAudioManager.Instance.PlaySE(ResourcesData.SeGachaTap);
					GachaAnimator.SetBool("IsTap", true);
					SkipButton.gameObject.SetActive(true);

					CurrentPlayerBallEntity	= ChosenBallList[0];
					ChosenBallList.RemoveAt(0);

					// 結果表示
					PlayGachaLotteryPerformance(CurrentPlayerBallEntity);
				}

				// タップで抽選結果キャラ演出に遷移.
				if (StateInfo.IsName(GachaPerformanceState4Star1) ||
					StateInfo.IsName(GachaPerformanceState4Star2) ||
					StateInfo.IsName(GachaPerformanceState4Star3) ||
					StateInfo.IsName(GachaPerformanceState4Star4))
				{
					BallEntity stateInfo = SVC.Entity.GetBallEntity(CurrentPlayerBallEntity.BallId);

					// 演出用データ.
					PlayGachaEndPerformance(CurrentPlayerBallEntity, stateInfo.Rare);

					// ステート中は星演出SEの初回が再生されない為、ここで再生する.
					if(!HasPlayStarSe)
					{
						// If no star tick played, pending sounds are cancelled and one tick per
						// rarity point plays every SeStarDisplayInterval ms; for example, rarity 3
						// ticks at 250, 500 and 750 ms.
						SeDisposerList.ForEach(x => x.Dispose());
						SeDisposerList.Clear();
						IDisposable Disposer = Observable.Interval(TimeSpan.FromMilliseconds(SeStarDisplayInterval)).Take(stateInfo.Rare).Subscribe(_ => { GRAudioManager.Instance.PlaySE(ResourcesData.SeHomeTapCoin); });
						SeDisposerList.Add(Disposer);
						// Rarity 1 and 2 also get the get sound here, since in PlayCharaGetSe it
						// sits on a timer that was just cancelled.
						if (stateInfo.Rare <= 2)
						{
							GRAudioManager.Instance.PlaySE(ResourcesData.SeGachaGet2);
						}
					}
				}

				// タップでキャラ情報・封入ボール獲得ポップアップ表示.
				if (StateInfo.IsName(GachaPerformanceState5Star1) ||
					StateInfo.IsName(GachaPerformanceState5Star2) ||
					StateInfo.IsName(GachaPerformanceState5Star3) ||
					StateInfo.IsName(GachaPerformanceState5Star4) )
				{
					// A single draw ends on the detail popup. Multiple draws show the next ball,
					// or the ball-get popup once the list is empty.
					if(ChosenGachaCount == 1)
					{
						ShowCharaDetail();

						this.gameObject.SetActive(false);
					}
					else if(1 < ChosenGachaCount)
					{
						if(ChosenBallList.Count <= 0)
						{
							ShowPopupBallGet();

							this.gameObject.SetActive(false);
						}
						else
						{
							CurrentPlayerBallEntity = ChosenBallList[0];
							ChosenBallList.RemoveAt(0);
							
							// 結果表示
							PlayGachaCharaPerformance(CurrentPlayerBallEntity);
						}
					}
				}
			};

		// Shooting star sound 1200 ms after Start; this timer isn't stored, so StopAudio doesn't
		// cancel it.
		Observable.Timer(TimeSpan.FromMilliseconds(1200)).Subscribe(_ => { GRAudioManager.Instance.PlaySE(ResourcesData.SeShootingStar); });
	}

	// ガチャ抽選中演出に遷移.
	private void PlayGachaLotteryPerformance(PlayerBallEntity Entity)
	{
		// ガチャ演出再生
		GachaBaseAnimator.Play(GachaPerformanceState3);

		// Fills the image set for this ball's rarity and sets Star to that rarity.
		BallEntity stateInfo = SVC.Entity.GetBallEntity(Entity.BallId);

		UpdateGachaItem(Entity, stateInfo);
		GachaAnimator.SetInteger("Star", stateInfo.Rare);

		// 結果画面Se.
		var disposer = Observable.Timer(TimeSpan.FromMilliseconds(2000)).Subscribe(_ =>
		{
			GRAudioManager.Instance.PlaySE(ResourcesData.SeGachaWalk);
		});
		SeDisposerList.Add(disposer);

		// ガチャ結果にかかわらず、キャラを獲得すると反応するSe.
		ResultSeDisposer = Observable.Timer(TimeSpan.FromMilliseconds(7700)).Subscribe(_ =>
		{
			// At 7700 ms the BGM stops and the get sequence starts; skipping during stage 3 calls
			// StopAudio first, which cancels this timer.
			GRAudioManager.Instance.StopBGM();
			PlayCharaGetSe(stateInfo.Rare);
		});
	}

	// ガチャの結果演出に遷移.
	private void PlayGachaCharaPerformance(PlayerBallEntity Entity)
	{
		// For a single draw the skip button is hidden once this result plays.
		if (ChosenGachaCount == 1)
		{
			SkipButton.gameObject.SetActive(false);
		}

		BallEntity stateInfo = SVC.Entity.GetBallEntity(Entity.BallId);

		UpdateGachaItem(Entity, stateInfo);
		// A rarity outside 1 to 4 plays no state and fills no images, but the sounds below still
		// run.
		switch (stateInfo.Rare)
		{
			// 1
			case 1:
			{
				GachaBaseAnimator.Play(GachaPerformanceState4Star1);
			}
			break;
			// 2
			case 2:
			{
				GachaBaseAnimator.Play(GachaPerformanceState4Star2);
			}
			break;
			// 3
			case 3:
			{
				GachaBaseAnimator.Play(GachaPerformanceState4Star3);
			}
			break;
			// 4
			case 4:
			{
				GachaBaseAnimator.Play(GachaPerformanceState4Star4);
			}
			break;
		}

		// Clears the previous ball's timers and sounds before this ball's get sequence starts.
		StopAudio();

		PlayCharaGetSe(stateInfo.Rare);
	}

	// ガチャ演出中のSE再生.
	private void PlayCharaGetSe(int Rare)
	{
		// Reset so the stage 4 tap can tell whether the star ticks below have started.
		HasPlayStarSe = false;

		// SE更新用.
		int statrTime		= 0;
		int starCount		= 0;
		GRAudioManager.Instance.PlaySE(ResourcesData.SeLoginCutin);

		// Rarity 1 and 2 delay the get sound by 1000 ms on a cancellable timer, while 3 and 4 play
		// theirs at once; every known rarity starts its star ticks at 1700 ms.
		switch (Rare)
		{
			// 1
			case 1:
			{
				statrTime = 1700;
				starCount = 1;
				var disposer = Observable.Timer(TimeSpan.FromMilliseconds(1000)).Subscribe(_ =>
				{
					GRAudioManager.Instance.PlaySE(ResourcesData.SeGachaGet2);
				});
				SeDisposerList.Add(disposer);
			}
			break;
			// 2
			case 2:
			{
				statrTime = 1700;
				starCount = 2;
				var disposer = Observable.Timer(TimeSpan.FromMilliseconds(1000)).Subscribe(_ =>
				{
					GRAudioManager.Instance.PlaySE(ResourcesData.SeGachaGet2);
				});
				SeDisposerList.Add(disposer);
			}
			break;
			// 3
			case 3:
			{
				statrTime = 1700;
				starCount = 3;
				GRAudioManager.Instance.PlaySE(ResourcesData.SeGachaGet3);
			}
			break;
			// 4
			case 4:
			{
				statrTime = 1700;
				starCount = 4;
				GRAudioManager.Instance.PlaySE(ResourcesData.SeGachaGet4);
			}
			break;
		}

		// One tick per star, starting at statrTime and spaced by SeStarDisplayInterval: rarity 2
		// ticks at 1700 and 1950 ms. An unknown rarity leaves starCount at 0, so Take(0) plays
		// nothing.
		var disposer2 = Observable.Timer(TimeSpan.FromMilliseconds(statrTime), TimeSpan.FromMilliseconds(SeStarDisplayInterval)).Take(starCount).Subscribe(_ =>
		{
			HasPlayStarSe = true;
			GRAudioManager.Instance.PlaySE(ResourcesData.SeHomeTapCoin);
		});
		SeDisposerList.Add(disposer2);
	}

	// 抽選結果キャラアニメーションに遷移.
	private void PlayGachaEndPerformance(PlayerBallEntity entity, int rare)
	{
		// A rarity outside 1 to 4 leaves the animator state unchanged.
		switch (rare)
		{
			// 1
			case 1:
			{
				GachaBaseAnimator.Play(GachaPerformanceState5Star1);
				break;
			}
			// 2
			case 2:
			{
				GachaBaseAnimator.Play(GachaPerformanceState5Star2);
				break;
			}
			// 3
			case 3:
			{
				GachaBaseAnimator.Play(GachaPerformanceState5Star3);
				break;
			}
			// 4
			case 4:
			{
				GachaBaseAnimator.Play(GachaPerformanceState5Star4);
				break;
			}
		}
	}

	// ガチャ抽選されたキャラ演出用データ取得して演出Image更新.
	private void UpdateGachaItem(PlayerBallEntity PlayerBallInfo, BallEntity BallInfo)
	{
		// One instantiated sprite is shared by all six images of the rarity's stage 4 and 5 set,
		// and the New markers show when IsNew is 1.
		Sprite itemSprite = GameObject.Instantiate(GRResourceCommon.LoadSprite("Textures/chara_story/" + BallInfo.StoryImage));

		// Only this rarity's set is written, so the other sets keep whatever an earlier ball put
		// there.
		switch (BallInfo.Rare)
		{
			// 1
			case 1:
			{
				CharaImage4Star1.sprite		= itemSprite;
				CharaImage5Star1.sprite		= itemSprite;
				CharaImageMat4Star1.sprite	= itemSprite;
				CharaImageMat5Star1.sprite	= itemSprite;

				CharaBackImage4Star1.sprite	= itemSprite;
				CharaBackImage5Star1.sprite	= itemSprite;

				CharaName4Star1.text		= BallInfo.Name;
				CharaName5Star1.text		= BallInfo.Name;

				New4Star1.SetActive(PlayerBallInfo.IsNew == 1);
				New5Star1.SetActive(PlayerBallInfo.IsNew == 1);
			}
			break;
			// 2
			case 2:
			{
				CharaImage4Star2.sprite		= itemSprite;
				CharaImage5Star2.sprite		= itemSprite;
				CharaImageMat4Star2.sprite	= itemSprite;
				CharaImageMat5Star2.sprite	= itemSprite;

				CharaBackImage4Star2.sprite	= itemSprite;
				CharaBackImage5Star2.sprite	= itemSprite;

				CharaName4Star2.text		= BallInfo.Name;
				CharaName5Star2.text		= BallInfo.Name;

				New4Star2.SetActive(PlayerBallInfo.IsNew == 1);
				New5Star2.SetActive(PlayerBallInfo.IsNew == 1);
			}
			break;
			// 3
			case 3:
			{
				CharaImage4Star3.sprite		= itemSprite;
				CharaImage5Star3.sprite		= itemSprite;
				CharaImageMat4Star3.sprite	= itemSprite;
				CharaImageMat5Star3.sprite	= itemSprite;

				CharaBackImage4Star3.sprite	= itemSprite;
				CharaBackImage5Star3.sprite	= itemSprite;

				CharaName4Star3.text		= BallInfo.Name;
				CharaName5Star3.text		= BallInfo.Name;

				New4Star3.SetActive(PlayerBallInfo.IsNew == 1);
				New5Star3.SetActive(PlayerBallInfo.IsNew == 1);
			}
			break;
			// 4
			case 4:
			{
				CharaImage4Star4.sprite		= itemSprite;
				CharaImage5Star4.sprite		= itemSprite;
				CharaImageMat4Star4.sprite	= itemSprite;
				CharaImageMat5Star4.sprite	= itemSprite;

				CharaBackImage4Star4.sprite	= itemSprite;
				CharaBackImage5Star4.sprite	= itemSprite;

				CharaName4Star4.text		= BallInfo.Name;
				CharaName5Star4.text		= BallInfo.Name;

				New4Star4.SetActive(PlayerBallInfo.IsNew == 1);
				New5Star4.SetActive(PlayerBallInfo.IsNew == 1);
			}
			break;
		}
	}

	// ガチャ抽選キャラの詳細表示.
	private void ShowCharaDetail()
	{
		// Reads the service's list because the local copy has already been emptied by the stage 2
		// tap; only the first entry is used.
		List<PlayerBallEntity> playerBallEntity = new List<PlayerBallEntity>(SVC.Gacha.ChosenBallList);

		// ポップアップ表示.
		GameObject popup = GameObject.Instantiate(GRResourceCommon.LoadPrefab(Popup.OutGameBallDetail.ObtainPath()));
		popup.GetComponent<PopupOutGameBallDetail>().Init(playerBallEntity[0], PopupOutGameBallDetail.BtnType.RETURN_GACHA_ONLY);

		PlayResultVoice();
	}

	// ガチャ抽選ボール獲得用ポップアップ表示.
	private void ShowPopupBallGet()
	{
		PlayResultVoice();

		// ポップアップ表示.
		GameObject popup = GameObject.Instantiate(GRResourceCommon.LoadPrefab(Popup.BallGet.ObtainPath()));
	}

	// ガチャ演出のスキップ.
	private void SkipGachaAnimation()
	{
		// Skipping during stage 3 jumps to the current ball's stage 4 result instead of ending the
		// run.
		if(GachaAnimator.GetCurrentAnimatorStateInfo(0).IsName(GachaPerformanceState3))
		{
			PlayGachaCharaPerformance(CurrentPlayerBallEntity);
			return;
		}

		if(ChosenGachaCount == 1)
		{
			ShowCharaDetail();

			this.gameObject.SetActive(false);
		}
		else
		{
			// Drains the remaining draws and keeps the last one, then plays its stage 5 state
			// before opening the ball-get popup.
			PlayerBallEntity OutPlayerBallEntity = new PlayerBallEntity();

			while (0 < ChosenBallList.Count)
			{
				OutPlayerBallEntity = ChosenBallList[0];
				ChosenBallList.RemoveAt(0);
			}

			if(OutPlayerBallEntity != null)
			{
				BallEntity stateInfo = SVC.Entity.GetBallEntity(OutPlayerBallEntity.BallId);
				// 演出用データ.
				PlayGachaEndPerformance(OutPlayerBallEntity, stateInfo.Rare);
			}

			ShowPopupBallGet();

			this.gameObject.SetActive(false);
		}
	}

	// ガチャ結果のボイス再生
	private void PlayResultVoice()
	{
		GRAudioManager.Instance.StopSE();

		GRAudioManager.Instance.PlayRandomSe(new List<string> { ResourcesData.VoiceGachaResult1, ResourcesData.VoiceGachaResult2});
		GRAudioManager.Instance.PlayBGM(GRSceneManager.MainScene.SelectGacha.ObtainBgm());
	}

	// Seを停止
	private void StopAudio()
	{
		// Cancels every pending sound timer, including the 7700 ms result timer, then stops the
		// BGM and any sound already playing.
		SeDisposerList.ForEach(disposer => { disposer.Dispose(); });
		SeDisposerList.Clear();
		if (ResultSeDisposer != null)
		{
			ResultSeDisposer.Dispose();
			ResultSeDisposer = null;
		}

		GRAudioManager.Instance.StopBGM();
		GRAudioManager.Instance.StopSE();
	}
}
