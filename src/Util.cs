/*
 * Gathers static helpers used across the game. Most are enum extension methods that turn a value
 * into a resource path, label or key by using its integer value as an index into a literal array,
 * so each array must list its entries in the same order as the enum's members. The logging classes
 * wrap UnityEngine.Debug with Conditional attributes, so calls disappear from builds that lack the
 * matching symbol. The last two classes query the running Android activity through Unity's JNI
 * bridge and work only in an Android player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UniRx;

using Random = UnityEngine.Random;

public static class PopupExt
{
    /// <summary>
    /// The array is rebuilt on every call and indexed by the enum's integer value. A value at or
    /// past the array's length throws IndexOutOfRangeException, and a popup added to the enum needs
    /// its path inserted at the same position here. The region labels only group entries and do not
    /// change indexes.
    /// </summary>
    public static string ObtainPath(this Popup value)
    {
        string[] path =
        {
            #region 共通
            "PopupCommon/PopupCommon",
            "PopupRecovery/PopupRecovery",
            "PopupClearReward/PopupClearReward",
            "PopupRankUp/PopupRankUp",
            #endregion
            #region 並び替え
            "PopupSort/PopupSort",
            "PopupSort/PopupRefine",
            "PopupSort/PopupRecommend",
            #endregion
            #region ガチャ
            "PopupGacha/PopupNormal",
            "PopupGacha/PopupPremiere",
            "PopupGacha/PopupPremiere2",
            "PopupGacha/PopupTicket",
            "PopupGacha/PopupCharaGet",
            #endregion
            #region フレンズ
            "PopupFriendsDetail/FriendsDetail",
            "PopupFriendsDetail/PopupFriendsDetail",
            #endregion
            #region 合体
            "PopupItem/PopupCommon_item",
            #endregion
            #region 強化
            "PopupPowerUp/PopupPowerUp",
            "PopupPowerUp/PopupLevelUp",
            #endregion
            #region 超進化
            "PopupLimitBreak/PopupLimitBreak",
            "PopupLimitBreak/PopupLimitBreakResult",
            #endregion
            #region クイック + ログイン時のサブポップアップ
            "PopupLogin/PopupLogin",
            #endregion
            #region ハテナボタン
            "PopupBook/PopupBook",
            #endregion
            #region 動物シェア
            "PopupShareBeast/PopupShareBeast",
            #endregion
            #region 設定
            "PopupSetting/PopupSetting",
            #endregion
            #region オープニング
            "PopupBeginning/PopupBeginning",
            #endregion
            #region 珍獣
            "PopupLuckyBeast/PopupHome_LuckyBeast_Review",
            #endregion
            #region 共通
            "PopupCommon/PopupCommonIkkun",
            #endregion
            #region 称号
            "PopupEvent/PopupName",
            #endregion
            #region 条件を満たすとリワード
            "PopupEvent/PopupEventReward",
            #endregion
            #region スペシャルミッション用画像ポップ
            "PopupEvent/PopupEvent",
            #endregion
            #region ボール獲得ポップアップ
            "PopupCommon/PopupCommonBallGet",
            #endregion
            #region ポータル
            "PopupInfo/PopupInfo",
            #endregion
            #region プレイ時間アラート
            "PopupPlayTime/PopupPlayTime",
            #endregion
            #region インタースティシャルとビデオバナー用
            "PopupInterstitial/PopupInterstitial",
            #endregion
            #region チュートリアル用のポップアップ
            "PopupTutorial/PopupTutorial",
            "PopupTutorial/PopupTutorialMini",
            #endregion
            #region プレゼントボックス
            "PopupPresent/PopupItemDetails",
            #endregion
            #region パーティ編成
            "PopupParty/PopupQuest",
            #endregion
            #region 報酬見せるだけ
            "PopupRemuneration/PopupCommon_Remuneration",
            #endregion
            #region ホームのデイリーチャレンジポップアップ
            "PopupHome/PopupHome",
            #endregion
            #region ホームに飛ばされる珍獣ポップアップ
            "PopupHome/PopupHome_LuckyBeast",
            #endregion
            #region HP０の時用
            "PopupHpEmpty/PopupHpEmpty",
            #endregion
            #region シェア待ちポップアップ
            "PopupShareBeast/PopupShareBeast_Wait",
            #endregion
            #region ローディング
            "PopupLoading/PopupLoading",
            #endregion
            #region お知らせポップアップ
            "PopupNotice/PopupNotice_Text",            
            "PopupNotice/PopupNoticeConductor_01",            
            "PopupNotice/PopupNoticeConductor_02",
            "PopupNotice/PopupNotice_Image_01",
            #endregion
            #region 自宅珍獣お出迎え
            "PopupLuckyBeast/PopupHome_LuckyBeast_Watch",
            #endregion
            #region 再配属
            "PopupReassign/PopupReassign",
            #endregion
        };
        // For example, the enum member with value 0 gives ResourcesData.PopupPath followed by
        // PopupCommon/PopupCommon.
        return ResourcesData.PopupPath + path[(int)value];
    }
}

/// <summary>
/// ボールタイプExt
/// </summary>
public static class BallTypeExt
{
    public static string ObtainCutinPath(this BallType value)
    {
        // Index 0 has no folder, so its result is just the Textures/ root.
        string[] path =
        {
            string.Empty,
            "chara_story/",
            "Enemy/Normal/",
            "Enemy/Boss/"
        };
        return "Textures/" + path[(int)value];
    }

    public static string ObtainDeadSEPath(this BallType value)
    {
        // Index 0 has no sound entry and returns an empty string.
        string[] path =
        {
            string.Empty,
            ResourcesData.SeDisappearEnemy,
            ResourcesData.SeDisappearBall,
            ResourcesData.SeDisappearBoss
        };
        return path[(int)value];
    }
}

/// <summary>
/// 方向Ext
/// </summary>
public static class DirectionExt
{
    /// <summary>
    /// Unlike ObtainDegree, this matches members by name, so its result does not depend on enum
    /// order.
    /// </summary>
    public static Vector2 ObtainVec2(this Direction value)
    {
        switch (value)
        {
            case Direction.None: return Vector2.zero;
            case Direction.Random:
                {
                    // Both bounds are ints, so the int overload runs and the angle is a whole
                    // degree from 0 to 358, because the upper bound is excluded.
                    float random = UnityEngine.Random.Range(0, 359);
                    return GRMathUtil.AngleToVector2(random);
                }
            case Direction.Up: return Vector2.up;
            // Diagonals are not normalized: their length is about 1.414, not 1, so callers that
            // need unit length must normalize them.
            case Direction.UpRight: return new Vector2(1f, 1f);
            case Direction.Right: return Vector2.right;
            case Direction.DownRight: return new Vector2(1f, -1f);
            case Direction.Down: return Vector2.down;
            case Direction.DownLeft: return new Vector2(-1f, -1f);
            case Direction.Left: return Vector2.left;
            case Direction.UpLeft: return new Vector2(-1f, 1f);
            default: return Vector2.zero;
        }
    }

    public static float ObtainDegree(this Direction value)
    {
        // Every call draws a random number, even for non-random directions, because the whole
        // array is built before indexing.
        float[] path =
        {
            0,
            UnityEngine.Random.Range(0, 360),
            180,
            135,
            90,
            45,
            0,
            -45,
            -90,
            -135
        };
        // The result depends on enum position: index 0 gives 0, index 1 gives a whole degree from
        // 0 to 359, and indexes 2 to 9 step down by 45 from 180 to -135.
        return path[(int)value];
    }
}

/// <summary>
/// TimeOfDayExt
/// </summary>
public static class TimeOfDayExt
{
    /// <summary>
    /// ObtainPostProcessingFile
    /// </summary>
    /// <param name="value">時間帯</param>
    /// <returns>ポストプロセスプロファイルのパス</returns>
    public static string ObtainPostProcessingFile(this TimeOfDay value)
    {
        // With three entries, TimeOfDay values must run from 0 to 2 in this order; the chosen name
        // is joined under the PostProcessProfile folder.
        string[] path =
        {
            "Ingame_Default",
            "Ingame_Sunset",
            "Ingame_Night"
        };
        return "PostProcessProfile/" + path[(int)value];
    }
}

/// <summary>
/// 動物種類の並べ替えExt
/// </summary>
public static class SortTypeExt
{
    #region Properties

    public static string ObtainWord(this SortType value)
    {
        // Eleven display labels, one per SortType position starting at index 0.
        var word = new string[]
        {
            "ならべかえ",
            "動物グループ",
            "ほし",
            "野生解放",
            "HP",
            "つよさ",
            "はやさ",
            "おもさ",
            "かん",
            "入手順",
            "レベル",
        };

        return word[(int)value];
    }

    #endregion
}

/// <summary>
/// プレゼント付与元Ext
/// </summary>
public static class PresentOriginExt
{
    #region Properties

    public static string ObtainMessage(this PresentOrigin value)
    {
        // All six GetWord lookups run on each call before indexing, whatever value is asked for.
        // Indexes 0 and 9 give an empty string, and indexes 1 and 2 are fixed literals.
        var word = new string[]
        {
            string.Empty,
            "チュートリアルからの付与",
            "デバッグメニューからの付与",  
            GM.I.GetWord("present_battle_reward"),
            GM.I.GetWord("present_loginbonus_reward"),
            GM.I.GetWord("present_video_reward"),
            GM.I.GetWord("present_gacha_reward"),
            GM.I.GetWord("present_mission_reward"),
            GM.I.GetWord("present_home_reward"),
            string.Empty
        };

        return word[(int)value];
    }

    #endregion
}

public static class AnnounceTypeExt
{
    public static string ObtainType(this AnnounceType value)
    {
        // Index 0 gives Event and index 1 gives Notice; any other value throws
        // IndexOutOfRangeException.
        var typeName = new string[]
        {
            "Event",
            "Notice"
        };

        return typeName[(int)value];
    }
}


public static class AnnouncePopupTypeExt
{
    public static string ObtainPopupType(this AnnouncePopupType value)
    {
        // Four entries, selected by the enum's integer value.
        var popupTypeName = new string[]
        {
            "Info",
            "Gacha",
            "Event",
            "Image"
        };

        return popupTypeName[(int)value];
    }
}

/// <summary>
/// ダミーコイン購入タイプExt
/// </summary>
public static class VirtualCoinProductTypeExt
{
    public static string ObtainType(this VirtualCoinProductType value)
    {
        // Five product keys, indexed by the enum's integer value.
        var type = new string[]
        {
            "Stamina",
            "KemoPReset",
            "Continue",
            "Gacha360",
            "Gacha3600"
        };

        return type[(int)value];
    }
}

/// <summary>
/// ダメージエフェクトタイプExt
/// </summary>
public static class DamageEffectTypeExt
{
    /// <summary>
    /// Filled once by the static constructor and only read afterwards.
    /// </summary>
    static Dictionary<DamageEffectType, string> PrefabDict;

    /// <summary>
    /// Runs once before the class is first used. Add throws on a duplicate key, so each type may be
    /// listed only once.
    /// </summary>
    static DamageEffectTypeExt()
    {
        Dictionary<DamageEffectType, string> Dict = new Dictionary<DamageEffectType, string>();
        
        Dict.Add(DamageEffectType.DamageText, "Object/DamageEffectText");
        Dict.Add(DamageEffectType.DamageSound, "Object/DamageSoundEffect");
        Dict.Add(DamageEffectType.DamageCut, "Effect/Particle_DamageCut");
        Dict.Add(DamageEffectType.Hit, "Effect/Particle_Hit");
        Dict.Add(DamageEffectType.HitCritical, "Effect/Particle_HitCritical");
        Dict.Add(DamageEffectType.HitKiller, "Effect/Particle_HitKiller");
        Dict.Add(DamageEffectType.HitSkill, "Effect/Particle_HitSkill");

        PrefabDict = Dict;
    }

    public static string ObtainPrefabPath(this DamageEffectType Value)
    { 
        // Seven types are mapped; any other type throws KeyNotFoundException.
        return ResourcesData.IngamePrefabPath + PrefabDict[Value];
    }
}

public static class GRAdvancedDebugLog
{
    /// <summary>
    /// Because of Conditional, calls and their argument expressions are removed at compile time
    /// unless GR_DEBUG_LOG is defined, so arguments with side effects do not run in builds without
    /// it.
    /// </summary>
    [System.Diagnostics.Conditional("GR_DEBUG_LOG")]
    public static void Log(string Message) { UnityEngine.Debug.Log(Message); }
    [System.Diagnostics.Conditional("GR_DEBUG_LOG")]
    public static void Log(object Message) { UnityEngine.Debug.Log(Message.ToString()); }
    [System.Diagnostics.Conditional("GR_DEBUG_LOG")]
    public static void Log(string Message, UnityEngine.Object Context) { UnityEngine.Debug.Log(Message, Context); }
    
    /// <summary>
    /// Warnings use their own symbol, GR_DEBUG_LOG_WARNING, so they can be turned on separately
    /// from plain logs.
    /// </summary>
    [System.Diagnostics.Conditional("GR_DEBUG_LOG_WARNING")]
    public static void LogWarning(string Message) { UnityEngine.Debug.LogWarning(Message); }
    [System.Diagnostics.Conditional("GR_DEBUG_LOG_WARNING")]
    public static void LogWarning(object Message) { UnityEngine.Debug.LogWarning(Message); }
    [System.Diagnostics.Conditional("GR_DEBUG_LOG_WARNING")]
    public static void LogWarning(string Message, UnityEngine.Object context) { UnityEngine.Debug.LogWarning(Message, context); }

    /// <summary>
    /// Errors are gated by GR_DEBUG_LOG_ERROR.
    /// </summary>
    [System.Diagnostics.Conditional("GR_DEBUG_LOG_ERROR")]
    public static void LogError(string Message) { UnityEngine.Debug.LogError(Message); }
    [System.Diagnostics.Conditional("GR_DEBUG_LOG_ERROR")]
    public static void LogError(object Message) { UnityEngine.Debug.LogError(Message); }
    [System.Diagnostics.Conditional("GR_DEBUG_LOG_ERROR")]
    public static void LogError(string Message, UnityEngine.Object Context) { UnityEngine.Debug.LogError(Message, Context); }
    
    /// <summary>
    /// Database logging is gated by DEBUG_DB_LOG.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_DB_LOG")]
    public static void DBLog(string Message) { UnityEngine.Debug.Log(Message); }
}


/// <summary>
/// Declared in the global namespace, so in global-namespace code an unqualified Debug binds here
/// rather than to UnityEngine.Debug, and every call is stripped unless UNITY_DEBUG_LOG is defined.
/// </summary>
public static class Debug
{
    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void Log(object Message)
    {
        UnityEngine.Debug.Log(Message);
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void Log(object Message, UnityEngine.Object Context)
    {
        UnityEngine.Debug.Log(Message);
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void LogError(object Message)
    {
        UnityEngine.Debug.LogError(Message);
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void LogError(object Message, UnityEngine.Object Context)
    {
        UnityEngine.Debug.LogError(Message, Context);
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void LogWarning(object Message)
    {
        UnityEngine.Debug.LogWarning(Message);
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void LogWarning(object Message, UnityEngine.Object Context)
    {
        UnityEngine.Debug.LogWarning(Message, Context);
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void Assert(bool Condition, UnityEngine.Object Context)
    {
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void Assert(bool Condition, string Context)
    {
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void Assert(bool Condition, object Context)
    {
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void LogFormat(string format, params object[] args)
    {
        UnityEngine.Debug.LogFormat(format, args);
    }

    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void LogFormat(UnityEngine.Object context, string format, params object[] args)
    {
        UnityEngine.Debug.LogFormat(context, format, args);
    }

    /// <summary>
    /// Calls to LogException are also stripped without UNITY_DEBUG_LOG.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_DEBUG_LOG")]
    public static void LogException(Exception e)
    {
        UnityEngine.Debug.LogException(e);
    }
}

/// <summary>
/// GRAndroidPath
/// </summary>
public static class GRAndroidPath
{
    public static string GetInternalFilePath()
    {
        // Each using disposes its Java reference on exit; the returned C# string does not depend
        // on those references.
        using (var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var Activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var FilesDir = Activity.Call<AndroidJavaObject>("getFilesDir"))
        {
            // getCanonicalPath returns the app's internal files directory as an absolute path with
            // links resolved.
            return FilesDir.Call<string>("getCanonicalPath");
        }
    }
}

/// <summary>
/// GRAppVersion
/// </summary>
public static class GRAppVersion
{
    /// <summary>
    /// Reads the versionName field of the PackageInfo that GetPackageInfo returns.
    /// </summary>
    public static string GetAppVersion()
    {
        AndroidJavaObject info = GetPackageInfo();
        string version = info.Get<string>("versionName");

        return version;
    }

    /// <summary>
    /// Walks from the current Unity activity to its application context and PackageManager, then
    /// asks for this app's own package using the context's package name.
    /// </summary>
    private static AndroidJavaObject GetPackageInfo()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
        // GET_ACTIVITIES is read from PackageManager at runtime and adds activity details to the
        // PackageInfo; versionName is filled whatever flag is passed.
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), packageManager.GetStatic<int>("GET_ACTIVITIES"));
        
        return packageInfo;
    }
}
