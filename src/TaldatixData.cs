/*
 * Holds the endpoint paths and request helpers for an account-based web API, along with the
 * log-type enums sent to it. LogTypeExt maps each ActionLogType to its request string by position,
 * so the string order must follow the enum order. APIRequestParam reads the current player account
 * on every access and returns URL-encoded values, and HeaderInfo builds a fresh header dictionary
 * with a user-agent entry each time it is read.
 */
using System.Collections.Generic;

public static class LogTypeExt
{
    public static string ObtainParam( this TaldatixData.ActionLogType value )
    {
        string[] datas =
        {
            "quest_start",
            "quest_clear",
            "video_start",
            "video_complete",
            "video_fail"
        };
        // The enum's integer value is the index: QuestStart (0) gives quest_start and VideoFail
        // (4) gives video_fail; a value outside 0 to 4 throws IndexOutOfRangeException.
        return datas[(int)value];
    }
}
public class TaldatixData 
{
	public static readonly string ApiRootPath       = "https://prd.friend-api.example";
	public static readonly string ApiGtu            = "/api/gtu" ;
	public static readonly string ApiSp             = "/api/sp"  ;
	public static readonly string ApiUpcpt          = "/api/upcpt";
	public static readonly string ApiAct            = "/api/act" ;
	public static readonly string ApiMigrateAd      = "/api/migrate/ad";// android
	public static readonly string ApiMigrateVd      = "/api/migrate/vd";
	public static readonly string ApiMigrateRg      = "/api/migrate/rg";// UUID
	public static readonly string ApiMigrateMg      = "/api/migrate/mg";// Migrate

    public static class APIRequestParam 
    {
		// UnityのWebRequestはHeaderのtdを自動でURLエンコードしてしまうので(falseオプション対応されてない)、
		// AccountEntityは内部で暗号化しているもののURLエンコード済みで値を返却
		public static string Td
		{
		    get { return GRUtil.GetUrlEncodedText(GD.M.PlayerAccountEntity.Value.Td); }
		}
		
		public static string Usid
		{
		    get { return GRUtil.GetUrlEncodedText(GD.M.PlayerAccountEntity.Value.Usid); }
		}
		
		public static string Tn
		{
		    get { return GRUtil.GetUrlEncodedText(GD.M.PlayerAccountEntity.Value.Tn); }
		}
		
		// HeaderInfo生成。Instanceを返却する
		public static Dictionary<string, string> HeaderInfo
		{
		    get
		    {
		        // A new dictionary is built on every read, so a caller can add headers without
		        // affecting other requests.
		        var headerInfoDict = new Dictionary<string, string>();
		        headerInfoDict.Add("user-agent", UniAd.GetUserAgent());
		        return headerInfoDict;
		    }
		}
    }

    //ログタイプ
    public enum ActionLogType
    {
        /// <summary>
        /// Positions here must stay in step with the strings in LogTypeExt.ObtainParam.
        /// </summary>
        QuestStart,         //ステージ開始
        QuestClear,         //ステージクリア
        VideoStart,         //動画再生開始
        VideoComplete,      //動画再生完了
        VideoFail,          //動画再生失敗
    }

    //ログ送信時のtype
    public enum SpendLogType
    {
        Gacha,      // ガチャ
        Continue,
        Stamina,
        KemoPReset,
    }
}
