/*
 * Reward row for play-time rewards: once today's play minutes reach the entry's Minute, its button
 * can claim the reward. Claimed entries are tracked as bits in the player's PlayTimeGetFlag.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class PlayTimeElement : RewardItem {
    [SerializeField]
    Button GetButton;
    bool IsReceived;

    public System.Action GetStartAction { get; set; }
    public System.Action GetEndAction { get; set; }

    public void Init(PlayTimeEntity Entity, int Index, int TodayMinute) {
        Init(Entity);
        // After conversion, Index is used as a bit mask. For example, with mask 4 and flags 1, 1 &
        // 4 is 0, so the entry is unclaimed, and claiming it makes the flags 5.
        SVC.Event.ConvertRewerdIndex(ref Index); 
        if ((GD.M.PlayerEntity.Value.PlayTimeGetFlag & Index) != 0) {
            Play("Acquired", null);
            // Claimed entries return before the click handler is subscribed, so their button does
            // nothing.
            return;
        }
        if (Entity.Minute <= TodayMinute) {
            Play("Obtainable", null);
        }
        GetButton.OnClickAsObservable().Subscribe(_ => {
            if (IsReceived) {
                return;
            }
            if (Entity.Minute > TodayMinute) {
                ShowYetTimePopup();
                return;
            }
            // IsReceived stops a second click from claiming again while the Get animation runs.
            IsReceived = true;
            var Status = GD.M.PlayerEntity.Value;
            var PreStatus= GD.M.PlayerEntity.Value;
            Status.PlayTimeGetFlag = PreStatus.PlayTimeGetFlag = PreStatus.PlayTimeGetFlag | Index;
            GRUtil.SafeCall(GetStartAction);
            // GetStartAction runs before the animation starts; the reward is earned and
            // GetEndAction runs only after the Get animation finishes.
            Play("Get", () => {
                SVC.Reward.Earn(Entity, true, PresentOrigin.Mission, string.Empty);
                GRUtil.SafeCall(GetEndAction);
            });
        }).AddTo(this);
    }

    void ShowYetTimePopup() {
        var Obj = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Common), true));
        var PopupCommon = Obj.GetComponent<PopupCommon>();
        string Title = GM.I.GetWord("play_yet_time_title");
        string Desc = GM.I.GetWord("play_yet_time_desc");
        PopupCommon.Init(Title, Desc, false);
    }
}
