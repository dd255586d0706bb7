/*
 * Speeds up or slows this ball along its current heading. The sign of FloatParam chooses which,
 * and its size gives the change.
 */
using UnityEngine;
using System;

/// <summary
/// スピード変更プログラム
/// </summary>
public class SpeedActiveSkill : ActiveSkill
{
    /// <summary
    /// スピードを変更する
    /// </summary>
    /// <param name="Target">土台</param>
	public override void Execute(GameObject Target = null)
    {
        bool speedUp = Entity.FloatParam > 0;
        string effectName = speedUp ? "Particle_EffectSpeedUp" : "Particle_EffectSpeedDown";
           Instantiate(GRResourceCommon.Load<UnityEngine.Object>("Prefabs/Scene/Ingame/Effect/" + effectName), transform.position, Quaternion.identity, transform);
        var rb = GetComponent<Rigidbody2D>();

        // A slowdown larger than the current speed scales the velocity by slow_minus_speed_factor
        // instead of subtracting. At speed 3 with -5 the velocity is scaled, while at speed 8 with
        // -5 it drops to 3. FloatParam 0 counts as a slowdown but adds nothing.
        bool shouldSlow = !speedUp && rb.velocity.magnitude < Mathf.Abs(Entity.FloatParam);

        if (shouldSlow) {
            rb.velocity *= GM.I.GetParam("slow_minus_speed_factor");
        } else {
            var plusVelocity = rb.velocity.normalized * Entity.FloatParam;
            rb.velocity += plusVelocity;
        }

        // Only a speed-up gets the trail and the acceleration sound.
        if (speedUp)
        {
            var trail = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/Particle_SpeedUp"), transform);
            trail.GetComponent<ParticleTrail>().Init(rb, GM.I.GetParam("trail_delete_speed"));
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeAccel);
        }
    }
}
