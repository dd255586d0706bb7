/*
 * Runs the material screen for the ball in SVC.Party.SelectBall. Start sets up the profile, the
 * filter and gray-out rules, and a selection cap of GlobalParameter.MaxPowerMaterialCount. Adding
 * or removing a material moves Point and the skill rates by matching amounts in opposite
 * directions, then refreshes the count, coin cost and Go button. Go opens the power-up popup,
 * whose completion either returns to the base scene or resets the screen for the updated ball.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;

public class PowerMaterialPresenter : BaseTablePresenter
{
	[SerializeField]
	private Button GoButton;
	[SerializeField]
	private GameObject ProfileObject;
	[SerializeField]
	private Text SelectCountText;
	[SerializeField]
	private Text MaxSelectCountText;
	[SerializeField]
	private Text NeedCoinText;

	private BallPowerProfile Profile;

	protected override void Start()
	{
		base.Start ();

		NeedCoinText.text = "0";

		Profile = this.ProfileObject.GetComponentInChildren<BallPowerProfile>();
		Profile.Init(SVC.Party.SelectBall);
		// Point starts at 0 and is the running experience total of the selected materials.
		Profile.Point.Value = 0;

		// The ball filter returns true only for the ball being powered up.
		Func<PlayerBallEntity, bool> BallFilterFucn = (PlayerBallEntity e) =>
		{
			return e.Id == this.Profile.BeforeEntity.Id;
		};
		this.TableModel.BallFilterFunc = BallFilterFucn;

		// Level and skill-level power items return false here; every other item type returns true.
		Func<PlayerItemEntity, bool> ItemFilterFunc = (PlayerItemEntity e) =>
		{
			var itemType = e.GetItemEntity().ItemType;
			if (itemType == ItemType.LvPower)
			{
				return false;
			}
			if (itemType == ItemType.SkillLvPower)
			{
				return false;
			}
			return true;
		};
		this.TableModel.ItemFilterFunc = ItemFilterFunc;

		int selectBallRare = SVC.Party.SelectBall.GetBallEntity ().Rare;
		// Grays out a level item once AfterEntity is at max level, and a skill-level item once the
		// skill is at max or when this ball's rarity, read once here, is not among the item's
		// target rarities.
		Func<PlayerItemEntity, bool> ItemGrayOutFunc = (PlayerItemEntity e) =>
		{
			switch (e.ItemType)
			{
			case ItemType.LvPower:
				if (SVC.Ball.IsMaxLevel(Profile.AfterEntity, false))
				{
					return true;
				}
				break;
			case ItemType.SkillLvPower:
				if (SVC.Ball.IsSkillMaxLevel(Profile.AfterEntity))
				{
					return true;
				}

				int[] targetRareList = SVC.Item.GetTargetRare (e.GetItemEntity ().ItemKey);
				if (!selectBallRare.IsContainNum(targetRareList)) {
					return true;
				}
				break;
			}
			return false;
		};
		this.TableModel.ItemGrayOutFunc = ItemGrayOutFunc;

		Func<PlayerBallEntity, bool> BallGrayOutFunc = (PlayerBallEntity ball) =>
		{
			if (SVC.Party.IsInAnyParty(ball.Id))
			{
				return true;
			}
			if (SVC.Ball.IsMaxLevel(ball, true))
			{
				return true;
			}
			return false;
		};
		this.TableModel.BallGrayOutFunc = BallGrayOutFunc;

		this.TableModel.UpdateTable();

		AddNumberModel();

		int maxCount = GlobalParameter.MaxPowerMaterialCount;
		this.TableModel.NumberModel.MaxSelectCount = maxCount;
		this.MaxSelectCountText.text = maxCount.ToString();
		this.UpdateSelectCount ();
    this.PowerMaterialBind();
	}

  private void PowerMaterialBind()
  {
    this.GoButton.OnClickAsObservable().Subscribe(_ =>
    {
      var view = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.PowerUp)));
      var popup = view.GetComponent<PopupPowerUp>();
      // After the power-up the ball is reread by its Id. If both level and skill are at max, the
      // base scene opens; otherwise the selection, counts and rates are cleared and the table
      // reloads for the updated ball.
      Action completeAction = () => {
        var selectPlayerBall = SVC.Entity.GetPlayerBallEntity(Profile.BeforeEntity.Id);
        if (SVC.Ball.IsMaxLevel(selectPlayerBall, true)) {
          if (SVC.Ball.IsSkillMaxLevel(selectPlayerBall)) {
            SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.PowerBase, true, false);
            return;
          }
        }
        SVC.Party.SelectBall = selectPlayerBall;

        Profile.BeforeEntity = SVC.Party.SelectBall;
        Profile.InitAfterEntity();
        this.TableModel.NumberModel.ResetNumberList();
        SelectCountText.text = "0";
        Profile.Point.Value = 0;
        Profile.BallSkillRate.Value = 0f;
        Profile.ItemSkillRate.Value = 0f;
        this.TableModel.ReloadData(false);
        this.UpdateSelectCount();
        popup.Hide(null);
      };
      popup.Init(Profile.BeforeEntity, Profile.AfterEntity, TableModel.NumberModel, Profile.SkillRate, Profile.ItemSkillRate.Value, Profile.Point.Value, completeAction);
    }).AddTo(this);
  }

  private void UpdateSelectCount()
	{
		int count = this.TableModel.NumberModel.SelectedCount;
		this.SelectCountText.text = count.ToString ();
		this.NeedCoinText.text = SVC.Ball.GetPowerNeedCoin (this.TableModel.NumberModel).ToString ();
		// Go is enabled only while at least one material is selected.
		this.GoButton.GetComponent<CommonButton> ().SetEnabled (count != 0);
	}

	protected override void AddNumberEvent(CommonThumb Thumb)
	{
		// Example: adding a material worth 120 experience raises Point by 120, and removing it
		// lowers Point by the same 120, since both use GetExpFromThumb.
		this.Profile.Point.Value += GetExpFromThumb (Thumb);
		SVC.Item.ExecuteThumb (Thumb, 
      (CommonBallThumb ballThumb) => {
        // A copy of the same ball adds GlobalParameter.SameSkillLevelUpCount to ItemSkillRate
        // rather than adding to BallSkillRate.
        if (SVC.Ball.IsSameBall(ballThumb.Entity, this.Profile.BeforeEntity)) {
          this.Profile.ItemSkillRate.Value += GlobalParameter.SameSkillLevelUpCount;
        } else {
          this.Profile.BallSkillRate.Value += SVC.Ball.GetMaterialSkillPointRate(ballThumb.Entity);
        }
      },
			(ItemThumb itemThumb) => {
        this.Profile.ItemSkillRate.Value += SVC.Item.ObtainTargetSkillUpRate(itemThumb.Container.Item.GetItemEntity().ItemType);
			});
		this.UpdateSelectCount ();
	}

	protected override void RemoveNumberEvent(CommonThumb Thumb)
	{
		this.Profile.Point.Value -= GetExpFromThumb (Thumb);
		SVC.Item.ExecuteThumb (Thumb,
      (CommonBallThumb ballThumb) => {
        if (SVC.Ball.IsSameBall(ballThumb.Entity, this.Profile.BeforeEntity)) {
          this.Profile.ItemSkillRate.Value -= GlobalParameter.SameSkillLevelUpCount;
        } else {
          this.Profile.BallSkillRate.Value -= SVC.Ball.GetMaterialSkillPointRate(ballThumb.Entity);
        }
      },
			(ItemThumb itemThumb) => {
        this.Profile.ItemSkillRate.Value -= SVC.Item.ObtainTargetSkillUpRate(itemThumb.Container.Item.GetItemEntity().ItemType);
			});
		this.UpdateSelectCount ();
	}

	/// <summary>
	/// A ball gives its material experience against BeforeEntity, and a LvPower item gives its
	/// Param cast to int; every other item gives 0.
	/// </summary>
	private int GetExpFromThumb(CommonThumb Thumb)
	{
		int exp = 0;
		SVC.Item.ExecuteThumb (Thumb, 
			(CommonBallThumb ballThumb) => {
				exp = SVC.Ball.GetMaterialExp(this.Profile.BeforeEntity, ballThumb.Entity);
			}, 		
			(ItemThumb itemThumb) => {
				if (itemThumb.Container.Item.GetItemEntity().ItemType != ItemType.LvPower)
				{
					return;
				}
				
				exp = (int)itemThumb.Container.Item.GetItemEntity().Param;
			});
		return exp;
	}

	/// <summary>
	/// Returns the per-thumb rate, but a same-ball copy gets GetMaterialSkillPointRate here instead
	/// of SameSkillLevelUpCount.
	/// </summary>
	private float GetSkillRateFromThumb(CommonThumb Thumb)
	{
		float rate = 0.0f;
		SVC.Item.ExecuteThumb (Thumb, 
			(CommonBallThumb ballThumb) => {
        rate = SVC.Ball.GetMaterialSkillPointRate(ballThumb.Entity);
			}, 		
			(ItemThumb itemThumb) => {
        rate = SVC.Item.ObtainTargetSkillUpRate(itemThumb.Container.Item.GetItemEntity().ItemType);
			});
		return rate;
	}

	/// <summary>
	/// Conditional on DEBUG_UNITY, so calls to it are removed unless that symbol is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_UNITY")]
	private void ShowDebugExp(int Exp)
	{
	}
}
