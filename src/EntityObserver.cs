/// <summary>
/// プレイヤーデータ1件を保持し、前回保存後に触られたかを覚えておくクラス
/// 値は参照で渡るので、読んだだけでも書き換えられたものとして扱う（PlayerDAO.UpdateDataByPlayerEntityが保存要否に使う）
/// </summary>
public class EntityObserver<T> where T : GRPlayerEntityBase
{
	/// <summary>
	/// Reached only through Value, so any read or write sets AccessedAfterSave until ResetAccess
	/// clears it.
	/// </summary>
	private T _Value;

	/// <summary>
	/// 前回保存後に値が読まれた、または差し替えられた
	/// </summary>
	public bool AccessedAfterSave { get; set; }

	public T Value
	{
		get
		{
			AccessedAfterSave = true;
			return _Value;
		}
		set
		{
			AccessedAfterSave = true;
			_Value = value;
		}
	}

	/// <summary>
	/// 保存後に呼ぶ
	/// </summary>
	public void ResetAccess()
	{
		// Clears only the flag; the held value is kept.
		AccessedAfterSave = false;
	}
}
