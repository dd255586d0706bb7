/*
 * Two-tab switcher between announce and event lists that publishes the chosen tab through the
 * reactive Status property. Awake replaces the serialized toggle list with all child toggles, then
 * hides the "Background" image of each toggle that is on. OnAnnounce and OnEvent return early when
 * that tab is already selected. Otherwise they set Status, re-sync the backgrounds and swap which
 * underline gets the long size.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Outpost.CommonView.Animation;

[RequireComponent(typeof(ToggleGroup))]
public class AnnounceTabToggle : MonoBehaviour
{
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

	public ReactiveProperty<AnnounceType> Status { get; private set; }

	private void Awake()
	{
		IsPlaySeWithChangeTab = false;
		Status = new ReactiveProperty<AnnounceType>();
		// The inspector-assigned list is discarded here. Every Toggle under this object, nested
		// ones included, takes its place.
		Toggles = GetComponentsInChildren<Toggle>().ToList();
		SyncViewAndToggle();
	}


	public void SyncViewAndToggle()
	{
		foreach (Toggle t in Toggles)
		{
			// Only an Image named exactly "Background" counts; a toggle without one is skipped.
			Image backImage = t.GetComponentsInChildren<Image>().Where(image => image.name == "Background").FirstOrDefault();
			if (backImage == null)
			{
				continue;
			}
			// The background shows only while the toggle is off.
			backImage.enabled = !t.isOn;
		}
	}

	#region Methods for UI Components
	public void OnAnnounce()
	{
		if (Status.Value == AnnounceType.Announce)
		{
			return;
		}
		Status.Value = AnnounceType.Announce;
		SyncViewAndToggle();
		UnderLineL.sizeDelta = LongLine;
		UnderLineR.sizeDelta = ShortLine;
	}

	public void OnEvent()
	{
		if (Status.Value == AnnounceType.Event)
		{
			return;
		}
		Status.Value = AnnounceType.Event;
		SyncViewAndToggle();
		UnderLineL.sizeDelta = ShortLine;
		UnderLineR.sizeDelta = LongLine;
	}
	#endregion
}
