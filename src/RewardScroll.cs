/*
 * Fills the scroll content with rows of stage rewards. The reward list is grouped with Chunks(5),
 * and each group gets a ThumbList row instantiated under content and initialised with that group's
 * rewards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

	public class RewardScroll : BaseScrollRect
	{
		public void Init(StageEntity Entity)
		{
			List<StageRewardEntity> RewardList = SVC.Reward.GetRewardList(Entity);
			List<IEnumerable<StageRewardEntity>> DivideRewardList = RewardList.Chunks(5).ToList();
			foreach (IEnumerable<StageRewardEntity> divideRewardList in DivideRewardList)
			{
				GameObject tmpObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/01_Quest/SelectStage/ThumbList"));
				tmpObj.transform.SetParent(content.transform,false);
				RewardListContent sc = tmpObj.GetComponent<RewardListContent>();
				sc.Init(divideRewardList.ToList());
			}
		}
	}
