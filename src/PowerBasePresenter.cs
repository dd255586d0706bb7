/*
 * Shows balls to power up, using IsMaxLevel(e, true) as the table's ball filter, and runs two
 * tutorial popups in a row while PowerTutorialPhase is 0. Tapping a ball stores it in
 * SVC.Party.SelectBall and opens the PowerMaterial scene.
 */
using UnityEngine;
using System;

public class PowerBasePresenter : BaseTablePresenter
{
	protected override void Start()
	{
		base.Start ();
		Func<PlayerBallEntity, bool> FilterFunc = (PlayerBallEntity e) =>
		{
			return SVC.Ball.IsMaxLevel (e, true);
		};
		this.TableModel.BallFilterFunc = FilterFunc;
    this.TableModel.UpdateTable();
    // PowerTutorialPhase becomes 1 only inside the second popup's callback, after both popups have
    // run.
    if (GD.M.PlayerEntity.Value.PowerTutorialPhase == 0) {
      var tutorial1 = SVC.Entity.GetTutorialEntity(OutGameTutorialPhase.Power1.ObtainTutorialId());
      var tutorial2 = SVC.Entity.GetTutorialEntity(OutGameTutorialPhase.Power2.ObtainTutorialId());

      SVC.Tutorial.ShowTutorialPopup(() => {
        SVC.Tutorial.ShowTutorialPopup(() => {
          GD.M.PlayerEntity.Value.PowerTutorialPhase = 1;
        }, tutorial2);
      }, tutorial1);
    }
  }

	protected override void BallEvent(CommonBallThumb Thumb)
	{
		SVC.Party.SelectBall = Thumb.Entity;
		SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.PowerMaterial, false, false);
	}
}
