/*
 * Launches the ball on a flick: PullBegan plays a vibration animation, and Pull switches the ball
 * to the attack state, hides the operation-turn effect and starts the rigidbody.
 */
using UnityEngine;

public class BallPullable : MonoBehaviour
{
	/// <summary>
	/// 球の移動速度
	/// </summary>
	public float Speed{ get; set; }

	public void PullBegan ()
	{
		GetComponent<BallView> ().Animator.Play ("Vibration");
	}

	/// <summary>
	/// フリックによってボールを飛ばす
	/// </summary>
	/// <param name="Angle">Angle.</param>
	/// <param name="Scale">Scale.</param>
	public virtual void Pull (Vector2 Angle, float Scale)
	{
		GetComponent<BallView> ().PlayIdle ();
		var rigidbody = GetComponent<BallRigidbody> ();
		var health = GetComponent<BallHealth> ();
		var View = GetComponent<BallView> ();
		health.BallState = BallHealth.State.Attack;

		View.SetVisibleOperationTurnEffect (false, false);
		// Velocity is the unit direction times Speed, the flick Scale and the global speed_factor.
		rigidbody.PullStart (Angle.normalized * Speed * Scale * GM.I.GetParam ("speed_factor"));
	}
}
