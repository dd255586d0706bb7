/*
 * Maps a SkillType to badge or detail icon names by using the enum's integer value as an index
 * into a fixed 27-entry table, with an empty string for types that have no icon.
 */
using UnityEngine;

public static class SkillTypeExt
{
	// アップ系アイコン
	public static string ObtainUpIcon(this SkillType value)
	{
		// Index 2 holds the same damage-cut badge in both the up and down tables; a value outside
		// 0 to 26 throws IndexOutOfRangeException.
		string[] ArrIcon = new string[]{
			"",
			"K_BallBadgeATKUp",
			"K_BallBadgeDamageCut",
			"",
			"",
			"",
			"",
			"",
			"K_BallBadgeSpeedUp",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			""
		};
		return ArrIcon[(int)value];
	}

	// ダウン系アイコン
	public static string ObtainDownIcon(this SkillType value)
	{
		string[] ArrIcon = new string[]{
			"",
			"K_BallBadgeATKDown",
			"K_BallBadgeDamageCut",
			"",
			"",
			"",
			"",
			"",
			"K_BallBadgeSpeedDown",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			""
		};
		return ArrIcon[(int)value];
	}

	public static string ObtainDetailUpIcon(this SkillType value)
	{
		// The detail tables also give icons at indices 19 and 20, which the badge tables leave
		// empty.
		string[] ArrIcon = new string[]{
			"",
			"T_Icon_ATKUp",
			"T_Icon_DamageCut",
			"",
			"",
			"",
			"",
			"",
			"T_Icon_SpeedUp",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"T_Icon_Poison",
			"T_Icon_Sleep",
			"",
			"",
			"",
			"",
			"",
			""
		};
		return ArrIcon[(int)value];
	}

	public static string ObtainDetailDownIcon(this SkillType value)
	{
		string[] ArrIcon = new string[]{
			"",
			"T_Icon_ATKDown",
			"T_Icon_DamageCut",
			"",
			"",
			"",
			"",
			"",
			"T_Icon_SpeedDown",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"T_Icon_Poison",
			"T_Icon_Sleep",
			"",
			"",
			"",
			"",
			"",
			""
		};
		return ArrIcon[(int)value];
	}
}
