/*
 * Holds FLICK_THRESHOLD, a shared float constant set to 10.
 */
using UnityEngine;

public static class GRDefine
{
	public const float FLICK_THRESHOLD = 10.0f;
}
