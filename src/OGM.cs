using UnityEngine;

/// <summary>
/// クラス名が長いので変数でショートカットするためのクラス
/// </summary>
public class OGM : MonoBehaviour
{
	/// <summary>
	/// Resolves OutGameManager.Instance again on every access.
	/// </summary>
	public static OutGameManager I
	{
		get { return OutGameManager.Instance; }
	}
}
