/*
 * Turns this ball onto the heading given by FloatParam, read as a Direction, while keeping its
 * current speed.
 */
using UnityEngine;

/// <summary>
/// ボールへのベクトル変更プログラム
/// </summary>
public class DirectionActiveSkill : ActiveSkill
{
    /// <summary>
    /// ボールへのベクトルの変更
    /// </summary>
    /// <param name="Target">スキルを適用するターゲット</param>
	public override void Execute(GameObject Target = null)
    {
        Instantiate(GRResourceCommon.Load<UnityEngine.Object>("Prefabs/Scene/Ingame/Effect/Particle_heal"), transform.position, Quaternion.identity, transform);
        var presenter = GetComponent<BallPresenter>();

        if (presenter == null)
        {
            return;
        }

        // The current speed scales the direction vector, so a ball moving at speed 4 keeps a
        // factor of 4, and a stopped ball stays stopped.
        var velocitySpeed = presenter.BallRigidbody.Rigidbody.velocity.magnitude;
        presenter.BallRigidbody.Rigidbody.velocity = ((Direction) Entity.FloatParam).ObtainVec2() * velocitySpeed;
    }
}
