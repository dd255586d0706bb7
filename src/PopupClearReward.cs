/*
 * Stage clear reward popup that uses its own hide state and moves a stored iterator forward each
 * time AfterEvent runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージクリア報酬
/// </summary>
public partial class PopupClearReward : BasePopup
{
	private IEnumerator ChainAction;

	[SerializeField] GameObject Wrapper = default;

	protected override void Awake()
	{
		base.Awake();

		HideStateName = "ClearRewardHide";

		// The iterator is made once, so the first MoveNext activates Wrapper and any later call
		// does nothing more.
		ChainAction = StartAction();
		AfterEvent = () => { ChainAction.MoveNext(); };
	}

	// 登場アニメーションの後に報酬を表示する
	private IEnumerator StartAction()
	{
		Wrapper.SetActive(true);
		yield break;
	}
}
