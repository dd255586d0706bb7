/*
 * Keeps a clock offset between the device and the server and builds time helpers on top of it.
 * InitDiffTimeFromServer or SetDiffTimeFromServer stores the offset, GetNow adds it to the device
 * clock, and the day, week and term checks read GetNow. GetServerTimeAsync fetches server time,
 * shows or hides a maintenance screen based on the parsed result, and on failure retries through
 * an error popup.
 */
using System;
using UnityEngine;
using UniRx;

public class GRTimeUtil : MonoBehaviour
{
   	/// <summary>
   	/// Month, day and hour may be written with one digit; minutes and seconds take two.
   	/// </summary>
   	public static readonly string DateFormat = "yyyy-M-d H:mm:ss";

    //現在と、サーバ時間の差分を格納（例: サーバが24時間先なら、DiffTimeFromServer = 60*60*24)
	private static long DiffTimeFromServer { get; set; }

    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
    private static GameObject MaintenanceScreen = null;

	/// <summary>
	/// Server seconds are shifted by the device's UTC offset so that they match
	/// GetUnixTime(DateTime.Now), which counts local wall-clock seconds. For example, on a UTC+9
	/// device whose clock agrees with the server, both sides come out as server seconds plus 9
	/// hours and the stored difference is 0.
	/// </summary>
	public static void InitDiffTimeFromServer( double ServerTime ) {

        TimeZone tz = TimeZone.CurrentTimeZone;
        var tzTs = tz.GetUtcOffset(DateTime.Now);
        var d = GetDateTime((long)ServerTime) + tzTs;
        ServerTime = GetUnixTime(d);

		//端末の時間 秒
		long unixTime =GetUnixTime( DateTime.Now );
		//差分を計算し保存
		long Diff = (long)ServerTime - unixTime;
		SetDiffTimeFromServer( Diff );
	}

    public static void SetDiffTimeFromServer( long Diff ) {
		DiffTimeFromServer = Diff;
	}

    public static void AddDiffTimeFromServer( long Diff ){
		DiffTimeFromServer += Diff;
	}

    /// <summary>
    /// The DateTime's Kind is ignored and fractional seconds are truncated, so a local time yields
    /// local wall-clock seconds.
    /// </summary>
    public static long GetUnixTime( DateTime DateTime ) {
        return (long)( DateTime - UnixEpoch ).TotalSeconds;
    }

    public static DateTime GetDateTime( long UnixTime ) {
        return UnixEpoch.AddSeconds( UnixTime );
    }

    /// <summary>
    /// UnixEpoch has an unspecified Kind, which ToLocalTime treats as UTC.
    /// </summary>
    public static DateTime GetLocalDateTime( long UnixTime ){
		return UnixEpoch.AddSeconds( UnixTime ).ToLocalTime();
	}

    public static string GetTimeStrWithoutSeconds( long UnixTime ) {
        return GetDateTime( UnixTime ).ToString("MM/dd HH:mm");
    }

	public static long GetNow() {

		long NowTime = GetUnixTime( DateTime.Now );	//疑似にOSの時間から決める
		// The result is on the same local wall-clock scale as GetUnixTime(DateTime.Now), moved by
		// the stored offset.
		long ServerTime = NowTime + DiffTimeFromServer;//サーバの時間がわかる場合は、起動時に時差を計算保持して時差込で時間を出す
		return ServerTime;
	}

	/// <summary>
	/// 本日
	/// </summary>
	public static int GetNowDay() {

        DateTime Tmp = GetDateTime(GetNow());
        // Whole days since the epoch on that clock; the fraction of the current day is truncated.
        return (int)(Tmp - UnixEpoch).TotalDays;
	}

    /// <summary>
	/// 本日週（日曜日始まり）
	/// </summary>
	public static int GetNowWeek() {

		//6時で日付区切りの為、6時を足して何曜日かを取得
		DateTime CurrentTime = GetDateTime(GRUtil.GetNextDate()).AddDays(-1);
		// DayOfWeek numbers Sunday as 0, and the date used is the day before GRUtil.GetNextDate's
		// result.
		return (int)CurrentTime.DayOfWeek;
	}

    // サーバに問い合わせ時刻を取得する
    public static void GetServerTimeAsync( Action<bool> AfterDownloadAction )
    {
        // On success the parse callback reports maintenance status. On error or timeout the load
        // icon is hidden and the popup's callback calls this method again with the same
        // AfterDownloadAction.
        ObservableWWW.GetWWW("https://st.game-api.example/api/fst")
            .Timeout(TimeSpan.FromSeconds(GlobalParameter.TimeOutSeconds))
            .Subscribe(ReceivedData =>
            {
                GD.I.GRParseManager.ParseServerTimeData(ReceivedData, isInMaintenance =>
                {
                    PopupMasterLoadError.HideIfNeeded();

                    if (isInMaintenance)
                    {
                        ShowMaintenanceUI();
                    }
                    else
                    {
                        HideMaintenanceUI();
                    }

                    GRUtil.SafeCall(AfterDownloadAction, isInMaintenance);
                });
            }
            ,err =>
            {
                LoadIconView.Hide();
                PopupMasterLoadError.ShowIfPossible(() =>
                {
                    GetServerTimeAsync(AfterDownloadAction);
                });
            });
	}


    // メンテナンス中画面を表示
    private static void ShowMaintenanceUI()
    {
        // The field guard keeps at most one maintenance screen instantiated at a time.
        if (MaintenanceScreen != null) return;

        var obj = GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/27_maintenance/maintenance", true);
        MaintenanceScreen = UnityEngine.Object.Instantiate(obj);
    }

    // メンテナンス中画面を非表示
    private static void HideMaintenanceUI()
    {
        if (MaintenanceScreen == null) return;

        UnityEngine.Object.Destroy(MaintenanceScreen.gameObject);
    }

	//文字列からUNIX時間変換
	public static long ConvertStringToDate( string Date ) {
		 // ParseExact throws FormatException when the text does not match DateFormat.
		 DateTime TmpTime = DateTime.ParseExact(Date, DateFormat, null);
        return GetUnixTime(TmpTime);
	}

	//開催中か、終了日確認(期間、終了日を与え、判定する)
	public static bool IsDurgingTerm( string StartDate, string EndDate ) {
		return IsDurgingTerm( StartDate, EndDate, GetDateTime(GetNow()) );
	}

	//開催中か、終了日確認(期間、終了日を与え、判定する)
	public static bool IsDurgingTerm( string StartDate, string EndDate, DateTime Now ) {
		
		// A start marked with MasterNull counts as already started, and an end marked with
		// MasterNull counts as never ended.
		bool StartBool = false;

		//開始時間未定(Null)は開始中と扱う
		if ( StartDate != GlobalWord.MasterNull ) {
			//開始時間
			DateTime StartTime = DateTime.ParseExact(StartDate, DateFormat, null);

			TimeSpan CourseTime = ( StartTime - Now );
			// A start equal to Now counts as started and an end equal to Now counts as ended, so
			// the open window is from start inclusive to end exclusive.
			StartBool = ( CourseTime.TotalSeconds <= 0 );
		} else {
			StartBool = true;
		}

		bool EndBool = true;

		//終了時間未定(Null)は終了していないと扱う
		if ( EndDate != GlobalWord.MasterNull ) {
			//期限時間
			DateTime EndTime = DateTime.ParseExact(EndDate, DateFormat, null);

			EndBool = ( EndTime - Now ).TotalSeconds <= 0;
		} else {
			EndBool = false;
		}

		return ( StartBool && !EndBool );
	}

}
