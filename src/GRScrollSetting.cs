/*
 * Serializable layout values for the Inspector: an on switch, child width expansion and child
 * alignment.
 */
using System;
using UnityEngine;

/// <summary>
/// GREnhancedScrollerのレイアウト上書き設定（インスペクタで設定）
/// 値型なので未設定ならUseSettingはfalseで、上書きしない
/// </summary>
[Serializable]
public struct GRScrollSetting
{
	public bool UseSetting;
	public bool ChildForceExpandWidth;
	public TextAnchor ChildAlignment;
}
