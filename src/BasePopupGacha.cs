/*
 * Base for a gacha detail popup. Init fills the banner, price and count labels for the left and
 * right draw buttons, wires both to PlayGacha and builds the per-ball rate list with rarity
 * totals. PlayGacha validates the draw, shows a currency confirmation and checks server data
 * before StartGacha issues the draw, logs it, runs the overridable ChangeGachaPerformanceScene
 * hook and hides the popup. IsShowConfirmPopup is shared across these steps so that one draw at a
 * time can be in flight.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// ガチャ詳細ポップアップの継承元
/// </summary>
public class BasePopupGacha : BasePopup
{
	// ガチャボタン
	[SerializeField] protected CommonButton GachaButtonLeft = default;
	[SerializeField] protected CommonButton GachaButtonRight = default;

	// 特定商取引に関する表示ボタン
	[SerializeField] protected CommonButton GachaTokusyo = default;

	// 所持数テキスト
	[SerializeField] protected Text MyItemCountText = default;

	// 価格テキスト
	[SerializeField] protected Text PriceCountTextLeft = default;
	[SerializeField] protected Text PriceCountTextRight = default;

	// ガチャ回数テキスト
	[SerializeField] protected TextMeshProUGUI GachaCountTextLeft = default;
	[SerializeField] protected TextMeshProUGUI GachaCountTextOutlineLeft = default;
	[SerializeField] protected TextMeshProUGUI GachaCountTextRight = default;
	[SerializeField] protected TextMeshProUGUI GachaCountTextOutlineRight = default;

	// 排出率ボタン
	[SerializeField] protected CommonButton GachaEmissionRateShow = default;
	[SerializeField] protected CommonButton GachaEmissionRateHide = default;

	//個々の排出率のスクロールビュー
	[SerializeField] protected BaseScrollRect RatioScrollView = default;

	// 排出率テキスト（レア度順）
	[SerializeField] protected Text RateTotal1Text = default;
	[SerializeField] protected Text RateTotal2Text = default;
	[SerializeField] protected Text RateTotal3Text = default;
	[SerializeField] protected Text RateTotal4Text = default;

	// ガチャタイプ
	[SerializeField] protected GachaService.GachaType GachaTypeValue = default;

	// 消費通貨タイプ
	[SerializeField] protected GachaService.ConsumeType ConsumeType = default;

	// ガチャ画像
	[SerializeField] protected Image GachaBanner = default;

	// ガチャ情報
	protected GachaEntity Entity;

	/// <summary>
	/// Blocks a second PlayGacha while a confirmation or gacha run is in progress. It is set just
	/// before the confirmation opens or the tutorial server check starts, and cleared on cancel, on
	/// reboot, on the crystal handoff, or once the hide animation ends.
	/// </summary>
	private bool IsShowConfirmPopup = false;

	/// <summary>
	/// ポップアップ初期化
	/// </summary>
	public virtual void Init(GachaEntity Entity)
	{
		this.Entity = Entity;

		// ガチャバナー表示
		if (GachaBanner != null)
		{
			string SpritePath = string.Empty;
			// Premiere and ticket banners use a four-digit zero-padded id and all other types use
			// three digits in the normal folder, e.g. BannerId 7 gives 0007 versus 007.
			if (Entity.Type == GachaKey.Premiere)
			{
				string BannerId = string.Format("{0:D4}", Entity.BannerId);
				SpritePath = ResourcesData.BannerGachaPath + GachaKey.Premiere + "/bn_popup_gacha_premiere_" + BannerId;
			}
			else if (Entity.Type == GachaKey.Ticket)
			{
				string BannerId = string.Format("{0:D4}", Entity.BannerId);
				SpritePath = ResourcesData.BannerGachaPath + GachaKey.Ticket + "/bn_popup_gacha_ticket_" + BannerId;
			}
			else
			{
				string BannerId = string.Format("{0:D3}", Entity.BannerId);
				SpritePath = ResourcesData.BannerGachaPath + GachaKey.Normal + "/bn_popup_gacha_normal_" + BannerId;
			}
			GachaBanner.sprite = UnityEngine.Object.Instantiate(GRResourceCommon.LoadSprite(SpritePath));
		}

		// ガチャを1回引くボタン
		if (GachaButtonLeft)
		{
			PriceCountTextLeft.text = this.Entity.GachaPriceItemLeft.ToString();
			GachaCountTextLeft.text = this.Entity.GachaCountLeft.ToString();
			GachaCountTextOutlineLeft.text = this.Entity.GachaCountLeft.ToString();
			GachaButtonLeft.Event = () => { PlayGacha(GachaService.GachaButtonType.Left, ConsumeType); };

			// チュートリアル演出
			if (SVC.Tutorial.MainPhase == MainTutorialPhase.GachaTop1)
			{
				SVC.Tutorial.ShowTutorialPopup(() =>
				{
					SVC.Tutorial.ProceedTutorial();
					SVC.Tutorial.ShowTutorialPopup(() =>
					{
						SVC.Tutorial.CreateHand(GachaButtonLeft, false, this.gameObject, () => GachaButtonLeft.Event());
					}, null);
				}, null);
			}
		}

		// ガチャを連続で引くボタン
		if (GachaButtonRight)
		{
			if (this.Entity.Type == GachaKey.Normal || this.Entity.Type == GachaKey.Ticket)
			{
				// 通常ガチャとプレミアムチケットガチャは最大ガチャ回数まで連続で引く
				int GachaCount = SVC.Gacha.GetNormalAndTicketGachaRightCount(this.Entity);

				PriceCountTextRight.text = (this.Entity.GachaPriceItemLeft * GachaCount).ToString();
				GachaCountTextRight.text = GachaCount.ToString();
				GachaCountTextOutlineRight.text = GachaCount.ToString();
				GachaButtonRight.Event = () => { PlayGacha(GachaService.GachaButtonType.Right, ConsumeType, GachaCount); };
			}
			else
			{
				// プレミアムガチャは最大回数を10回まで制限しガチャを連続で引く
				PriceCountTextRight.text = this.Entity.GachaPriceItemRight.ToString();
				GachaCountTextRight.text = this.Entity.GachaCountRight.ToString();
				GachaCountTextOutlineRight.text = this.Entity.GachaCountRight.ToString();
				// Other types show the entity's fixed right-hand price and count and pass no
				// limit, so LimitedGachaCount stays 0.
				GachaButtonRight.Event = () => { PlayGacha(GachaService.GachaButtonType.Right, ConsumeType); };
			}
		}

		// 戻るイベント
		NoEvent = () => { Hide(); };

		// 特定商取引ボタンイベント
		if (GachaTokusyo != null)
		{
			GachaTokusyo.Event = () =>
			{
				Application.OpenURL(GM.I.GetWord("setting_url_leagal"));
			};
		}

		// 排出率の高詳細表示ボタン
		if (GachaEmissionRateShow != null)
		{
			GachaEmissionRateShow.Event = () =>
			{
				Play("GachaPopupEmissionRateShow");
			};
		}

		// 排出率の高詳細非表示ボタン
		if (GachaEmissionRateHide != null)
		{
			GachaEmissionRateHide.Event = () =>
			{
				Play("GachaPopupEmissionRateHide");
			};
		}

		//ガチャの排出率のスクロールビュー表示
		if (RatioScrollView != null)
		{
			RatioCellInit();
		}
	}

	/// <summary>
	/// ガチャプレイ
	/// </summary>
	protected virtual void PlayGacha(GachaService.GachaButtonType GachaButtonType, GachaService.ConsumeType ConsumeType, int LimitedGachaCount = 0)
	{
		// Presses that arrive while a draw is pending return here without any feedback.
		if (IsShowConfirmPopup) return;

		// ガチャ実行できない場合
		GachaService.ErrorType ErrorType = SVC.Gacha.CanPlayGacha(Entity, GachaButtonType, ConsumeType, LimitedGachaCount);
		if (ErrorType != GachaService.ErrorType.Ok)
		{
			// A failed validation opens an error popup for the returned error type and leaves the
			// flag unset, so the user can try again.
			PopupGachaValidate GachaValidatePopup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).AddComponent<PopupGachaValidate>();
			GachaValidatePopup.Init(ErrorType);
			return;
		}

		// チュートリアル進行中
		if (SVC.Tutorial.MainPhase == MainTutorialPhase.GachaTop2)
		{
			// In the GachaTop2 tutorial step the currency confirmation is skipped: the flag is
			// raised, the server check runs with true, and the draw starts unless a reboot is
			// requested, which clears the flag instead.
			IsShowConfirmPopup = true;
			StartCoroutine(SingletonMonoBehaviour<GRSceneManager>.Instance.Postprocessor.CheckServerData(true, (shouldReboot) =>
			{
				if (!shouldReboot)
				{
					StartGacha(GachaButtonType, ConsumeType, LimitedGachaCount);
				}
				else
				{
					IsShowConfirmPopup = false;
				}
			}));

			return;
		}

		// 必要な価格データを取得
		int Price = GachaButtonType.ObtainPriceItem(Entity, LimitedGachaCount);
		string ProductType = GachaButtonType.ObtainProductType(Entity);
		string CurrencyTitle = string.Empty;
		string CurrencyUnit = string.Empty;
		if (ConsumeType == GachaService.ConsumeType.Silver)
		{
			ItemEntity SilverEntity = SVC.Entity.GetItemEntity(ItemKey.Silver);
			CurrencyTitle = SilverEntity.Name;
			CurrencyUnit = SilverEntity.Unit;
		}
		else if (ConsumeType == GachaService.ConsumeType.Gold)
		{
			ItemEntity GoldEntity = SVC.Entity.GetItemEntity(ItemKey.Gold);
			CurrencyTitle = GoldEntity.Name;
			CurrencyUnit = GoldEntity.Unit;
		}
		else if (ConsumeType == GachaService.ConsumeType.Ticket)
		{
			// Ticket draws look up the item for the entity's own ticket type rather than a fixed
			// item key.
			ItemEntity TicketEntity = SVC.Entity.GetItemEntity(Entity.TicketType);
			CurrencyTitle = TicketEntity.Name;
			CurrencyUnit = TicketEntity.Unit;
		}
		else if (ConsumeType == GachaService.ConsumeType.Purchase)
		{
			// Purchase draws show the store price string as the title and pass a price of 0 with
			// no unit.
			CurrencyTitle = SVC.Purchase.GetPriceString(ProductType);
			CurrencyUnit = string.Empty;
			Price = 0;
		}

		// 処理施行終了まで遷移制限
		IsShowConfirmPopup = true;
		// The flag goes up before the confirmation opens; the cancel callback lowers it and hides
		// the loading icon.
		SelectGachaPresenter.ShowGachaConfirmPop(CurrencyTitle, Price, CurrencyUnit, () =>
		{
			// After confirming, the loading icon stays up through the server check and is hidden
			// on the reboot path here or in StartGacha's hide callback.
			LoadIconView.Show();
			StartCoroutine(SingletonMonoBehaviour<GRSceneManager>.Instance.Postprocessor.CheckServerData(false, (shouldReboot) =>
			{
				if (shouldReboot)
				{
					LoadIconView.Hide();
					IsShowConfirmPopup = false;
					return;
				}

				// クリスタル消費の場合ストア
				if (ConsumeType == GachaService.ConsumeType.Purchase)
				{
					// For purchases the flag is cleared before the store handoff, and StartGacha
					// is passed to PurchaseGacha as its callback instead of running here.
					IsShowConfirmPopup = false;
					SVC.Purchase.PurchaseGacha(ProductType, Entity.GachaId, () => { StartGacha(GachaButtonType, ConsumeType, LimitedGachaCount); });
				}
				else
				{
					StartGacha(GachaButtonType, ConsumeType, LimitedGachaCount);
				}
			}));
		}, () =>
		{
			IsShowConfirmPopup = false;
			LoadIconView.Hide();
		});
	}

	/// <summary>
	/// ガチャ実行処理
	/// </summary>
	private void StartGacha(GachaService.GachaButtonType GachaButtonType, GachaService.ConsumeType ConsumeType, int LimitedGachaCount = 0)
	{
		// ガチャチュートリアル
		if (SVC.Tutorial.MainPhase == MainTutorialPhase.GachaTop2)
		{
			SVC.Tutorial.ProceedTutorial();
		}

		// ガチャ実行
		SVC.Gacha.PlayGacha(Entity, GachaButtonType, ConsumeType, LimitedGachaCount);
		SVC.Ana.SendGachaLogEvent(Entity, GachaButtonType, ConsumeType);

		// ガチャ演出に遷移
		ChangeGachaPerformanceScene();

		Hide(() =>
		{
			LoadIconView.Hide();
			IsShowConfirmPopup = false;
		});
	}

	// 排出率
	protected virtual void RatioCellInit()
	{
		//１つ１つの排出率のオブジェクトを作成
		float sumRate1 = 0;
		float sumRate2 = 0;
		float sumRate3 = 0;
		float sumRate4 = 0;
		// Detail ids are walked in the order the service returns, and each id n reads
		// GachaDetailList[n - 1], so the ids are 1-based.
		foreach (int num in SVC.Gacha.GetRateOrderList(Entity.GachaId))
		{
			GachaDetailEntity detailEntity = GD.M.GachaDetailList[num - 1];

			//排出率が0.00はスクロールビュー上にオブジェクトを作成しない
			if (detailEntity.Percent <= 0)
				continue;

			// Only positive percents get a row and a share; rarity 1 to 4 picks the bucket, and a
			// ball of any other rarity still gets a row but adds to no total.
			BallEntity targetEntity = SVC.Entity.GetBallEntity(detailEntity.ItemId);

			switch (targetEntity.Rare)
			{
				case 1:
					sumRate1 += detailEntity.Percent;
					break;
				case 2:
					sumRate2 += detailEntity.Percent;
					break;
				case 3:
					sumRate3 += detailEntity.Percent;
					break;
				case 4:
					sumRate4 += detailEntity.Percent;
					break;
				default:
					break;
			}

			// Each row is a new RateContent prefab instance appended to the scroll view's existing
			// children.
			RateContent content = Instantiate(GRResourceCommon.LoadPrefab(ResourcesData.PopupPath + "PopupGacha/RateContent")).GetComponent<RateContent>();
			content.Init(detailEntity, GachaTypeValue);

			RatioScrollView.AddChild(content.gameObject);
		}

		//排出率の合計テキスト表示
		float allPercent = SVC.Gacha.GetGachaAllPercent(Entity.GachaId);
		float rare1 = (sumRate1 / allPercent) * 100;
		float rare2 = (sumRate2 / allPercent) * 100;
		float rare3 = (sumRate3 / allPercent) * 100;
		float rare4 = (sumRate4 / allPercent) * 100;

		RateTotal1Text.text = String.Format("{0:f1}", rare1) + "%";
		RateTotal2Text.text = String.Format("{0:f1}", rare2) + "%";
		RateTotal3Text.text = String.Format("{0:f1}", rare3) + "%";
		RateTotal4Text.text = String.Format("{0:f1}", rare4) + "%";
	}

	/// <summary>
	/// ガチャ演出に遷移
	/// </summary>
	protected virtual void ChangeGachaPerformanceScene()
	{
	}
}
