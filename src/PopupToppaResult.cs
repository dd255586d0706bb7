/*
 * Result popup after a limit break. Init shows the max level at Toppa - 1 next to the current max
 * level, displays the previous rank icon, and sets AfterEvent to blink from the previous rank to
 * the new one, play the rank-up sound, and play the limit break voice one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

/// <summary>
/// 限界突破結果ポップアップ.
/// </summary>
public class PopupToppaResult : BasePopup {

    /// <summary>
    /// 現在の限界突破数.
    /// </summary>
    [SerializeField]
    private Text Text_Level;

    /// <summary>
    /// 現在の限界突破ステージ.
    /// </summary>
    [SerializeField]
    private RankAnimatorElement ToppaIcon;

    public void Init(PlayerBallEntity Entity){
        // Entity.Toppa is expected to hold the new count already, as PopupToppa raises it before
        // opening this popup, so Toppa - 1 is the count before the limit break.
        var preMaxLv = SVC.Ball.GetMaxLevel(Entity, Entity.Toppa - 1);
        var curMaxLv = SVC.Ball.GetMaxLevel(Entity);
        this.Text_Level.text = "上限LVが" + preMaxLv + "⇒" + curMaxLv + "になった！";
        this.ToppaIcon.SetRank(Entity.Toppa - 1);

        this.AfterEvent = () => {
            this.ToppaIcon.SetBlinkAnimator(Entity.Toppa - 1, Entity.Toppa);

            // SE再生
			GRAudioManager.Instance.PlaySE(ResourcesData.SeRankUp);

            Observable.Timer(TimeSpan.FromMilliseconds(1000)).Subscribe(_ => {
                GRAudioManager.Instance.PlaySE(ResourcesData.VoiceLimitBreak);
            });
        };
    }
}
