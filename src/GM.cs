using UnityEngine;

/// <summary>
/// クラス名が長いので変数でショートカットするためのクラス
/// </summary>
public class GM : MonoBehaviour
{
	/// <summary>
	/// Resolves GRGameManager.Instance again on every access.
	/// </summary>
	public static GRGameManager I
	{
		get { return GRGameManager.Instance; }
	}
}
