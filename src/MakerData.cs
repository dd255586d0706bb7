using UnityEngine;

public class MakerData
{
	/// <summary>
	/// Selects maker mode; the text fields below are plain strings holding user input.
	/// </summary>
	public bool IsMakerMode = false;			// メーカーモードか判別する用
	public bool IsTestMode = false;				// テストモードか判別する用
	public string JsonPath;						// Jsonのパス
	public string InputTextField;				// インプット用
	public string OutputTextField;				// アウトプット用
	public string StageNumberTextField;			// ステージ番号
	public string WaveNumberTextField;			// ウェーブ番号
}
