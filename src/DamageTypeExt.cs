public static class DamageTypeExt
{
	/// <summary>
	/// クリティカル（とキラー補正）が乗るダメージか。毒は乗らない
	/// </summary>
	public static bool ObtainIsCritical(this DamageType value)
	{
		bool[] datas =
		{
			true,	// Normal
			false,	// Poison
		};
		// Order must match DamageType, since the enum's value is the array index.
		return datas[(int)value];
	}
}
