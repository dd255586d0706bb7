/*
 * Holds the speed and the pause and stop flags shared by movement components; subclasses read
 * IsPause and IsStop in Move to decide whether to move. Stop and Pause only set flags, Play clears
 * the pause flag, and MoveStart clears both.
 */
using UnityEngine;

public abstract class BaseMovable : MonoBehaviour, IMovable
{
	[SerializeField]
	float _Speed;

	public float Speed {
		get {
			return _Speed;
		}
		set {
			_Speed = value;
		}
	}

	[SerializeField]
	bool _IsPause;

	public bool IsPause {
		get {
			return _IsPause;
		}
		set {
			_IsPause = value;
		}
	}

	[SerializeField]
	bool _IsStop;

	public bool IsStop {
		get {
			return _IsStop;
		}
		set {
			_IsStop = value;
		}
	}

	public void MoveStart ()
	{
		IsPause = false;
		IsStop = false;
	}



	public virtual void Move ()
	{
	}

	/// <summary>
	/// 移動を今回のMove呼び出し時完全に終了します。（再度Moveを呼ぶことで移動が可能です）
	/// </summary>
	public virtual void Stop ()
	{
		IsStop = true;
	}

	/// <summary>
	/// 移動を停止します。
	/// </summary>
	public virtual void Pause ()
	{
		IsPause = true;
	}

	/// <summary>
	/// 移動を開始します。
	/// </summary>
	public virtual void Play ()
	{
		IsPause = false;
	}
}
