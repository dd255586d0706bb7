/*
 * Holds a character's HP in a reactive property so others can observe changes, with invincibility
 * flags and a max HP.
 */
using UnityEngine;
using UniRx;

public class CharaHealth : MonoBehaviour
{
	public ReactiveProperty<int> ReactiveHp = new ReactiveProperty<int> (0);

	/// <summary>
	/// 現在のHpを取得、設定できます
	/// Hpが0以下にしようとされたら死亡処理(IDeadable)を呼びます
	/// Muteki状態の場合は何も起こりません
	/// </summary>
	public virtual int Hp {
		get {
			return ReactiveHp.Value;
		}
		set {
			// The first assignment while MaxHp is 0 sets both MaxHp and HP and skips every other
			// check, even invincibility.
			if (MaxHp == 0) {
				MaxHp = value;
				ReactiveHp.Value = value;
				return;
			}
			if (IsMuteki || IsForceMuteki)
				return;
			// Once HP is 0, further sets are ignored, so Dead runs only on the first drop to 0 or
			// below.
			if (ReactiveHp.Value == 0)
				return;
			// Values at or below 0 are clamped: 5 HP minus 8 damage stores 0 and calls Dead.
			if (value <= 0) {
				ReactiveHp.Value = 0;
				GetComponent<IDeadable> ().Dead ();
			} else {
				ReactiveHp.Value = value;
			}
		}
	}

	/// <summary>
	/// Max体力
	/// </summary>
	[SerializeField]
	int _MaxHp;

	public int MaxHp { get { return _MaxHp; } set { _MaxHp = value; } }

	[SerializeField]
	bool _IsMuteki;

	/// <summary>
	/// 無敵状態を取得・設定します
	/// IsForceMutekiはIsMutekiがfalseの状態でも有効です
	/// </summary>
	public bool IsMuteki { get { return _IsMuteki; } set { _IsMuteki = value; } }

	[SerializeField]
	bool _IsForceMuteki;

	/// <summary>
	/// 強制的な無敵状態を取得・設定します
	/// </summary>
	public bool IsForceMuteki { get { return _IsForceMuteki; } set { _IsForceMuteki = value; } }

	/// <summary>
	/// バフhp
	/// </summary>
	public int BuffHp { get; set; }
}
