/*
 * Base for the enhance popup. Init hands the before and after ball entities to a child
 * BaseBallProfile and the selection model to the thumbnail group, and keeps the model for
 * GetBallList and GetItemList, so Init must run before either of those. Subclasses call
 * SetEnhanceEvent to route OK through a rare-ball check, and DisableOk to show a caution in the
 * caution colour and disable the OK button.
 */
using UnityEngine;
using UnityEngine.UI;

//========================================
// 強化用ポップアップ
//========================================
public class BasePopupEnhance : BasePopup
{
	[SerializeField] protected BaseAnimator PowerUpAnimator = default;
	[SerializeField] protected Text NeedCoinText = default;
	[SerializeField] protected Text CautionText = default;
	[SerializeField] CommonThumbGroup ThumbGroup = default;

	protected BaseBallProfile BallProfile;
	TableNumberModel NumberModel;

	public virtual void Init(PlayerBallEntity BeforeEntity, PlayerBallEntity AfterEntity, TableNumberModel NumberModel)
	{
		// The profile is looked up among this object's children on every Init, so the prefab must
		// contain a BaseBallProfile below this popup.
		BallProfile = GetComponentInChildren<BaseBallProfile>();
		BallProfile.Init(BeforeEntity);
		BallProfile.SetAfterEntity(AfterEntity);
		ThumbGroup.Init(NumberModel);
		this.NumberModel = NumberModel;
	}

	protected void SetEnhanceEvent(System.Action EnhanceAction)
	{
		OkEvent = () =>
		{
			// Only the selected balls decide whether the rare check appears; the selected items
			// from GetItemList play no part.
			if (SVC.Ball.IsContainRare(GetBallList()))
			{
				PopupRareCheck RareCheck = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true)).AddComponent<PopupRareCheck>();
				RareCheck.Init(EnhanceAction);
				// Declining the check hides that popup and, once its hide finishes, calls
				// ReleaseOk on this popup so OK can be pressed again.
				RareCheck.NoEvent = () =>
				{
					RareCheck.Hide(() =>
					{
						ReleaseOk();
					});
				};
			}
			else
			{
				EnhanceAction.Invoke();
			}
		};
	}

	protected void DisableOk(string Text)
	{
		CautionText.text = Text;
		CautionText.color = GlobalParameter.CautionColor;
		OkButton.GetComponent<CommonButton>().SetEnabled(false);
	}

	protected System.Collections.Generic.List<PlayerBallEntity> GetBallList()
	{
		return NumberModel.SelectBallList;
	}

	protected System.Collections.Generic.List<ItemEntity> GetItemList()
	{
		System.Collections.Generic.List<ItemEntity> list = NumberModel.GetSelectedItemEntityList();
		return list;
	}
}
