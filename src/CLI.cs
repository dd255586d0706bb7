using UnityEngine;

/// <summary>
/// CLIはClientInterfaceの略でサーバーAPIを呼ぶため利用
/// クラス名が長いので変数でショートカットできるようにするためのクラス
/// </summary>
public class CLI
{
	/// <summary>
	/// 汎用データ取得APIクライアント
	/// </summary>
	public static RankAPIClient Rank
	{
		// Each client is reached through its own Instance, read on every access.
		get { return RankAPIClient.Instance; }
	}

	/// <summary>
	/// Taldatix API クライアント
	/// </summary>
	public static TaldatixAPIClient Taldatix
	{
		get { return TaldatixAPIClient.Instance; }
	}

	public static TaldatixMigrationAPIClient TaldatixMigration
	{
		get { return TaldatixMigrationAPIClient.Instance; }
	}

	public static RealtimeDBAPIClient RealDB
	{
		get { return RealtimeDBAPIClient.Instance; }
	}
}
