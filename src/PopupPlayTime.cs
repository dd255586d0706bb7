/*
 * Play-time reward popup that shows today's minutes and fills one reward element and one threshold
 * label per play-time entry. While any element runs its get action, the close button is disabled.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class PopupPlayTime : BasePopup
{
    [SerializeField]
    private Text Text_Today;
    [SerializeField]
    private List<UnityEngine.GameObject> RewardList;
    [SerializeField]
    private List<Text> TimeList;
    [SerializeField]
    private CommonButton CloseButton;

    public void Init(List<PlayTimeEntity> PlayTimeList, int TodayMinute)
    {
        Title.text = GM.I.GetWord("playtime_title");
        Description.text = GM.I.GetWord("playtime_desc");
        NoText.text = GM.I.GetWord("playtime_no");

        Text_Today.text = TodayMinute.ToString() + "分";
        // RewardList and TimeList are indexed by the entry index, so each must have at least as
        // many items as PlayTimeList.
        for (int i = 0; i < PlayTimeList.Count; i++)
        {
            var element = RewardList[i].GetComponentInChildren<PlayTimeElement>();
            var entity = PlayTimeList[i];
            element.Init(entity, i, TodayMinute);
            // The close button is disabled when a reward claim starts and enabled again when it
            // ends, so the popup cannot be closed mid-claim.
            element.GetStartAction = () => { CloseButton.SetEnabled(false); };
            element.GetEndAction = () => { CloseButton.SetEnabled(true); };
            var minute = PlayTimeList[i].Minute;
            TimeList[i].text = minute.ToString() + "分";
        }
    }

}
