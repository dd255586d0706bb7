/*
 * Drives the gacha performance. Play picks a jingle from the serialized gacha type. Unless
 * IsShowPopup is already set, ShowPopupResult runs the base popup and then replaces the playing
 * sound with a voice.
 */
using UnityEngine;

public class GachaPresenter : BasePerformancePresenter
{
	[SerializeField]
	private GachaService.GachaType GachaTypeValue;

	protected override void Start()
	{
		base.Start ();
	}

	protected override void Play()
	{
		base.Play ();

		// Types other than Normal and Premiere play no jingle.
		switch (GachaTypeValue) {
		case GachaService.GachaType.Normal:
			GRAudioManager.Instance.PlaySE (ResourcesData.JingleGachaNomal);
			break;
		case GachaService.GachaType.Premiere:
			GRAudioManager.Instance.PlaySE (ResourcesData.JingleGachaLegend);
			break;
		}
	}

	protected override void ShowPopupResult()
	{
		if (IsShowPopup) {
			return;
		}
		base.ShowPopupResult ();
		GRAudioManager.Instance.StopSE ();
		GRAudioManager.Instance.PlaySE (ResourcesData.VoiceUnyo);
	}
}
