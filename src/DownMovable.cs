/*
 * Each frame while neither paused nor stopped, shifts the object along y by Speed times
 * Time.timeScale; Start begins paused, so Play or MoveStart must run first.
 */
using UnityEngine;
using System;
using UniRx;

public class DownMovable : BaseMovable
{
	void Start ()
	{
		IsPause = true;
		Move ();
	}

	public override void Move ()
	{
		base.Move ();
		Observable.EveryUpdate ()
			.Where (_ => !(IsPause || IsStop))
			.Subscribe (_ => {
				transform.position += new Vector3 (0f, Speed * Time.timeScale, 0f);
			})
			.AddTo (this);
	}
}
