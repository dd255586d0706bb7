/*
 * Shows a reward from a home video. Init creates a thumbnail of the reward under ThumbWrap, hides
 * its shadow, and fills the description from a localized template.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupHome : PopupCommon
{
    [SerializeField]
    private Transform ThumbWrap;

    public void Init(CommonRewardEntity ItemInfo)
    {
        //アイテム表示
        CommonThumb thumb = CommonThumb.CreatePrefab(ItemInfo, ThumbWrap);
        thumb.HideShadow();
        // 結果表示
        Description.text = string.Format(GM.I.GetWord("popup_home_video_reward"), SVC.Reward.GetName(ItemInfo.Type, ItemInfo.Param), ItemInfo.Count);
        HideAutomaticaly();
    }

    private void HideAutomaticaly()
    {}
}
