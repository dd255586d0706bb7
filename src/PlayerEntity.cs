/// <summary>
/// プレイヤーEntity.
/// </summary>
public class PlayerEntity : GRPlayerEntityBase
{
    /// <summary>
    /// Stored under the table name player_info, which differs from the class name.
    /// </summary>
    public static string TableName = "player_info";
    public int Id;
    /// <summary>
    /// The app versions are strings, while the game, area and event-area versions below are
    /// integers.
    /// </summary>
    public string AppVersion;
    public string OldAppVersion;
    public int GameVersion;
    public int AreaVersion;
    public int EventAreaVersion;
    public string CurrentResourceVersion;
    public int MaxBallCount;

    public int Rank;
    public int Exp;

    public int Stamina;
    public int MaxStamina;

    /// <summary>
    /// Time-stamp fields in this class are stored as long values.
    /// </summary>
    public long LastTakeStaminaAt;
    public long LastCharaVisitAt;
    public int LoginDays;

    public long NextDateUpdateAt;

    public long EndHomeShareEffectAt;
    public long NextHomeShareEffectAt;

    /// <summary>
    /// Sound volumes are floats and hold no bounds in this class.
    /// </summary>
    public bool AlreadyDownloadMasterdata;
    public float BgmVolume;

    public float SeVolume;

    /// <summary>
    /// Each tutorial keeps its own phase counter, so progress in one does not change the others.
    /// </summary>
    public int MainTutorialPhase;
    public int PowerTutorialPhase;
    public int ToppaTutorialPhase;
    public int AllocationTutorialPhase;

    public int CollectEnemyCount;
    public int EnemyPopCount;

    public int TodayPlayTime;
    public int PlayTimeGetFlag;

    public bool EnableReview;
    public bool EnableNoti;

    public bool IsEventFirst;
    public string EventUserId;
    public string EventDisplayId;
    public string EventName;

    public long LastDisplayedInstAdAt;
    public long LastDisplayedFullScreenAdAt;
    public long NextHomeVideoDisplayAt;
    public bool ShouldStayHomeVideoTrigger;

    public int PartyIndex;

    public bool CanPlayCommentary;

    public int StageClearCountForReview;

    public bool EnableAPFullNoti;

    /// <summary>
    /// CurrentTotalCompId, FirstPlayedAt, LastPlayedAt and LastReviewAppealedAt follow the same int
    /// and long conventions as the fields above.
    /// </summary>
    public int CurrentTotalCompId;
    public bool IsPushOnAppealed;
    public long FirstPlayedAt;
    public long LastPlayedAt;
    public long LastReviewAppealedAt;
}
