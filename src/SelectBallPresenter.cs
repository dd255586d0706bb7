/// <summary>
/// Refreshes the ball table on start and opens a ball's details on its event.
/// </summary>
public class SelectBallPresenter : BaseTablePresenter
{
    protected override void Start()
    {
        base.Start();
        TableModel.UpdateTable();
    }

    protected override void BallEvent(CommonBallThumb Thumb)
    {
        Thumb.ShowDetail();
    }
}
