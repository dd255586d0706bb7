/*
 * Reward list row that creates one thumb per stage reward, under the slot with the same index.
 * ThumbObjectList needs at least as many slots as there are rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardListContent : BaseScrollRectContent
{
    [SerializeField] private List<Transform> ThumbObjectList;
    public void Init(List<StageRewardEntity> Entities)
    {
        for (var i = 0; i < Entities.Count; i++)
        {
            var reward = Entities[i];
            var thumb = CommonThumb.CreatePrefab(reward, ThumbObjectList[i]);
            thumb.SetDescription(reward);
        }
    }
}
