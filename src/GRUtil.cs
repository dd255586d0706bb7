/*
 * Shared helpers whose only state is one Random for IDs: null-checked callback calls, comma-list
 * and bit-flag parsing, hex colors and tinting, day-change and version checks, nearest-transform
 * search and a reflection-based deep clone. The date helpers get the current time and their
 * conversions from GRTimeUtil, and the unlock check joins a term check with a version check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// ゲーム共通の便利関数
/// </summary>
public static class GRUtil
{
	// 日付の切り替わり時刻（6時で日付区切り）
	private const int DateChangeHour = 6;

	/// <summary>
	/// 62 characters, so each ID character is drawn evenly from digits and both letter cases.
	/// </summary>
	private const string IdChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

	/// <summary>
	/// One shared instance, locked while in use; separate instances created close together could
	/// get the same seed.
	/// </summary>
	private static readonly System.Random IdRandom = new System.Random();

	#region コールバック

	/// <summary>
	/// nullでなければ呼ぶ
	/// </summary>
	public static void SafeCall(this Action Action)
	{
		if (Action != null)
		{
			Action();
		}
	}

	public static void SafeCall(UnityEvent Event)
	{
		if (Event != null)
		{
			Event.Invoke();
		}
	}

	public static void SafeCall<T>(this Action<T> Action, T Arg)
	{
		if (Action != null)
		{
			Action(Arg);
		}
	}

	public static void SafeCall<T1, T2>(this Action<T1, T2> Action, T1 Arg1, T2 Arg2)
	{
		if (Action != null)
		{
			Action(Arg1, Arg2);
		}
	}

	#endregion

	#region 数値・文字列

	/// <summary>
	/// 誤差Epsilon未満なら等しいとみなす
	/// </summary>
	public static bool SafeEquals(this float Value, float Target, float Epsilon)
	{
		return Math.Abs(Value - Target) < Epsilon;
	}

	/// <summary>
	/// カンマ区切りの文字列を配列に（"a, b" → ["a", "b"]、空文字は[""]）
	/// </summary>
	public static string[] CommaToArrayStr(this string Str)
	{
		// Null becomes an empty string, which gives one empty element; e.g. " 1, ,2" gives ["1",
		// "", "2"].
		return (Str ?? string.Empty).Split(',').Select(s => s.Trim()).ToArray();
	}

	/// <summary>
	/// カンマ区切りの数字を配列に（空の要素は飛ばす）
	/// </summary>
	public static int[] CommaToArray(string Str)
	{
		// Empty parts are dropped before parsing, so "1,,2" gives [1, 2]; any other part that is
		// not a number throws FormatException.
		return CommaToArrayStr(Str).Where(s => s != string.Empty).Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
	}

	public static bool IsContainNum(this int Num, int[] Array)
	{
		return Array.Contains(Num);
	}

	public static bool IsContainStr(string Str, string[] Array)
	{
		return Array.Contains(Str);
	}

	/// <summary>
	/// フラグ値(FlagTypesの並び：idがビット位置)にidのどれかが立っているか
	/// </summary>
	public static bool IsContainFlag(int Flag, int[] Ids)
	{
		// Tests bit id of Flag; e.g. Flag 5 (bits 0 and 2) with Ids [1, 2] gives true. An empty
		// Ids gives false.
		return Ids.Any(id => (Flag & (1 << id)) != 0);
	}

	/// <summary>
	/// 文字列がenum Tのメンバー名か
	/// </summary>
	public static bool IsContainEnum<T>(string Str) where T : struct
	{
		return Enum.GetNames(typeof(T)).Contains(Str);
	}

	/// <summary>
	/// 配列の和集合（重複なし）
	/// </summary>
	public static T[] GetUnionList<T>(T[][] Lists)
	{
		return Lists.SelectMany(list => list).Distinct().ToArray();
	}

	/// <summary>
	/// URLエンコード
	/// </summary>
	public static string GetUrlEncodedText(string Text)
	{
		return Uri.EscapeDataString(Text ?? string.Empty);
	}

	/// <summary>
	/// 英数字Length文字のランダムなID
	/// </summary>
	public static string GenarateUserID(int Length)
	{
		var chars = new char[Length];
		// The lock is needed because System.Random does not support calls from several threads at
		// once.
		lock (IdRandom)
		{
			for (int i = 0; i < Length; i++)
			{
				chars[i] = IdChars[IdRandom.Next(IdChars.Length)];
			}
		}
		return new string(chars);
	}

	/// <summary>
	/// ガチャ種別（Premiere等）から画像ファイル名に使う名前
	/// </summary>
	public static string GetGachaDirectoryName(string GachaType)
	{
		return GachaType.ToLowerInvariant();
	}

	/// <summary>
	/// マスターの日時（yyyy-M-d H:mm:ss）を表示用に（未定"null"は空）
	/// </summary>
	public static string GetArrangeTermStr(string Date)
	{
		if (Date == GlobalWord.MasterNull)
		{
			return string.Empty;
		}
		// Throws unless Date matches GRTimeUtil.DateFormat exactly.
		return DateTime.ParseExact(Date, GRTimeUtil.DateFormat, null).ToString("yyyy/M/d H:mm");
	}

	#endregion

	#region 色

	/// <summary>
	/// "#RRGGBB"または"#RRGGBBAA"から色を作る
	/// </summary>
	public static Color GetColorFromCode(string Code)
	{
		// Needs at least six hex digits after an optional '#'; alpha is read only when there are
		// eight or more, else 1. E.g. "#FF8000" gives (1, 0.502, 0, 1).
		string hex = Code.TrimStart('#');
		float r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
		float g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
		float b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;
		float a = hex.Length >= 8 ? int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
		return new Color(r, g, b, a);
	}

	/// <summary>
	/// 画像に色を重ねる。重ねる色のアルファが強さ（0なら元の色、1ならその色）。画像自体のアルファは変えない
	/// </summary>
	public static void AddColor(Graphic Target, Color AddColor)
	{
		float alpha = Target.color.a;
		// Lerp from white: red (1,0,0) with alpha 0.5 gives (1, 0.5, 0.5), and then the graphic's
		// own alpha is put back.
		Color color = Color.Lerp(Color.white, AddColor, AddColor.a);
		color.a = alpha;
		Target.color = color;
	}

	#endregion

	#region 日付・バージョン

	/// <summary>
	/// 次の日付切り替わり(6時)のUNIX時間（サーバ時間基準）
	/// </summary>
	public static long GetNextDate()
	{
		DateTime now = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());
		// Today's 6:00 by server time, or tomorrow's if that moment is already here or past; e.g.
		// at 5:59 it is today's 6:00, and at 6:00 it is tomorrow's.
		DateTime next = now.Date.AddHours(DateChangeHour);
		if (next <= now)
		{
			next = next.AddDays(1);
		}
		return GRTimeUtil.GetUnixTime(next);
	}

	/// <summary>
	/// 前回の日付更新から日付が変わったか
	/// </summary>
	public static bool IsDateUpdated()
	{
		return GD.M.PlayerEntity.Value.NextDateUpdateAt <= GRTimeUtil.GetNow();
	}

	/// <summary>
	/// 日付更新・データ更新の割り込みを避けるか（チュートリアル中は避ける）
	/// </summary>
	public static bool ShouldAvoidUpdateData()
	{
		return !SVC.Tutorial.IsFinishTutorial();
	}

	/// <summary>
	/// 期間内かつアプリのバージョンが対象以上なら解放
	/// </summary>
	public static bool IsUnlock(CommonUnlockEntity Entity, DateTime Now)
	{
		// Only the Android version field is compared, whatever platform is running.
		return GRTimeUtil.IsDurgingTerm(Entity.StartDate, Entity.EndDate, Now)
			&& IsUnlockTargetAppVer(Entity.VersionAndroid, GRAppVersion.GetAppVersion());
	}

	/// <summary>
	/// アプリのバージョンが対象バージョン以上か（"1.2.10" &gt; "1.2.9"）。対象が未定なら真
	/// </summary>
	public static bool IsUnlockTargetAppVer(string TargetVersion, string AppVersion)
	{
		if (string.IsNullOrEmpty(TargetVersion) || TargetVersion == GlobalWord.MasterNull)
		{
			return true;
		}

		// Each part is parsed as an integer, so 10 beats 9 in "1.2.10" against "1.2.9"; a part
		// that is not a number throws FormatException.
		int[] target = TargetVersion.Split('.').Select(int.Parse).ToArray();
		int[] app = AppVersion.Split('.').Select(int.Parse).ToArray();
		// A missing part counts as 0, so "1.2" equals "1.2.0"; the first part that differs
		// decides, and equal versions give true.
		for (int i = 0; i < Math.Max(target.Length, app.Length); i++)
		{
			int t = i < target.Length ? target[i] : 0;
			int a = i < app.Length ? app[i] : 0;
			if (a != t)
			{
				return a > t;
			}
		}
		return true;
	}

	#endregion

	#region その他

	/// <summary>
	/// 画面の縦横比が基準(640x1136)より細いときの縮小率（太いときは1）
	/// </summary>
	public static float GetAspectScale()
	{
		// Ratios are width over height; e.g. a base of 0.5625 and a screen of 0.45 give 0.8, while
		// any wider screen gives 1.
		float baseAspect = GlobalParameter.ScreenSize.x / GlobalParameter.ScreenSize.y;
		float aspect = (float)Screen.width / Screen.height;
		return Math.Min(1f, aspect / baseAspect);
	}

	/// <summary>
	/// Selfを除いて一番近いもの（なければnull）
	/// </summary>
	public static Transform GetNearObject(List<Transform> Targets, Transform Self)
	{
		// Squared distances sort the same as distances without a square root; OrderBy is stable,
		// so ties keep list order.
		return Targets.Where(t => t != Self)
			.OrderBy(t => (t.position - Self.position).sqrMagnitude)
			.FirstOrDefault();
	}

	/// <summary>
	/// Parentの子のうちSelfに一番近いもの（IsActiveOnlyなら非アクティブ＝倒された子を除く。なければnull）
	/// </summary>
	public static Transform GetNearObject(this Transform Parent, Transform Self, bool IsActiveOnly)
	{
		var children = new List<Transform>();
		// Only direct children are checked, and activeSelf ignores whether a parent is active.
		foreach (Transform child in Parent)
		{
			if (!IsActiveOnly || child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		return GetNearObject(children, Self);
	}

	/// <summary>
	/// お問い合わせメーラーを開く（お問い合わせIDを件名と本文に入れる）
	/// </summary>
	public static void OpenContactUsMailer(string ContactUsId)
	{
		string subject = GetUrlEncodedText(GlobalWord.ContactOkText + " ID:" + ContactUsId);
		string body = GetUrlEncodedText("ID:" + ContactUsId + "\n");
		// Subject and body are percent-encoded so spaces and the newline survive in the mailto
		// URL; no recipient is set.
		Application.OpenURL("mailto:?subject=" + subject + "&body=" + body);
	}

	/// <summary>
	/// 参照先まで複製する（文字列・値型はそのまま）
	/// </summary>
	public static T CloneDeep<T>(T Source)
	{
		return (T)CloneObject(Source);
	}

	private static readonly MethodInfo MemberwiseCloneMethod =
		typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	private static object CloneObject(object Source)
	{
		// Values are returned as they are, so a struct's reference fields are shared with the
		// source and not cloned.
		if (Source == null || Source is string || Source.GetType().IsValueType)
		{
			return Source;
		}

		var array = Source as Array;
		if (array != null)
		{
			// Clone gives an array of the same type and length, and each element is then cloned in
			// turn.
			var copyArray = (Array)array.Clone();
			for (int i = 0; i < copyArray.Length; i++)
			{
				copyArray.SetValue(CloneObject(array.GetValue(i)), i);
			}
			return copyArray;
		}

		// MemberwiseClone copies every field, then reference fields are replaced by deep copies;
		// each base type is walked with DeclaredOnly so private base fields are reached and no
		// field is visited twice.
		object copy = MemberwiseCloneMethod.Invoke(Source, null);
		for (var type = Source.GetType(); type != null; type = type.BaseType)
		{
			foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.FieldType.IsValueType && field.FieldType != typeof(string))
				{
					field.SetValue(copy, CloneObject(field.GetValue(Source)));
				}
			}
		}
		return copy;
	}

	#endregion
}
