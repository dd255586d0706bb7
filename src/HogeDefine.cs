/*
 * Two static paths: a folder under Assets/…/Resources, and the same Sample folder written relative
 * to Resources.
 */
using UnityEngine;

/// <summary>
/// 省略
/// </summary>
public static class HogeDefine
{
	public static string HogeSaveDir = "Assets/GRAssets/BuiltInResources/Resources/Sample/";
	public static string HogeUseDir = "Sample/";
}
