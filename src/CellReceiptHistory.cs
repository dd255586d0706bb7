/*
 * Fills a present history row with the reward name, its message, an optional received time and a
 * reward thumbnail created under ThumbWrap.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellReceiptHistory : MonoBehaviour
{
	[SerializeField] private Text ReceivedDate;
	[SerializeField] private Text Name;
	[SerializeField] private Text Description;
	[SerializeField] private Transform ThumbWrap;

	public virtual void Init(PlayerPresentEntity Entity)
	{
		Name.text = SVC.Reward.GetName(Entity.Type, Entity.Param);
		Description.text = Entity.Message;
		// The received-time label is optional, and rows without it skip this step.
		if (ReceivedDate != null)
		{
			ReceivedDate.text = GRTimeUtil.GetTimeStrWithoutSeconds(Entity.ReceivedAt);
		}
		CommonThumb.CreatePrefab(Entity.CommonReward, ThumbWrap);
	}
}
