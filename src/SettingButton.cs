/*
 * Tapping opens the settings popup by instantiating its prefab, loaded through
 * PopupExt.ObtainPath.
 */
using UniRx;
using UnityEngine;

/// <summary>
/// 設定画面起動ボタン
/// </summary>
public class SettingButton: CommonButton
{
    protected override void OnButtonDown()
    {
        var setting = GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Setting));
        var go = GameObject.Instantiate(setting);
    }
}
