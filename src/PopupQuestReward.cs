/*
 * Quest reward popup that shows a stage's name and summary and fills a reward scroll from the same
 * stage.
 */
using UnityEngine;

public class PopupQuestReward : PopupCommonTMPro
{
    [SerializeField]
    private RewardScroll Scroll;

    public void Init(StageEntity Entity)
    {
        Init(Entity.Name, Entity.SubSummary, true);
        Scroll.Init(Entity);
    }
}
