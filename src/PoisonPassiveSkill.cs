/*
 * Poison passive: each turn update deals poison damage to its own ball, equal to FloatParam
 * truncated to an int. After a configured delay it then raises StopEvent.
 */
using System;
using UnityEngine;
using UniRx;

public class PoisonPassiveSkill : PassiveSkill, ITurnStop
{
    #region ITurnStop

    public Action StopEvent { get; set; }

    #endregion

    #region TurnElement

    public override void UpdateTurn()
    {
        base.UpdateTurn();

        GetComponent<BallDamagable>().TakeDamage(
            (int)Entity.FloatParam,
            gameObject,
            DamageType.Poison
        );

        Observable.Timer(TimeSpan.FromSeconds(GM.I.GetParam("poison_damage_after_interval")))
            .Subscribe(_ =>
            {
                GRUtil.SafeCall(StopEvent);
            })
            .AddTo(this);
    }

    #endregion
}
