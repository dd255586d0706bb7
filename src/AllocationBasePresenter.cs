/*
 * Sets up the allocation ball table: level-1 balls are grayed out before the table is rebuilt, the
 * tutorial shows while AllocationTutorialPhase is 0, and a tap stores the ball in
 * SVC.Party.SelectBall for the AllocationMaterial scene to read.
 */
using UniRx;
using UnityEngine;

public class AllocationBasePresenter : BaseTablePresenter
{
    protected override void Start()
    {
        base.Start();

        // 強化不能かの判定
        TableModel.BallGrayOutFunc = e => e.Level == 1;
        TableModel.UpdateTable();

        // チュートリアル処理
        if (GD.M.PlayerEntity.Value.AllocationTutorialPhase == 0)
        {
            var _tutorialEntity = SVC.Entity.GetTutorialEntity(OutGameTutorialPhase.Allocation.ObtainTutorialId());
            // The phase is set to 1 only inside the popup's callback, so the tutorial shows again
            // on later visits until that callback has run.
            SVC.Tutorial.ShowTutorialPopup(() => { GD.M.PlayerEntity.Value.AllocationTutorialPhase = 1; }, _tutorialEntity);
        }
    }

    /// <summary>
    /// タップイベント
    /// </summary>
    /// <param name="Thumb">タップされたボールのサムネイル</param>
    protected override void BallEvent(CommonBallThumb Thumb)
    {
        SVC.Party.SelectBall = Thumb.Entity;
        SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.AllocationMaterial);
    }
}
