/// <summary>
/// 宝箱情報.
/// </summary>
public class ItemBoxEntity : CommonRewardEntity
{
	public static string TableName = "item_box";
	public int Id;

	/// <summary>
	/// Reward type, param and count are inherited from CommonRewardEntity.
	/// </summary>
	public int Percent;
}
