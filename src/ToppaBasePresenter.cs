/*
 * Adapts the ball table for the Toppa screen: balls at GlobalParameter.MaxToppaCount are grayed
 * out and a first visit shows a tutorial popup. Tapping a ball opens a Toppa popup that reloads
 * the table when its third event fires.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Resources = UnityEngine.Resources;

public class ToppaBasePresenter : BaseTablePresenter
{
	protected override void Start()
	{
        base.Start();

	    TableModel.BallGrayOutFunc = (e) => e.Toppa == GlobalParameter.MaxToppaCount;
	    TableModel.UpdateTable();

        if (GD.M.PlayerEntity.Value.ToppaTutorialPhase == 0)
        {
	        var Entity = SVC.Entity.GetTutorialEntity(OutGameTutorialPhase.Toppa.ObtainTutorialId());
	        SVC.Tutorial.ShowTutorialPopup(() =>
	        {
		        // The phase becomes 1 only in the popup's callback, so the tutorial shows again on
		        // each Start until that callback runs.
		        GD.M.PlayerEntity.Value.ToppaTutorialPhase = 1;
	        }, Entity);
        }
    }

	protected override void BallEvent(CommonBallThumb Thumb)
	{
		// The selection is stored in SVC.Party as shared state before the popup opens.
		SVC.Party.SelectBall = Thumb.Entity;

		var popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Toppa), false))
			.GetComponent<PopupToppa>();
		popup.Init(Thumb.Entity);
		popup.ThirdEvent = () =>
		{
			TableModel.ReloadData(false);

			popup.Hide(null);
		};
	}
}
