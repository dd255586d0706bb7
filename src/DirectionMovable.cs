/*
 * Moves by setting the Rigidbody2D velocity to the unit direction times Speed; Stop also zeroes
 * that velocity.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody2D))]
public class DirectionMovable : BaseMovable
{
	public void Move (Vector2 Direction)
	{
		var VeloVec2 = Direction.normalized * Speed;
		GetComponent<Rigidbody2D> ().velocity = VeloVec2;
	}

	public override void Stop ()
	{
		base.Stop ();
		GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
	}
}
