/*
 * Supplies IVibrate implementations: one that does nothing and one that drives HapticManager on
 * iOS, mapping Heavy and Medium to impact haptics and every other type to a selection change.
 * Callers get an instance from VibratorFactory.GetVibrator, which already calls Initialize;
 * calling Release is left to the caller.
 */
using System;
using UnityEngine;

/// <summary>
/// 振動を発生しない
/// </summary>
public class EmptyVibrator : IVibrate
{
    public void Initialize()
    {
    }

    public void Vibrate(VibrateType Type)
    {
    }

    public void Release()
    {
    }
}

/// <summary>
/// iOS用バイブ 
/// デバイスによってiOSの反応するバイブの設定無効化するものがあるためAPIで直接叩く
/// バイブ反応しないものに関してはUIの反応を代替え案とする
/// </summary>
public class iOSVibrator : IVibrate
{
    /// <summary>
    /// 発動対象インスタンスの生成
    /// </summary>
    public void Initialize()
    {
        // The generators must be set up here before any trigger call in Vibrate; Release tears
        // them down.
        HapticManager.SetupHapticGenerators();
    }

    /// <summary>
    /// VibrateTypeによって分岐したバイブレーション
    /// </summary>
    /// <param name="Type"> 微・中・強から選ぶ対象のバイブタイプ</param>
    public void Vibrate(VibrateType Type)
    {
        switch (Type)
        {
            case VibrateType.Heavy:

                HapticManager.TriggerImpactHeavy();
                break;
            case VibrateType.Medium:
                HapticManager.TriggerImpactMedium();
                break;
            // Selection shares the default branch, so any other VibrateType value also triggers a
            // selection change.
            case VibrateType.Selection:
            default:
                HapticManager.TriggerSelectionChange();
                break;
        }
    }

    /// <summary>
    /// インスタンスの解放
    /// </summary>
    public void Release()
    {
        HapticManager.ReleaseHapticGenerators();
    }
}

/// <summary>
/// バイブインスタンスファクトリクラス
/// 現在はプラットフォームに関わらず振動しないインスタンスを返す
/// </summary>
public static class VibratorFactory
{
    public static IVibrate GetVibrator()
    {
        IVibrate _vibrate;

        _vibrate = new EmptyVibrator();


        // Initialize is called here, so callers receive an instance ready for Vibrate.
        _vibrate.Initialize();
        return _vibrate;
    }
}
