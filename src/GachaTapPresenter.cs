/*
 * Turns the first background tap into the gacha performance: it spawns that prefab under this
 * object and removes only this component, while canSkip blocks repeated taps.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class GachaTapPresenter : BaseAnimator {

	[SerializeField]
	private TouchEventPanel BackGround;

	private bool canSkip = true;
	private void Start ()
	{
		BackGround.EndEvent = new Action<PointerEventData>((eventData) =>
		{
			if (!canSkip)
				return;
			canSkip = false;
			var view = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/13_Gacha/GachaPerformance"));
			view.transform.SetParent(this.transform, false);

			Destroy(this);
			return;
		});
	}
}
