/*
 * Binds a toggle to one SortType. Init turns the toggle on when it matches the entity's sort type,
 * then writes this SortType into the entity whenever the toggle later turns on.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

[RequireComponent(typeof(Toggle))]
public class SortToggle : MonoBehaviour
{
	[SerializeField]
	private SortType SortType;

	public void Init(PlayerSortEntity SortEntity)
	{
		Toggle toggle = GetComponent<Toggle>();
		toggle.isOn = SortType == SortEntity.SortType;
		// Skip(1) drops the value emitted at subscription. Turning the toggle off changes nothing,
		// so another toggle turning on must replace the value.
		toggle.OnValueChangedAsObservable().Skip(1).Where(value => value).Subscribe(_ =>
		{
			SortEntity.SortType = SortType;
		}).AddTo(this); 
	}
}
