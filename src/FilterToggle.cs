/*
 * Binds one toggle to one flag bit of a PlayerSortEntity filter field, where FilterType picks the
 * field. Init first sets the toggle from whether that field has the flag. It then subscribes so
 * that later changes add or subtract the flag's value in the same field. The subscription is tied
 * to this component's lifetime through AddTo.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

[RequireComponent(typeof(Toggle))]
public class FilterToggle : MonoBehaviour
{
	[SerializeField]
	private FilterType _FilterType;

	[SerializeField]
	private FlagTypes _Flag;
	
	public FilterType FilterType
	{
		get { return _FilterType; }
	}

	public FlagTypes Flag
	{
		get { return  _Flag; }
		set { _Flag = value; }
	}

	public void Init(PlayerSortEntity SortEntity)
	{
		Toggle toggle = GetComponent<Toggle>();
		switch (FilterType)
		{
		case FilterType.Rare:
			toggle.isOn = ((FlagTypes) SortEntity.FilterRare).HasFlag(Flag);
			break;
		case FilterType.Animal:
			toggle.isOn = ((FlagTypes) SortEntity.FilterAnimal).HasFlag(Flag);
			break;
		case FilterType.Terrain:
			toggle.isOn = ((FlagTypes) SortEntity.FilterTerrain).HasFlag(Flag);
			break;
		case FilterType.TimeOfDay:
			toggle.isOn = ((FlagTypes) SortEntity.FilterTimeOfDay).HasFlag(Flag);
			break;
		case FilterType.Item:
			toggle.isOn = ((FlagTypes) SortEntity.FilterItem).HasFlag(Flag);
			break;
		}
		// Skip(1) drops the value emitted on subscription, so only changes made after Init edit
		// the entity.
		toggle.OnValueChangedAsObservable().Skip(1).Subscribe(value =>
		{
			// Adding and subtracting act as set and clear only while the bit matches the toggle,
			// which Init establishes. For example, with field 5 (flags 1 and 4), turning off flag
			// 4 gives 1.
			int plus = value ? 1 : -1;
			switch (FilterType)
			{
			case FilterType.Rare:
				SortEntity.FilterRare += (int) Flag * plus;
				break;
			case FilterType.Animal:
				SortEntity.FilterAnimal += (int) Flag * plus;
				break;
			case FilterType.Terrain:
				SortEntity.FilterTerrain += (int) Flag * plus;
				break;
			case FilterType.TimeOfDay:
				SortEntity.FilterTimeOfDay += (int) Flag * plus;
				break;
			case FilterType.Item:
				SortEntity.FilterItem += (int) Flag * plus;
				break;
			}
		}).AddTo(this);
	}
}
