using UnityEngine;

/// <summary>
/// ターン更新を行う処理を行うクラス
/// 0になったときに特定の処理を行います
/// </summary>
public abstract class AbstractTurnUpdatable : MonoBehaviour
{
	/// <summary>
	/// ターン更新を行う処理を記述してください
	/// </summary>
	public abstract void ExcuteTurn (); // Update Turnとの記述違い

	public int Turn { get; set; }
	public bool ForceExecute { get; set; }

	/// <summary>
	/// ターン更新をして，0になったら特定の処理を行います
	/// </summary>
	public virtual void UpdateTurn ()
	{
		Turn -= 1;
		// ForceExecute runs the action on every call; otherwise it runs only when Turn reaches
		// exactly 0.
		if ( Turn == 0 || ForceExecute) {
			ExcuteTurn ();
		}
	}
}
