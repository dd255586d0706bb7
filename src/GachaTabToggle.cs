/*
 * Two-tab switcher for the gacha screen that publishes the selected tab through the reactive
 * Status property. SyncViewAndToggle drives the first two toggles from Status, then hides the
 * "Background" image of any toggle that is on. Awake calls it while Status still holds 0, which
 * matches neither tab, so the toggle states are left as found. OnPremiere and OnNormal ignore
 * repeats, set Status, re-sync and swap the underline sizes.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Outpost.CommonView.Animation;

[RequireComponent(typeof(ToggleGroup))]
public class GachaTabToggle : MonoBehaviour
{
	/// <summary>
	/// Starting at 1 keeps a fresh Status at 0, which is neither tab, so the first OnPremiere or
	/// OnNormal passes its repeat check.
	/// </summary>
	public enum TabType{
		Premiere = 1,
		Normal,
	}
	#region SerializeField
	[SerializeField]
	private RectTransform UnderLineL;

	[SerializeField]
	private RectTransform UnderLineR;
	#endregion

	#region variables and properties.
	[SerializeField]
	private List<Toggle> Toggles = new List<Toggle>();
	private readonly Vector2 LongLine = new Vector2(325,4);
	private readonly Vector2 ShortLine = new Vector2(15,4);
	public bool IsPlaySeWithChangeTab { get; set; }
	#endregion

	public ReactiveProperty<TabType> Status { get; private set; }

	private void Awake()
	{
		IsPlaySeWithChangeTab = false;
		Status = new ReactiveProperty<TabType>();
		Toggles = GetComponentsInChildren<Toggle>().ToList();
		SyncViewAndToggle();
	}

	private void SyncViewAndToggle()
	{
		// Requires at least two child toggles, in hierarchy order: index 0 is Premiere and index 1
		// is Normal.
		if(Status.Value == TabType.Premiere){
			Toggles[0].isOn = true;
			Toggles[1].isOn = false;
		}
		if(Status.Value == TabType.Normal){
			Toggles[0].isOn = false;
			Toggles[1].isOn = true;
		}
		foreach (Toggle t in Toggles)
		{
			Image backImage = t.GetComponentsInChildren<Image>().Where(image => image.name == "Background").FirstOrDefault();
			if (backImage == null)
			{
				continue;
			}
			backImage.enabled = !t.isOn;
		}
	}

	#region Methods for UI Components
	public void OnPremiere()
	{
		if (Status.Value == TabType.Premiere)
		{
			return;
		}
		Status.Value = TabType.Premiere;
		SyncViewAndToggle();
		// Premiere gets a short left and a long right underline; Normal gets the reverse.
		UnderLineL.sizeDelta = ShortLine;
		UnderLineR.sizeDelta = LongLine;
	}

	public void OnNormal()
	{
		if (Status.Value == TabType.Normal)
		{
			return;
		}
		Status.Value = TabType.Normal;
		SyncViewAndToggle();
		UnderLineL.sizeDelta = LongLine;
		UnderLineR.sizeDelta = ShortLine;
	}
	#endregion
}
