/*
 * Fills the event reward popup's labels, sets HideStateName to "Hide", and initializes a
 * RewardContent for each reward entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupEventReward : BasePopup
{
    [SerializeField]
    private List<GameObject> RewardList;

    public void Init(List<EventRewardEntity> List)
    {
        HideStateName = "Hide";
        Title.text    = GM.I.GetWord("event_reward_title");
        Description.text = GM.I.GetWord("event_reward_desc");
        NoText.text   = GM.I.GetWord("event_reward_no");
        // Rewards map by index onto RewardList slots, so the list needs at least as many slots as
        // there are rewards; extra slots are left untouched.
        for (int i = 0; i < List.Count; i++)
        {
            RewardContent Content = RewardList[i].GetComponentInChildren<RewardContent>();
            Content.Init(List[i]);
        }
    }
}
