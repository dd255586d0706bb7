/*
 * Shows one of two images for a toggle state: the background when off, the check mark when on.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ToggleGroup))]
public class SettingToggle : MonoBehaviour
{
	[SerializeField]
	private Image BG;

	[SerializeField]
	private Image CheckMark;

	public void UpdateImage(bool isOn)
	{
		BG.enabled = !isOn;
		CheckMark.enabled = isOn;
	}
}
