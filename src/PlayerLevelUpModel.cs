/*
 * Level-up model for the player's rank, backed by GD.M.PlayerLevelList. The cumulative need for
 * level n sums the Exp of the first n entries, the max level is the list's length, and each level
 * change sends a rank-up log event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PlayerLevelUpModel : AbstractLevelUpModel {

    protected override void SetLevel(int Level) {
        GD.M.PlayerEntity.Value.Rank = Level;
        SVC.Ana.SendUserRankUpLogEvent();
    }

    protected override void SetExp(int Exp) {
        GD.M.PlayerEntity.Value.Exp = Exp;
    }

    protected override int GetSumNeedExp(int Level) {
        return GD.M.PlayerLevelList.Take(Level).Select(e => e.Exp).Sum();
    }

    protected override int GetMaxLevel() {
        return GD.M.PlayerLevelList.Count;
    }
}
