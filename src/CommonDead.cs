/*
 * Dead raises DeadEvent through GRUtil.SafeCall, and DeadEffect destroys the whole GameObject;
 * subclasses may override both.
 */
using UnityEngine;

public class CommonDead : MonoBehaviour, IDeadable
{
	public System.Action DeadEvent { get; set; }

	/// <summary>倒す</summary>
	public virtual void Dead()
	{
		GRUtil.SafeCall( DeadEvent );
	}

    /// <summary>倒れる演出</summary>
    public virtual void DeadEffect()
    {
		Destroy( gameObject );
	}
}
