/// <summary>
/// Static settings for a ranking service: the id used for this app in it (3), the most entries to
/// request in one ranking list (100), the root address, and the endpoint paths for registering,
/// sending a score, fetching a rank or a rank list, and renaming.
/// </summary>
public class GrainerData 
{
	public static readonly int     GrainerId        = 3;			//GrainerのGrainerID
	public static readonly int     ListMaxCount     = 100;		//ランキングリストで取得する最大数

	public static readonly string  ApiRootPath      = "https://prd.ranking-api.example";
	public static readonly string  ApiRankRegist    = "/api/ranking/regist" ;
	public static readonly string  ApiRankSendScore = "/api/ranking/send-score";
	public static readonly string  ApiRankGetRank   = "/api/ranking/get-ranking" ;
	public static readonly string  ApiRankGetRankList = "/api/ranking/get-ranking-list" ;
	public static readonly string  ApiRankRename    = "/api/ranking/rename" ;
}
