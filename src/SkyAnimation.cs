/*
 * Each frame adds Speed to the RawImage's uvRect x, which scrolls the sky over a full 1×1 rect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;
using UnityEngine.UI;

/// <summary>
/// 空を自動で流す
/// </summary>
public class SkyAnimation : MonoBehaviour
{
	[SerializeField]
	RawImage SkyImage;

	[SerializeField]
	float Speed;

	private void Update()
	{
		var x = SkyImage.uvRect.x;
		SkyImage.uvRect = new Rect( x + Speed, 0.0f, 1.0f, 1.0f );
	}
}
