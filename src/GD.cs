using UnityEngine;

/// <summary>
/// クラス名が長いので変数でショートカットするためのクラス
/// </summary>
public class GD : MonoBehaviour
{
	/// <summary>
	/// Each access reads the singleton anew; M goes through the same Instance.
	/// </summary>
	public static GRDataManager I
	{
		get { return GRDataManager.Instance; }
	}
	public static GRDataManagerModel M
	{
		get { return GRDataManager.Instance.GRDataManagerModel; }
	}
}
