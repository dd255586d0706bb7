/// <summary>
/// Gives app-wide settings: the review-prompt rules and the screen aspect scale. The review rules
/// combine tuning parameters from GM.I with per-player fields on PlayerEntity. RefreshAppVersion
/// stores the current app version and resets review eligibility and the clear counter whenever the
/// version changes, so IsAppVersionUp must be called before it to see the change. ShouldShowReview
/// checks a fixed chain of conditions and, when it returns true, stamps LastReviewAppealedAt so
/// that the interval check blocks the prompt for review_interval_sec afterwards.
/// </summary>
public class CommonService
{
	/// <summary>
	/// The aspect scale is computed once when the service is constructed and is never refreshed.
	/// </summary>
	private float _AspectScale = GRUtil.GetAspectScale();

	public CommonService()
	{
	}

    public bool CanReview
    {
        get
        {
            return 0 < (int)GM.I.GetParam("can_review_Android");
        }
    }

    public int StageClearCountForReview
    {
        get
        {
            return (int)GM.I.GetParam("review_stage_clear_count_for_Android");
        }
    }

    public int ReviewStage
    {
        get
        {
            return (int)GM.I.GetParam("review_stage_Android");
        }
    }

    public bool IsAppVersionUp()
    {
        string CurrentAppVersion = GRAppVersion.GetAppVersion();
        string OldAppVersion = GD.I.GRDataManagerModel.PlayerEntity.Value.OldAppVersion;
        if (CurrentAppVersion != OldAppVersion)
        {
            return true;
        }

        return false;
    }

    public void RefreshAppVersion()
    {
        string CurrentAppVersion = GRAppVersion.GetAppVersion();
        string OldAppVersion = GD.I.GRDataManagerModel.PlayerEntity.Value.OldAppVersion;

        if (CurrentAppVersion != OldAppVersion)
        {
            GD.I.GRDataManagerModel.PlayerEntity.Value.OldAppVersion = CurrentAppVersion;
            GD.I.GRDataManagerModel.PlayerEntity.Value.EnableReview = true;
            GD.I.GRDataManagerModel.PlayerEntity.Value.StageClearCountForReview = 0;
            // The updated PlayerEntity is written through PlayerDAO under key 1 right away.
            GD.I.PlayerDAO.UpdateDataByEntity<PlayerEntity>(1, GD.I.GRDataManagerModel.PlayerEntity.Value);
        }
    }

    public void IncreaseStageClearCountForReview()
    {
        GD.M.PlayerEntity.Value.StageClearCountForReview++;
    }

    public bool ShouldShowReview()
	{
        if (!CanReview)
        {
            return false;
        }

		if (!GD.M.PlayerEntity.Value.EnableReview)
		{
			return false;
		}

		// A stored time of 0 or less is treated as never prompted, so the interval check is
		// skipped; e.g. last 1000 with interval 86400 blocks until time 87400.
		if (0 < GD.M.PlayerEntity.Value.LastReviewAppealedAt)
		{
			var intervalSec = (int)GM.I.GetParam("review_interval_sec");
			var next = GD.M.PlayerEntity.Value.LastReviewAppealedAt + intervalSec;
			var now = GRTimeUtil.GetNow();
			if (now < next)
			{
				return false;
			}
		}

        // Clearing ReviewStage is enough by itself; the clear-count rule is checked only when that
        // stage is not cleared.
        if (SVC.Stage.IsClearedStage(ReviewStage))
        {
            GD.M.PlayerEntity.Value.LastReviewAppealedAt = GRTimeUtil.GetNow();
            return true;
        }

        if (StageClearCountForReview <= GD.M.PlayerEntity.Value.StageClearCountForReview)
        {
            GD.M.PlayerEntity.Value.LastReviewAppealedAt = GRTimeUtil.GetNow();
            return true;
        }

        return false;
	}

	public float AspectScale
	{
		get
		{
			return _AspectScale;
		}
	}
}
