/*
 * Wires the two buttons to OnTapNext and OnTapPrev in Start; the lambdas read the properties at
 * tap time, so handlers set after Start still run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ホームのデバッグメニュー（訪問キャラの画像を前後に切り替える）
/// </summary>
public class HomeDebugMenu : MonoBehaviour
{
	[SerializeField] private Button NextButton;
	[SerializeField] private Button PrevButton;

	public Action OnTapNext { get; set; }
	public Action OnTapPrev { get; set; }

	private void Start()
	{
		NextButton.onClick.AddListener(() => OnTapNext.SafeCall());
		PrevButton.onClick.AddListener(() => OnTapPrev.SafeCall());
	}
}
