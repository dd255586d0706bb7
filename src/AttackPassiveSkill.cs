/*
 * Shows an attack buff or debuff particle as a child of the ball, so the particle follows it.
 */
using System;
using UnityEngine;

public class AttackPassiveSkill : PassiveSkill
{
    public override void Execute(GameObject Target = null)
    {
        // A positive FloatParam picks attack-up; zero or negative picks attack-down.
        var prefabName = Entity.FloatParam > 0 ?
            "Particle_EffectATKUp" : "Particle_EffectATKDown";

        Instantiate(
            GRResourceCommon.Load<UnityEngine.Object>("Prefabs/Scene/Ingame/Effect/" + prefabName, false),
            transform.position,
            Quaternion.identity,
            transform
        );
    }
}
