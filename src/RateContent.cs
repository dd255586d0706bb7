/*
 * Gacha rate row for one ball. The rate is the ball's weight over the gacha's total weight, shown
 * as a percentage with two decimals: 5 of 200 gives 2.50%.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateContent : MonoBehaviour
{
    [SerializeField] private Text Text_Name;
    [SerializeField] private Text Text_Rate;
    [SerializeField] private RankElement Star;

    public void Init(GachaDetailEntity Entity, GachaService.GachaType Type)
    {
        // Both sides are cast to float, because integer division would give 0 for any weight below
        // the total.
        var rate = (float)Entity.Percent / (float)SVC.Gacha.GetGachaAllPercent(Entity.GachaId);
        rate *= 100;
        var ball = SVC.Entity.GetBallEntity(Entity.ItemId);
        Text_Name.text = ball.Name;
        Text_Rate.text = string.Format("{0:f2}" , rate) + "%";

        Star.SetRank(ball.Rare);
    }
}
