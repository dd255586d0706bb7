/*
 * Level-up model for one player ball. Init(int) stores the id and seeds the base Init from that
 * ball's entity, and each override looks the entity up again by id through SVC.Entity, so
 * Init(int) must run before any other member.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BallLevelUpModel : AbstractLevelUpModel {

    private int PlayerBallId;
    public void Init(int PlayerBallId)
    {
        this.PlayerBallId = PlayerBallId;
        var Del = SVC.Entity.GetPlayerBallEntity(PlayerBallId);
        Init(Del.Level, Del.Exp);
    }

    protected override void SetLevel(int Level) {
        var Del = SVC.Entity.GetPlayerBallEntity(PlayerBallId);
        Del.Level = Level;
    }

    protected override void SetExp(int Exp) {
        var Del = SVC.Entity.GetPlayerBallEntity(PlayerBallId);
        Del.Exp = Exp;
    }

    protected override int GetSumNeedExp(int Level) {
        var Del = SVC.Entity.GetPlayerBallEntity(PlayerBallId);
        return SVC.Ball.GetSumNeedExp(Level, Del);
    }

    protected override int GetMaxLevel() {
        int AreaLimit = -1;
        var Del = SVC.Entity.GetPlayerBallEntity(PlayerBallId);
        return SVC.Ball.GetMaxLevel(Del, AreaLimit);
    }
}
