/*
 * Holds only an outline color, half-transparent black unless set in the Inspector.
 */
using UnityEngine;

/// <summary>
/// 文字の縁取り（ColorGroupが色を掛けて変える）
/// </summary>
public class CustomOutline : MonoBehaviour
{
	public Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
}
