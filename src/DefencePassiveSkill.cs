/*
 * Plays the common effect particle as a child of the ball; the defence value itself is read
 * through GetDefenseFactor.
 */
using System;
using UnityEngine;

public class DefencePassiveSkill : PassiveSkill
{
    public override void Execute(GameObject Target = null)
    {
        Instantiate(
            GRResourceCommon.Load<UnityEngine.Object>("Prefabs/Scene/Ingame/Effect/Particle_EffectCommon", false),
            transform.position,
            Quaternion.identity,
            transform
        );
    }
}
