/*
 * OnDrain heals the ball by the damage times FloatParam, truncated toward zero; for example 50
 * damage at 0.3 heals 15. It also shows a heal particle.
 */
using System;
using UnityEngine;

public class DrainPassiveSkill : PassiveSkill
{
    public void OnDrain(int Damage)
    {
        Instantiate(
            GRResourceCommon.Load<UnityEngine.Object>("Prefabs/Scene/Ingame/Effect/Particle_heal", false),
            transform.position,
            Quaternion.identity,
            transform
        );

        GetComponent<BallHealth>().Hp += (int)(Damage * Entity.FloatParam);
    }
}
